/*
 * Asks SyncLogin.ForgotPassword to send a one-time password by SMS or by email, and on success
 * opens ForgotPasswordChangeActivity with the user name and destination. The channel comes from a
 * spinner built from the WebProperties switches, and GetEmail and GetCellphone split the single
 * destination field into the two values the request needs. ShowProgress receives the request's
 * statuses: START shows a blocking dialog, while anything else closes it, re-enables Submit and
 * either moves on or toasts the message.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Widget;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Asks for a one-time password by SMS or email; ForgotPasswordChangeActivity then takes the OTP and the new password
    [Activity(Label = "Forgot Password", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPasswordActivity : HipActivity
    {
        EditText userNameEditText;
        EditText otpDestinationEditText;
        Spinner sendOptionSpinner;
        Button submitButton;
        ProgressDialog progressDialog;
        /// <summary>
        /// The offered channels, SMS first; spinner positions index into this list.
        /// </summary>
        List<string> sendOptions = new List<string>();
        string otpSendOption;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.activity_forgotpassword);

                userNameEditText = FindViewById<EditText>(Resource.Id.userNameEditText);
                otpDestinationEditText = FindViewById<EditText>(Resource.Id.otpDestinationEditText);
                sendOptionSpinner = FindViewById<Spinner>(Resource.Id.sendOptionSpinner);
                submitButton = FindViewById<Button>(Resource.Id.submitButton);

                // With both switches off the list is empty, sendOptions[0] throws and the catch
                // closes the screen.
                if (WebProperties.includeSMSOtp)
                    sendOptions.Add("SMS");
                if (WebProperties.includeEmailOtp)
                    sendOptions.Add("Email");
                otpSendOption = sendOptions[0];

                sendOptionSpinner.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, sendOptions);
                sendOptionSpinner.ItemSelected += OnSendOptionSelected;
                submitButton.Click += OnSubmitClick;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorForgotPasswordActivityyLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(e, Errors.ErrorForgotPasswordActivityyLoadView, "");
                Finish();
            }
        }

        public void OnSendOptionSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Changing the channel only changes the hint; text already typed is kept and is
                // read according to the new choice on submit.
                otpSendOption = sendOptions[e.Position];
                otpDestinationEditText.Hint = otpSendOption == "Email" ? "Email address" : "Cellphone number";
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorForgotPasswordOnSendOptionSelected, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorForgotPasswordOnSendOptionSelected, "");
            }
        }

        public void OnSubmitClick(object sender, EventArgs e)
        {
            try
            {
                // Only presence is checked here, not format.
                if (userNameEditText.Text == null || userNameEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, "Please capture your user name.", ToastLength.Long).Show();
                }
                else if (otpDestinationEditText.Text == null || otpDestinationEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, otpSendOption == "Email" ? "Please capture your email address." : "Please capture your cellphone number.", ToastLength.Long).Show();
                }
                else
                {
                    // Disabled until ShowProgress or the catch below re-enables it, so one tap
                    // sends one request.
                    submitButton.Enabled = false;
                    SyncLogin.ForgotPassword(userNameEditText.Text, GetEmail(), GetCellphone(), ShowProgress);
                }
            }
            catch (Exception ex)
            {
                submitButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorForgotPasswordOnSubmitClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorForgotPasswordOnSubmitClick, "");
            }
        }

        /// <summary>
        /// Returns the destination only when Email is chosen, else an empty string; GetCellphone is
        /// its mirror. With SMS chosen, GetEmail gives "" and GetCellphone gives the typed number,
        /// so at most one of the two is non-empty.
        /// </summary>
        string GetEmail()
        {
            return otpSendOption == "Email" ? otpDestinationEditText.Text : "";
        }

        string GetCellphone()
        {
            return otpSendOption == "Email" ? "" : otpDestinationEditText.Text;
        }

        /// <summary>
        /// Callback for SyncLogin.ForgotPassword, run through RunOnUiThread because it changes
        /// views and dialogs, which only the UI thread may touch.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Log.Info("ForgotPasswordActivity", "Status:" + status + " message:" + message);

            RunOnUiThread(() =>
            {
                if (status == "START")
                {
                    progressDialog = new ProgressDialog(this);
                    progressDialog.SetTitle("Processing");
                    progressDialog.SetMessage("Requesting one-time password...");
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                }
                else
                {
                    submitButton.Enabled = true;
                    if (progressDialog != null)
                        progressDialog.Dismiss();

                    if (status == "SUCCESS")
                    {
                        // The email and cellphone split is worked out again from the form, which
                        // the non-cancelable progress dialog kept from being edited while the
                        // request ran.
                        Intent intent = new Intent(this, typeof(ForgotPasswordChangeActivity));
                        intent.PutExtra("Username", userNameEditText.Text);
                        intent.PutExtra("Email", GetEmail());
                        intent.PutExtra("Cellphone", GetCellphone());
                        intent.PutExtra("OtpSendOption", otpSendOption);
                        intent.PutExtra("OtpDestination", otpDestinationEditText.Text);
                        StartActivity(intent);
                        // Finish removes this screen, so Back from the next one does not return to
                        // the request form.
                        Finish();
                    }
                    else
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    }
                }
            });
        }
    }
}
