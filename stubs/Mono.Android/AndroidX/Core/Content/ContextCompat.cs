// Stand-in for AndroidX.Core.Content.ContextCompat (Mono.Android): every permission is granted on the phone.
namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission)
        {
            return Android.Content.PM.Permission.Granted;
        }
    }
}
