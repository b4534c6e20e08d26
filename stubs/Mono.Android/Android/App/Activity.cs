// Stand-in for Android.App.Activity (Mono.Android): lifecycle driven by the phone, content view from a layout, fragments, results, menus and permissions.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        FragmentManager fragmentManager;
        ActionBar actionBar;
        Window window;
        string title;

        public Activity()
        {
        }

        /// <summary>
        /// The handle and ownership are ignored in this stub; in Mono.Android this constructor
        /// wraps an existing Java activity.
        /// </summary>
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        // Where the activity is in its life, for the phone.
        internal enum State
        {
            New,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        internal State LifeState { get; set; }

        // The root of the content view (SetContentView).
        internal View ContentView { get; private set; }

        // The options menu made by OnCreateOptionsMenu, if any.
        internal IMenu OptionsMenu { get; set; }

        // Who started this activity for a result, and the result it sets.
        internal Activity ResultTo { get; set; }
        internal int RequestCode { get; set; } = -1;
        internal Fragment ResultFragment { get; set; }
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        public Intent Intent { get; set; }

        public Application Application
        {
            get { return (Application)Application.Context; }
        }

        public string Title
        {
            get { return title ?? Android.StandIn.Phone.Label(GetType()); }
            set { title = value; }
        }

        public void SetTitle(int titleId)
        {
            Title = GetString(titleId);
        }

        public ActionBar ActionBar
        {
            get { return actionBar ?? (actionBar = new ActionBar(this)); }
        }

        public Window Window
        {
            get { return window ?? (window = new Window()); }
        }

        public Android.Content.Res.Resources.Theme Theme
        {
            get { return new Android.Content.Res.Resources.Theme(); }
        }

        public FragmentManager FragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }

        internal bool HasFragments
        {
            get { return fragmentManager != null; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public View CurrentFocus
        {
            // Always null in this stub, unlike Android, which returns the view that has focus.
            get { return null; }
        }

        internal bool IsFinishing { get; set; }

        public ScreenOrientation RequestedOrientation { get; set; }

        /// <summary>
        /// Empty in this stub. On Android the base lifecycle methods do their own work, and an
        /// override that skips the base call makes the system throw SuperNotCalledException, which
        /// never happens here.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnUserInteraction()
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        // The phone's calls into the lifecycle (they are protected to the app).
        internal void PerformCreate()
        {
            LifeState = State.Created;
            // Always passes null, unlike Android, which passes the saved state when an activity is
            // recreated.
            OnCreate(null);
        }

        internal void PerformStart()
        {
            LifeState = State.Started;
            OnStart();
            if (fragmentManager != null)
            {
                fragmentManager.ExecutePending();
                fragmentManager.DispatchStart();
            }
        }

        internal void PerformResume()
        {
            LifeState = State.Resumed;
            OnResume();
            if (fragmentManager != null)
            {
                fragmentManager.ExecutePending();
                fragmentManager.DispatchResume();
            }
            if (OptionsMenu == null)
            {
                var menu = new SimpleMenu();
                if (OnCreateOptionsMenu(menu))
                {
                    OptionsMenu = menu;
                }
            }
        }

        internal void PerformPause()
        {
            LifeState = State.Paused;
            if (fragmentManager != null)
            {
                fragmentManager.DispatchPause();
            }
            OnPause();
        }

        internal void PerformStop()
        {
            LifeState = State.Stopped;
            if (fragmentManager != null)
            {
                fragmentManager.DispatchStop();
            }
            OnStop();
        }

        internal void PerformDestroy()
        {
            LifeState = State.Destroyed;
            if (fragmentManager != null)
            {
                fragmentManager.DispatchDestroy();
            }
            OnDestroy();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        public void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null, false));
        }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentView == null ? null : ContentView.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return ContentView == null ? null : ContentView.FindViewById(id);
        }

        public override void StartActivity(Intent intent)
        {
            Android.StandIn.Phone.StartActivity(this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Android.StandIn.Phone.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void Finish()
        {
            Android.StandIn.Phone.Finish(this);
        }

        public void FinishAffinity()
        {
            Android.StandIn.Phone.FinishAll();
        }

        /// <summary>
        /// Only finishes in this stub; on Android a fragment back stack entry, if any, is popped
        /// first.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void RunOnUiThread(Action action)
        {
            if (Android.StandIn.Phone.IsUiThread)
            {
                action();
            }
            else
            {
                Android.StandIn.Phone.Post(action, 0);
            }
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Android.StandIn.Phone.RequestPermissions(this, null, permissions, requestCode);
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // As on a phone, the menu is shown unless the activity says otherwise.
        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }
}
