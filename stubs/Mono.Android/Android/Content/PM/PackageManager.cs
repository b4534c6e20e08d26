// Stand-in for Android.Content.PM.PackageManager (Mono.Android): the app's package info from its manifest; outside intents resolve to the phone's stand-in apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any package but the app's own throws here, while Android answers for every installed
            // package; the flags are ignored.
            if (packageName != Android.StandIn.Phone.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            XElement manifest = Android.StandIn.Phone.Manifest;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var info = new PackageInfo();
            info.PackageName = packageName;
            info.VersionName = manifest == null ? null : (string)manifest.Attribute(android + "versionName");
            string code = manifest == null ? null : (string)manifest.Attribute(android + "versionCode");
            info.VersionCode = code == null ? 0 : int.Parse(code);
            return info;
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            // Gives at most one match and ignores the flags; any intent with an action matches
            // here, while Android lists every handler and may list none.
            ComponentName component = ResolveActivity(intent);
            if (component != null)
            {
                list.Add(new ResolveInfo(component));
            }
            return list;
        }

        // An app activity resolves to itself; an outside intent to the phone, which records it.
        internal ComponentName ResolveActivity(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                return new ComponentName(Android.StandIn.Phone.PackageName, intent.ComponentType.FullName);
            }
            if (intent.Action == null)
            {
                return null;
            }
            return new ComponentName("android.standin", intent.Action);
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(ComponentName component)
        {
            Component = component;
        }

        internal ComponentName Component { get; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}
