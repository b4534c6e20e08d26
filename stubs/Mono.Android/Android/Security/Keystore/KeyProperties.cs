// Stand-in for Android.Security.Keystore (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Security.Keystore
{
    public class KeyProperties : Java.Lang.Object
    {
    }
}
