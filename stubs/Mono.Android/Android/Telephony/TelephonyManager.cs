// Stand-in for Android.Telephony (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
    }
}
