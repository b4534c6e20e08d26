// Stand-in for AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat (Mono.Android): the phone has no fingerprint hardware.
namespace AndroidX.Core.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public sealed class CryptoObject : Java.Lang.Object
        {
        }

        public sealed class AuthenticationResult : Java.Lang.Object
        {
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }

            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }
        }

        FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Android.Content.Context context)
        {
            return new FingerprintManagerCompat();
        }

        public bool IsHardwareDetected
        {
            // Always false in this stub; the real class asks the device's fingerprint hardware.
            get { return false; }
        }

        public bool HasEnrolledFingerprints
        {
            get { return false; }
        }

        // Without fingerprint hardware nothing scans, so the callback is never called.
        public void Authenticate(CryptoObject crypto, int flags, AndroidX.Core.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler)
        {
        }
    }
}
