/*
 * Lets a user change their password. OnCreate binds the four text fields and the button and clears
 * the user name stored on the application object. OnChangePasswordClick checks the input locally,
 * then hands the request to SyncLogin.PasswordChange with ShowProgress as its callback, and
 * ShowProgress reacts to the status strings that callback reports. The button is disabled while a
 * click is handled and re-enabled on every validation failure, on any exception and on every
 * callback status. The progress dialog created on START is held in a field and used by the later
 * SUCCESS, DENIED and FAILURE handling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    [Activity(Label = "Change Password", MainLauncher = false, Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = false)]
    public class PasswordChangeActivity : HipActivity
    {
        private EditText userNameEditText;
        private EditText oldPasswordEditText;
        private EditText newPasswordEditText;
        private EditText reTypePasswordEditText;
        private Button changePasswordButton;
        private ProgressDialog progressDialog;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                
                SetContentView(Resource.Layout.ChangePassword);

                userNameEditText = (EditText)FindViewById(Resource.Id.editTextCPassUserName);
                oldPasswordEditText = (EditText)FindViewById(Resource.Id.editTextCPassOldPassword);
                newPasswordEditText = (EditText)FindViewById(Resource.Id.editTextCPassNewPassword);
                reTypePasswordEditText = (EditText)FindViewById(Resource.Id.editTextCPassReTypePassword);
                changePasswordButton = (Button)FindViewById(Resource.Id.buttonChangePassword);
                // The application context is cast to HipApplication, and its UserName is reset to
                // empty each time this screen is created.
                var hipApplication = ((HipApplication)global::Android.App.Application.Context.ApplicationContext);
                hipApplication.UserName = "";

                changePasswordButton.Click += OnChangePasswordClick;
            }
            catch (Exception ex)
            {
                // Any failure while binding views shows an error code, reports through
                // AppCenterManager when tracking is enabled, and closes the screen, because the
                // fields may be left unbound.
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorPasswordChangeActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorPasswordChangeActivityLoadView, "");
                Finish();
            }
        }

        public void OnChangePasswordClick(object sender, EventArgs e)
        {
            try
            {
                // Disabling first blocks repeated taps; every rejecting branch below turns it back
                // on, while the accepted branch leaves it off until ShowProgress re-enables it.
                changePasswordButton.Enabled = false;
                // The checks run in order and only the first failing one is reported.
                if (userNameEditText.Text == null || userNameEditText.Text.Length == 0)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please capture your user name.", ToastLength.Long).Show();
                }
                else if (oldPasswordEditText.Text == null || oldPasswordEditText.Text.Length == 0)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please capture your old password.", ToastLength.Long).Show();
                }
                else if (newPasswordEditText.Text == null || newPasswordEditText.Text.Length == 0)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please capture a new password.", ToastLength.Long).Show();
                }
                else if (newPasswordEditText.Text.Length != newPasswordEditText.Text.Replace(" ", string.Empty).Length)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Please remove spaces from new password.", ToastLength.Long).Show();
                }
                else if (newPasswordEditText.Text.Length < 8)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "New password must be at least 8 characters long.", ToastLength.Long).Show();
                }
                else if (newPasswordEditText.Text != reTypePasswordEditText.Text)
                {
                    changePasswordButton.Enabled = true;
                    Toast.MakeText(this, "Passwords do not match.", ToastLength.Long).Show();
                }
                else
                {
                    // ShowProgress is passed as the callback that receives a status, a message and
                    // a returned object for this request.
                    SyncLogin.PasswordChange(userNameEditText.Text, oldPasswordEditText.Text, newPasswordEditText.Text, ShowProgress);
                }
            }
            catch (Exception ex)
            {
                // An error here re-enables the button, reports, and then also closes the screen.
                changePasswordButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorPasswordChangeActivityOnChangePasswordClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking) AppCenterManager.TrackError(ex, Errors.ErrorPasswordChangeActivityOnChangePasswordClick, "");
                Finish();
            }
        }

        /// <summary>
        /// Each UI change is wrapped in RunOnUiThread so that it runs on the UI thread whichever
        /// thread calls this. The button is re-enabled for every status, including START.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            global::Android.Util.Log.Debug("ChangePasswordActivity", "Status:" + status + " message:" + message);

            RunOnUiThread(() =>
            {
                changePasswordButton.Enabled = true;
            });

            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        // The dialog is kept in a field so that later status calls can dismiss it;
                        // SetCancelable(false) stops the user closing it with back or an outside
                        // tap.
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Requesting password change...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // Applies the same title divider recolor as the room dialog and skips it
                        // when the platform has no such view.
                        int resourceId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        global::Android.Views.View titleDivider = progressDialog.FindViewById(resourceId);
                        
                        if (titleDivider != null)
                        {
                            titleDivider
                                .SetBackgroundColor(this.Resources.GetColor(Resource.Color.primary_blue));
                        }
                    });
                }
            }
            else
            {
                // Statuses other than START, SUCCESS, DENIED and FAILURE match no branch; they are
                // only logged and re-enable the button.
                if(status == "SUCCESS")
                {
                    RunOnUiThread(() =>
                    {
                        // On success the returned message is shown and the screen closes.
                        progressDialog.Dismiss();
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                        Finish();
                    });
                }
                else if (status == "DENIED" || status == "FAILURE")
                {
                    // The null check covers a DENIED or FAILURE reported before any START has
                    // created the dialog.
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
                            Toast.MakeText(this, message, ToastLength.Long)
                        .Show();
                        });
                    }
                }
            }
        }
    }
}
