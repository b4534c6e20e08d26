// Stand-in for Android.Media.RingtoneManager and RingtoneType (Mono.Android): the default notification sound's URI.
namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse(type == RingtoneType.Notification ? "content://settings/system/notification_sound" : "content://settings/system/ringtone");
        }
    }
}
