// Stand-in for Android.App.Fragment (Mono.Android): a piece of an activity; the fragment manager drives its lifecycle and puts its view in a container.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        // Where the fragment is in its life, for the manager.
        internal enum State
        {
            New,
            Created,
            ViewCreated,
            Started,
            Resumed
        }

        internal State LifeState { get; set; }

        internal int ContainerId { get; set; }

        internal bool Detached { get; set; }

        public Activity Activity { get; internal set; }

        public Bundle Arguments { get; set; }

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public int Id
        {
            get { return ContainerId; }
        }

        public Context Context
        {
            get { return Activity; }
        }

        /// <summary>
        /// Without an activity this stub throws NullReferenceException; Android throws
        /// IllegalStateException for a fragment that is not attached.
        /// </summary>
        public Resources Resources
        {
            get { return Activity.Resources; }
        }

        public FragmentManager FragmentManager
        {
            get { return Activity == null ? null : Activity.FragmentManager; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(Activity); }
        }

        public bool IsAdded
        {
            get { return Activity != null; }
        }

        public bool IsVisible
        {
            get { return IsAdded && !Detached && View != null && View.Visibility == ViewStates.Visible; }
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public string GetString(int resId)
        {
            return Activity.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Android.StandIn.Phone.StartActivity(Activity, intent, requestCode, this);
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Android.StandIn.Phone.RequestPermissions(Activity, this, permissions, requestCode);
        }
    }
}
