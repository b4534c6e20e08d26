// Stand-in for AndroidX.Core.App.ActivityCompat (Mono.Android): permission requests go to the activity (the phone grants them).
namespace AndroidX.Core.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission)
        {
            return false;
        }

        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}
