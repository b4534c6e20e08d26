// Stand-in for Android.Hardware.Fingerprints (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Hardware.Fingerprints
{
    public class FingerprintManager : Java.Lang.Object
    {
    }
}
