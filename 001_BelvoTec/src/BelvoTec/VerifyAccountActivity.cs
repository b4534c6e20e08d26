/*
 * Reads the new user's name and password and the OTP channel passed by CreateAccountActivity,
 * tells the user where the code went, and sends the typed code to SyncLogin.VerifyAccount. Its
 * ShowProgress callback handles four outcomes: START opens a progress dialog with the given
 * message, SUCCESS starts LoginActivity with the credentials, EXPIRED shows an alert that closes
 * this screen, and anything else toasts the message.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Widget;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Checks the one-time password sent after registration; on success the login screen opens with the new user's details
    [Activity(Label = "Verify Account", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VerifyAccountActivity : HipActivity
    {
        /// <summary>
        /// Kept from the intent so they can be handed on to LoginActivity after a successful check;
        /// the password is never shown on this screen.
        /// </summary>
        string username;
        string password;
        EditText otpEditText;
        Button verifyButton;
        ProgressDialog progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                username = Intent.GetStringExtra("Username");
                password = Intent.GetStringExtra("Password");

                SetContentView(Resource.Layout.activity_verifyaccount);

                otpEditText = FindViewById<EditText>(Resource.Id.otpEditText);
                verifyButton = FindViewById<Button>(Resource.Id.verifyButton);
                TextView otpSentMessageTextView = FindViewById<TextView>(Resource.Id.otpSentMessageTextView);

                // Any value other than "Email", including a missing extra, is worded as an SMS.
                if (Intent.GetStringExtra("OtpSendOption") == "Email")
                    otpSentMessageTextView.Text = "One-time password was emailed to " + Intent.GetStringExtra("OtpDestination") + ".";
                else
                    otpSentMessageTextView.Text = "One-time password was send via SMS to " + Intent.GetStringExtra("OtpDestination") + ".";

                verifyButton.Click += OnVerifyClick;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorVerifyAccountActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(e, Errors.ErrorVerifyAccountActivityLoadView, "");
                Finish();
            }
        }

        public void OnVerifyClick(object sender, EventArgs e)
        {
            // Only checks that some code was entered, not its length or characters.
            if (otpEditText.Text == null || otpEditText.Text.Length == 0)
            {
                Toast.MakeText(this, "No OTP captured.", ToastLength.Long).Show();
            }
            else
            {
                // Disabled until a status other than START re-enables it, so one tap sends one
                // verification.
                verifyButton.Enabled = false;
                SyncLogin.VerifyAccount(username, otpEditText.Text, ShowProgress);
            }
        }

        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Log.Info("VerifyAccountActivity", "Status:" + status + " message:" + message);

            RunOnUiThread(() =>
            {
                if (status == "START")
                {
                    progressDialog = new ProgressDialog(this);
                    progressDialog.SetTitle("Processing");
                    // Unlike the other screens, the dialog text here is the message passed with
                    // START.
                    progressDialog.SetMessage(message);
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                }
                else
                {
                    verifyButton.Enabled = true;
                    if (progressDialog != null)
                        progressDialog.Dismiss();

                    if (status == "SUCCESS")
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();

                        Intent loginIntent = new Intent(this, typeof(LoginActivity));
                        // ClearTask together with NewTask empties the task before LoginActivity
                        // starts. This screen and any screens behind it are removed without a
                        // Finish call, and Back cannot return to them.
                        loginIntent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                        loginIntent.PutExtra("Username", username);
                        loginIntent.PutExtra("Password", password);
                        StartActivity(loginIntent);
                    }
                    else if (status == "EXPIRED")
                    {
                        AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                        dialog.SetCancelable(false);
                        dialog.SetMessage(message);
                        // The alert cannot be dismissed without OK, and OK closes this screen.
                        dialog.SetPositiveButton("OK", delegate (object sender, DialogClickEventArgs args) {
                            Finish();
                        });
                        dialog.Create().Show();
                    }
                    else
                    {
                        // Any other status keeps the screen open with the button enabled, so the
                        // code can be corrected and sent again.
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    }
                }
            });
        }
    }
}
