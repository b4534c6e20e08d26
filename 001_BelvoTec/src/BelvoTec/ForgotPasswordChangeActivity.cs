/*
 * Lets a user who has asked for a password reset enter the one-time password (OTP) they received
 * plus a new password, and sends both to the server through SyncLogin.ForgotPasswordChange.
 * OnCreate reads the user's identity and OTP routing details from the launching intent and wires
 * the two buttons. Each server call reports back through a callback that takes a status string, a
 * message and an object. START opens a spinner, and SUCCESS, DENIED, FAILURE or EXPIRED close it
 * and re-enable the button that started the call. Both callbacks share the progressDialog field,
 * and success opens LoginActivity as a fresh task.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Web.Service.Mobile.WebSync;
using Android.Content;
using Android.Util;

namespace BelvoTec
{
    [Activity(
        Label = "Change Password",
        Icon = "@drawable/action_bar_logo",
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class ForgotPasswordChangeActivity : HipActivity
    {
        /// <summary>
        /// Identity values from the intent: username goes with both requests, while email and
        /// cellphone are only sent when the OTP is resent.
        /// </summary>
        string username;
        /// <summary>
        /// otpSendOption only selects the wording of the sent-message text, and otpDestination is
        /// shown exactly as received.
        /// </summary>
        string otpSendOption;
        string otpDestination;
        string email;
        string cellphone;

        EditText passwordEditText;
        EditText reTypePasswordEditText;
        EditText otpEditText;
        /// <summary>
        /// Shared by ShowProgress and ResendOTPProgress: each START assigns a new dialog here, and
        /// each terminal status dismisses whatever this field holds at that point.
        /// </summary>
        ProgressDialog progressDialog;
        Button changePasswordButton;
        Button resendOtpButton;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // These keys must match the extras the launching activity puts in, because a
                // missing extra comes back as null.
                username = Intent.GetStringExtra("Username");
                email = Intent.GetStringExtra("Email");
                cellphone = Intent.GetStringExtra("Cellphone");
                otpSendOption = Intent.GetStringExtra("OtpSendOption");
                otpDestination = Intent.GetStringExtra("OtpDestination");

                SetContentView(Resource.Layout.activity_forgotpasswordchange);

                otpEditText = FindViewById<EditText>(Resource.Id.otpEditText);
                passwordEditText = FindViewById<EditText>(Resource.Id.passwordEditText);
                reTypePasswordEditText = FindViewById<EditText>(Resource.Id.reTypePasswordEditText);
                resendOtpButton = FindViewById<Button>(Resource.Id.resendOtpButton);
                TextView otpSentMessageTextView = FindViewById<TextView>(Resource.Id.otpSentMessageTextView);
                changePasswordButton = FindViewById<Button>(Resource.Id.changePasswordButton);

                changePasswordButton.Click += OnChangePasswordClick;
                resendOtpButton.Click += OnResendOtpClick;

                // Any value other than exactly "Email", including null, gets the SMS wording.
                if (otpSendOption == "Email")
                {
                    otpSentMessageTextView.Text = "One-time password was emailed to "+ otpDestination + ".";
                }
                else
                {
                    otpSentMessageTextView.Text = "One-time password was send via SMS to "+ otpDestination + ".";
                }

            }
            catch (Exception e)
            {
                // If setup fails, the screen shows the error code, reports to App Center when
                // tracking is on, and finishes so the user does not stay on a half-built screen.
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorForgotPasswordChangeActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(e, Errors.ErrorForgotPasswordChangeActivityLoadView, "");

                Finish();
            }
        }

        public void OnResendOtpClick(object sender, EventArgs e)
        {
            // Stays disabled until ResendOTPProgress receives a terminal status, which blocks
            // overlapping resend requests.
            resendOtpButton.Enabled = false;
            SyncLogin.ForgotPassword(username, email, cellphone, ResendOTPProgress);
        }

        public void OnChangePasswordClick(object sender, EventArgs e)
        {      
            try
            {
                // Disabled first to block double submission. Every validation failure below
                // re-enables it, while a request that is sent leaves it disabled until
                // ShowProgress gets a terminal status.
                changePasswordButton.Enabled = false;

                // Checks run in order, and only the first failing one is reported.
                if (otpEditText.Text == null || otpEditText.Text.Length == 0)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "No OTP captured.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text == null || passwordEditText.Text.Length == 0)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please capture a password.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text.Length != passwordEditText.Text.Replace(" ", "").Length)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please remove spaces from password.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text.Length < 8)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Password must be at least 8 characters long.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text != reTypePasswordEditText.Text)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Passwords do not match.", ToastLength.Long).Show();
                }
                else
                {
                    // ShowProgress is handed over as the callback that receives START and then the
                    // outcome of this request.
                    SyncLogin.ForgotPasswordChange(username, passwordEditText.Text, otpEditText.Text, ShowProgress);
                }
            }
            catch (Exception ex)
            {
                // An unexpected error re-enables the button so the user can try again.
                changePasswordButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorForgotPasswordChangeOnChangePasswordClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorForgotPasswordChangeOnChangePasswordClick, "");
            }
        }

        /// <summary>
        /// Callback for the change request. Each view change is posted through RunOnUiThread so it
        /// runs on the UI thread whatever thread reports the status. Statuses other than the five
        /// handled here are only logged.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Log.Info("ForgotPasswordChangeActivity", "Status:" + status + " message:" + message);

            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Requesting password change...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        // A non-cancelable dialog keeps the user from dismissing the spinner while
                        // the request is in flight.
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Tints the platform title divider if the dialog has one. An unknown id
                        // gives 0, FindViewById then returns null, and the tint is skipped.
                        int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                        Android.Views.View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.clrLightBlue));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE" || status == "EXPIRED")
            {
                RunOnUiThread(() =>
                {
                    changePasswordButton.Enabled = true;
                });

                // This guard covers a terminal status that arrives before any START has created a
                // dialog.
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        }
                        else if (status == "EXPIRED")
                        {
                            // On expiry the user must press OK, which finishes this screen,
                            // because the dialog cannot be cancelled.
                            Android.App.AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                            dialog.SetCancelable(false);
                            dialog.SetMessage(message);

                            dialog.SetPositiveButton("OK", delegate (object sender, DialogClickEventArgs args) {
                                this.Finish();
                            });
                            dialog.Create().Show();
                        }
                        else if (status == "SUCCESS")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();

                            // The username and the new password are handed to LoginActivity.
                            // ClearTask with NewTask empties the back stack, so Back cannot return
                            // to this screen.
                            Bundle loginBundle = new Bundle();
                            loginBundle.PutString("Username", username);
                            loginBundle.PutString("Password", passwordEditText.Text);

                            Intent loginIntent = new Intent(this, typeof(LoginActivity));
                            loginIntent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                            loginIntent.PutExtras(loginBundle);
                            StartActivity(loginIntent);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Callback for the resend request, following the same pattern as ShowProgress. EXPIRED
        /// here only closes the spinner and re-enables resend without showing a message. SUCCESS
        /// shows fixed text instead of the server message.
        /// </summary>
        public void ResendOTPProgress(string status, string message, Object returnedObject)
        {
            Log.Info("VerificationActivity", "Status:" + status + " message:" + message);

            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        // This assignment overwrites the shared field, so a spinner still open
                        // from the change request is no longer referenced here.
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Requesting new OTP...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                        Android.Views.View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.clrLightBlue));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE" || status == "EXPIRED")
            {
                RunOnUiThread(() =>
                {
                    resendOtpButton.Enabled = true;
                });

                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        }
                        else if (status == "SUCCESS")
                        {
                            Toast.MakeText(this, "OTP successfully resent.", ToastLength.Long).Show();
                        }
                    });
                }
            }
        }

    }
}
