/*
 * Collects member, dependant, login and one-time-password destination details, checks them on the
 * phone and hands them to SyncLogin.RegisterMember. The registration reports back through
 * ShowProgress: a START status opens a blocking progress dialog, and any later status closes it
 * and re-enables the button. On SUCCESS the username, password and OTP choice move on to
 * VerifyAccountActivity and this screen finishes; any other status shows the returned message and
 * leaves the form for another try. An exception inside a handler is shown as a toast with an error
 * code and, when enabled, sent to App Center.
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
    // Registers a member's dependant as a user; the one-time password sent by SMS or email is then checked by VerifyAccountActivity
    [Activity(Label = "Register", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateAccountActivity : HipActivity
    {
        EditText memberNumberEditText;
        EditText dependantNumberEditText;
        EditText userNameEditText;
        EditText passwordEditText;
        EditText reTypePasswordEditText;
        EditText otpDestinationEditText;
        Spinner sendOptionSpinner;
        Button createAccountButton;
        ProgressDialog progressDialog;
        /// <summary>
        /// The OTP channels offered, SMS before Email; spinner positions index into this list, so
        /// its order must stay the same as the adapter's.
        /// </summary>
        List<string> sendOptions = new List<string>();
        /// <summary>
        /// The chosen channel, "SMS" or "Email"; any value other than "Email" is treated as a
        /// cellphone number.
        /// </summary>
        string otpSendOption;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.activity_createaccount);

                memberNumberEditText = FindViewById<EditText>(Resource.Id.memberNumberEditText);
                dependantNumberEditText = FindViewById<EditText>(Resource.Id.dependantNumberEditText);
                userNameEditText = FindViewById<EditText>(Resource.Id.userNameEditText);
                passwordEditText = FindViewById<EditText>(Resource.Id.passwordEditText);
                reTypePasswordEditText = FindViewById<EditText>(Resource.Id.reTypePasswordEditText);
                otpDestinationEditText = FindViewById<EditText>(Resource.Id.otpDestinationEditText);
                sendOptionSpinner = FindViewById<Spinner>(Resource.Id.sendOptionSpinner);
                createAccountButton = FindViewById<Button>(Resource.Id.createAccountButton);

                // The list is built from the WebProperties switches; if both are off it stays
                // empty, sendOptions[0] throws, and the catch below shows the error and closes the
                // screen.
                if (WebProperties.includeSMSOtp)
                    sendOptions.Add("SMS");
                if (WebProperties.includeEmailOtp)
                    sendOptions.Add("Email");
                otpSendOption = sendOptions[0];

                sendOptionSpinner.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, sendOptions);
                sendOptionSpinner.ItemSelected += OnSendOptionSelected;
                createAccountButton.Click += OnCreateAccountClick;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorCreateAccountActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(e, Errors.ErrorCreateAccountActivityLoadView, "");
                Finish();
            }
        }

        public void OnSendOptionSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // e.Position maps straight into sendOptions because the adapter was built from the
                // same list; with only Email enabled, position 0 is "Email".
                otpSendOption = sendOptions[e.Position];
                otpDestinationEditText.Hint = otpSendOption == "Email" ? "Email address" : "Cellphone number";
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorOnCreateAccountOnSendOptionSelected, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorOnCreateAccountOnSendOptionSelected, "");
            }
        }

        public void OnCreateAccountClick(object sender, EventArgs e)
        {
            try
            {
                // The checks run in order and only the first failing one is reported, so the user
                // fixes one field per tap.
                if (memberNumberEditText.Text == null || memberNumberEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, "Please capture your member number.", ToastLength.Long).Show();
                }
                else if (dependantNumberEditText.Text == null || dependantNumberEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, "Please capture your dependant number.", ToastLength.Long).Show();
                }
                else if (userNameEditText.Text == null || userNameEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, "Please capture a user name.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text == null || passwordEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, "Please capture a password.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text.Length != passwordEditText.Text.Replace(" ", "").Length)
                {
                    Toast.MakeText(this, "Please remove spaces from password.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text.Length < 8)
                {
                    Toast.MakeText(this, "Password must be at least 8 characters long.", ToastLength.Long).Show();
                }
                else if (passwordEditText.Text != reTypePasswordEditText.Text)
                {
                    Toast.MakeText(this, "Passwords do not match.", ToastLength.Long).Show();
                }
                else if (otpDestinationEditText.Text == null || otpDestinationEditText.Text.Length == 0)
                {
                    Toast.MakeText(this, otpSendOption == "Email" ? "Please capture your email address." : "Please capture your cellphone number.", ToastLength.Long).Show();
                }
                else
                {
                    // The button stays disabled while the request runs, so a second tap cannot
                    // send a second registration; ShowProgress or the catch below turns it back
                    // on.
                    createAccountButton.Enabled = false;
                    // The destination goes to the email or the cellphone argument according to
                    // otpSendOption, and the other gets an empty string.
                    SyncLogin.RegisterMember(memberNumberEditText.Text, dependantNumberEditText.Text, userNameEditText.Text, passwordEditText.Text,
                        otpSendOption == "Email" ? otpDestinationEditText.Text : "", otpSendOption == "Email" ? "" : otpDestinationEditText.Text, ShowProgress);
                }
            }
            catch (Exception ex)
            {
                createAccountButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorOnCreateAccountClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorOnCreateAccountClick, "");
            }
        }

        /// <summary>
        /// Progress callback handed to SyncLogin: the status decides what happens and the message
        /// is shown on failure. The work is wrapped in RunOnUiThread so the callback can come from
        /// any thread, since views and dialogs may only be changed on the UI thread.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Log.Info("CreateAccountActivity", "Status:" + status + " message:" + message);

            RunOnUiThread(() =>
            {
                if (status == "START")
                {
                    // A new dialog is made for each START; the field keeps only the latest one,
                    // which is the one dismissed later.
                    progressDialog = new ProgressDialog(this);
                    progressDialog.SetTitle("Processing");
                    progressDialog.SetMessage("Registering...");
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                }
                else
                {
                    createAccountButton.Enabled = true;
                    if (progressDialog != null)
                        progressDialog.Dismiss();

                    if (status == "SUCCESS")
                    {
                        // The password travels in the intent so the following screens can log in
                        // without asking for it again.
                        Intent intent = new Intent(this, typeof(VerifyAccountActivity));
                        intent.PutExtra("Username", userNameEditText.Text);
                        intent.PutExtra("Password", passwordEditText.Text);
                        intent.PutExtra("OtpSendOption", otpSendOption);
                        intent.PutExtra("OtpDestination", otpDestinationEditText.Text);
                        StartActivity(intent);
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
