// Stand-in for Android.Content.Context (Mono.Android): resources, package, preferences, folders, services and starting activities through the phone.
using System;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string KeyguardService = "keyguard";

        protected Context()
        {
        }

        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public virtual Resources Resources
        {
            get { return Resources.Instance; }
        }

        public virtual PackageManager PackageManager
        {
            get { return PackageManager.Instance; }
        }

        public virtual string PackageName
        {
            get { return Android.StandIn.Phone.PackageName; }
        }

        public ContentResolver ContentResolver
        {
            get { return ContentResolver.Instance; }
        }

        public AssetManager Assets
        {
            get { return AssetManager.Instance; }
        }

        /// <summary>
        /// The mode argument is ignored and only the name picks the store, unlike Android, which
        /// checks the mode.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Open(name);
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Android.StandIn.Phone.Folder("files")); }
        }

        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            string path = Path.Combine(Android.StandIn.Phone.Folder("external"), "Android", "data", PackageName, "files");
            if (type != null)
            {
                path = Path.Combine(path, type);
            }
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Android.StandIn.Phone.SystemService(this, name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Android.StandIn.Phone.StartActivity(this, intent, -1);
        }
    }
}
