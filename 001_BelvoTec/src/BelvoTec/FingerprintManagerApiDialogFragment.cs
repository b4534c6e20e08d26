/*
 * Hosts a fingerprint scan in a dialog over LoginActivity. Init(true) must be called before the
 * fragment resumes for OnResume to start a scan, and OnPause cancels it, so the scan runs only
 * while the dialog is in front. The nested callback turns a match into
 * LoginActivity.AuthenticationSuccessful with the flag given to NewInstance and an error into
 * LoginActivity.showError. A non-matching finger only shows a message while the scan continues.
 */
using Android.App;
using Android.OS;
using AndroidX.Core.Hardware.Fingerprint;
using Java.Lang;

namespace BelvoTec
{
    // Dialog that scans a finger; a good scan logs in with the stored credentials (LoginActivity.AuthenticationSuccessful)
    public class FingerprintManagerApiDialogFragment : DialogFragment
    {
        bool useBiometrics;
        bool startScanning;
        AndroidX.Core.OS.CancellationSignal cancellationSignal;

        public static FingerprintManagerApiDialogFragment NewInstance(bool useBiometrics)
        {
            FingerprintManagerApiDialogFragment fragment = new FingerprintManagerApiDialogFragment();
            fragment.useBiometrics = useBiometrics;
            return fragment;
        }

        public void Init(bool startScanning)
        {
            this.startScanning = startScanning;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("Fingerprint Login");
            builder.SetMessage("Touch the fingerprint sensor to log in.");
            builder.SetNegativeButton("Cancel", (sender, args) => Dismiss());
            return builder.Create();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (startScanning)
            {
                cancellationSignal = new AndroidX.Core.OS.CancellationSignal();
                // Passes no crypto object, flags 0 and no handler; the callback is built after the
                // signal, so it holds this scan's signal.
                FingerprintManagerCompat.From(Activity).Authenticate(null, 0, cancellationSignal, new AuthenticationCallback(this), null);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (cancellationSignal != null)
            {
                cancellationSignal.Cancel();
                // Nulled so a later pause does not cancel again; each resume makes a new signal.
                cancellationSignal = null;
            }
        }

        void OnScanSucceeded()
        {
            cancellationSignal = null;
            // The host must be LoginActivity; it is read before Dismiss so the call below does not
            // rely on the fragment still being attached.
            LoginActivity loginActivity = (LoginActivity)Activity;
            Dismiss();
            loginActivity.AuthenticationSuccessful(useBiometrics);
        }

        void OnScanError(string message)
        {
            cancellationSignal = null;
            LoginActivity loginActivity = (LoginActivity)Activity;
            Dismiss();
            loginActivity.showError(message);
        }

        class AuthenticationCallback : FingerprintManagerCompat.AuthenticationCallback
        {
            readonly FingerprintManagerApiDialogFragment fragment;
            /// <summary>
            /// A copy of the signal taken at creation, kept because the fragment's field is set to
            /// null on pause.
            /// </summary>
            readonly AndroidX.Core.OS.CancellationSignal signal;

            public AuthenticationCallback(FingerprintManagerApiDialogFragment fragment)
            {
                this.fragment = fragment;
                this.signal = fragment.cancellationSignal;
            }

            public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
            {
                fragment.OnScanSucceeded();
            }

            public override void OnAuthenticationError(int errMsgId, ICharSequence errString)
            {
                // Errors from a scan whose signal was cancelled, such as on pause, are dropped
                // instead of shown.
                if (signal != null && signal.IsCanceled)
                {
                    return;
                }
                fragment.OnScanError(errString.ToString());
            }

            /// <summary>
            /// Leaves the dialog open and the scan running; only a message is shown.
            /// </summary>
            public override void OnAuthenticationFailed()
            {
                ((LoginActivity)fragment.Activity).showError("Fingerprint not recognised. Please try again.");
            }
        }
    }
}
