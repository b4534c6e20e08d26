// Stand-in for AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat (Mono.Android): the phone has no fingerprint hardware.
namespace AndroidX.Core.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Android.Content.Context context)
        {
            return new FingerprintManagerCompat();
        }

        public bool IsHardwareDetected
        {
            get { return false; }
        }

        public bool HasEnrolledFingerprints
        {
            get { return false; }
        }
    }
}
