/*
 * Runs the login screen: it picks a layout, restores saved or passed-in credentials, and sends
 * them to SyncLogin.CheckLoginDetails with ShowProgress as the status callback. On success,
 * ShowProgress may ask whether to enable fingerprint login, checks storage permissions, and then
 * opens SplashScreenActivity through openSplashScreen. Shared preferences carry state between
 * launches: the saved username and password, the remember-me flag, the biometrics choice and
 * whether to ask about it again. The returned Entity is stored in a field, because
 * openSplashScreen reads it later, sometimes only after a permission callback. A fingerprint scan
 * fills the form from saved credentials and then calls the same Login path.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Microsoft.AppCenter;
using Android.Widget;
using Android.Views;
using Web.Service.Mobile.WebSync;
using AndroidX.Core.Hardware.Fingerprint;
using Android.Content;
using AndroidX.Core.Content;
using Android.Hardware.Fingerprints;
using Android.Security.Keystore;
using AndroidX.Core.App;
using Database.SQLite.Mobile.DataAccess;
using Android.Content.Res;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Android.Gms.Common;
using Java.Util.Concurrent.Atomic;
using Android.Net;
using Android.Util;
using Java.Interop;
using Firebase.Iid;
using Firebase.Messaging;
using FirebaseApp = Firebase.FirebaseApp;
using System.Globalization;

namespace BelvoTec
{
    [Activity(Theme = "@style/Theme.Login", MainLauncher = true, NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : HipActivity
    {
        /// <summary>
        /// View references bound in OnCreate after SetContentView. Every handler below assumes
        /// these are already set.
        /// </summary>
        EditText userNameEditText;
        EditText passwordEditText;
        Android.Widget.Button loginButton;
        Android.Widget.Button changeAccountButton;
        Android.Widget.Button UpdateButton;
        CheckBox rememberMeCheckBox;
        LinearLayout UpdateNotice;
        TextView AppVersionNumberTextView;
        TextView EnvironmentTypeTextView;
        /// <summary>
        /// Read from the intent in OnCreate and changeable through SetAutoLoginDetails. It is also
        /// forwarded to the splash screen in openSplashScreen.
        /// </summary>
        bool autoLogin;
        ProgressDialog progressDialog;
        RelativeLayout loginRelativeLayout;
        /// <summary>
        /// Credentials read from preferences in OnCreate. They are cleared when a push notification
        /// names a member that is not found locally.
        /// </summary>
        string storedUsername;
        string storedPassword;
        ISharedPreferences preferences;
        Android.Widget.Button fingerprintButton;
        /// <summary>
        /// Set only from the returned entity in openSplashScreen, just before it is passed on.
        /// </summary>
        string memberNumber = "";
        string autoLoginType = "";
        string pushNotificationType = "";

        /// <summary>
        /// Request code used with ActivityCompat.RequestPermissions when the fingerprint permission
        /// is missing in scanFingerprint.
        /// </summary>
        static readonly int FINGERPRINT_PERMISSION_CHECK = 1;
        static String[] PERMISSIONS_FINGERPRINT = { Android.Manifest.Permission.UseFingerprint };
        static readonly String DIALOG_FRAGMENT_TAG = "fingerprint_auth_fragment";
        static readonly int ERROR_TIMEOUT = 250; //millis
        /// <summary>
        /// Created in OnCreate only when _canScan is true. Every path that calls scanFingerprint
        /// first requires the same eligibility, so it is set by then.
        /// </summary>
        private FingerprintManagerApiDialogFragment _dialogFrag;
        private FingerprintManagerCompat _fingerprintManager;
        /// <summary>
        /// True only when biometric login is enabled and the device passes
        /// CheckFingerprintEligibility. ShowProgress uses it to choose the biometrics branch after
        /// a successful login.
        /// </summary>
        private bool _canScan; //flag to enable or disable scanning on button tap
        private BiometricsQuestionsDialogFragment _biometricsQuestiondialogFrag;

        /// <summary>
        /// Preference key names. PROPERTY_APP_VERSION is written with the version code on every
        /// OnCreate.
        /// </summary>
        public static readonly String PROPERTY_REG_ID = "registration_id";
        public static readonly String PROPERTY_APP_VERSION = "appVersion";
        public static readonly String PROPERTY_FIRST_APP_VERSION = "firstAppVersion";
        private AtomicInteger msgId = new AtomicInteger();

        string regid;

        /// <summary>
        /// Set by ShowProgress on SUCCESS and read by openSplashScreen. If openSplashScreen runs
        /// before a successful login, the null access is caught there.
        /// </summary>
        Entity entity;
        /// <summary>
        /// Request code checked in OnRequestPermissionsResult to route the result to
        /// openSplashScreen.
        /// </summary>
        static readonly int STORAGE_PERMISSION_CHECK = 1;
        static string[] PERMISSIONS_STORAGE = {
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };

        /// <summary>
        /// Builds the screen in a fixed order. Views must be bound before the credential and intent
        /// handling below writes to them, and Login or scanFingerprint run last, once the form is
        /// filled. Any exception is reported with a toast and, when enabled, to App Center, leaving
        /// a partly built screen.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // App Center is started with the LIVE or QA app id, depending on the environment,
                // before any later error can be tracked.
                if (WebProperties.AppCenterErrorTracking)
                {
                    if (WebProperties.Environment == "LIVE")
                        AppCenter.Start(WebProperties.LIVEAppCenterID,
                               typeof(Analytics), typeof(Crashes));
                    else
                        AppCenter.Start(WebProperties.QAAppCenterID,
                               typeof(Analytics), typeof(Crashes));
                }

                autoLogin = Intent.GetBooleanExtra("AutoLogin", false);
                autoLoginType = Intent.GetStringExtra("AutoLoginType");
                pushNotificationType = Intent.GetStringExtra("PushNotificationType");

                preferences = GetSharedPreferences(AppProperties.PreferencesName, FileCreationMode.Private);

                // Stores the package version code under PROPERTY_APP_VERSION. Commit writes
                // synchronously. A NameNotFoundException is rethrown by GetAppVersion and lands in
                // this method's catch.
                int appVersion = GetAppVersion(this);
                ISharedPreferencesEditor editor = preferences.Edit();
                editor.PutInt(PROPERTY_APP_VERSION, appVersion);
                editor.Commit();
                
                // Clones the number format and forces "." as the decimal separator, so a
                // VersionName such as "2.15" parses as 2.15 whatever the device locale.
                var culture = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
                culture.NumberDecimalSeparator = ".";
                decimal version = decimal.Parse(this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName, culture);

                RequestedOrientation = ScreenOrientation.Portrait;

                // The layout depends on InsurerValue and the notice flag. Only the first layout
                // has the updateNoticeText view, so UpdateNotice is looked up and hidden only in
                // that branch.
                if (WebProperties.InsurerValue == "85" && WebProperties.includeImportanceNotice == true)
                {
                    SetContentView(Resource.Layout.LoginLayoutIL);
                    UpdateNotice = FindViewById<LinearLayout>(Resource.Id.updateNoticeText);
                    UpdateNotice.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                    if(WebProperties.InsurerValue == "150")
                    SetContentView(Resource.Layout.LoginLayoutDN);
                else
                    SetContentView(Resource.Layout.LoginLayout);

                userNameEditText = FindViewById<EditText>(Resource.Id.username);
                passwordEditText = FindViewById<EditText>(Resource.Id.password);

                loginButton = FindViewById<Android.Widget.Button>(Resource.Id.login_button);
                changeAccountButton = FindViewById<Android.Widget.Button>(Resource.Id.change_account_button);
                fingerprintButton = FindViewById<Android.Widget.Button>(Resource.Id.fingerprint_button);
                
                // The update button starts hidden. ShowProgress reveals it only for the specific
                // unsupported-version message.
                UpdateButton = FindViewById<Android.Widget.Button>(Resource.Id.btnUpdate);
                UpdateButton.Visibility = ViewStates.Gone;

                AppVersionNumberTextView = FindViewById<TextView>(Resource.Id.app_version_number);
                // Appends the version to the label's existing text. ToString uses the current
                // culture, so 2.15 may print as "2,15", and the Replace turns it back into "2.15".
                AppVersionNumberTextView.Text = AppVersionNumberTextView.Text + version.ToString().Replace(',', '.');

                _fingerprintManager = FingerprintManagerCompat.From(this);
                // Eligibility is checked only when biometric login is enabled in WebProperties.
                // Otherwise scanning stays off.
                _canScan = WebProperties.includeBiometricLogin ? CheckFingerprintEligibility() : false;

                if (_canScan)
                {
                    // The dialog is told whether biometrics were previously chosen, from the
                    // stored "authenticateWithBiometrics" flag, which defaults to "N".
                    _dialogFrag = FingerprintManagerApiDialogFragment.NewInstance(preferences.GetString("authenticateWithBiometrics", "N") == "Y" ? true : false);
                    ShowFingerprintButton(true);
                }
                else
                {
                    fingerprintButton.Visibility = ViewStates.Gone;
                    ShowFingerprintButton(false);
                }

                // The notice view is shown only on or after a fixed date compared with
                // DateTime.Today. This block repeats the layout condition, so UpdateNotice is
                // non-null here.
                if (WebProperties.InsurerValue == "85" && WebProperties.includeImportanceNotice == true)
                {
                    DateTime dateChanges = new DateTime(2019, 08, 01);
                    bool showImportanceNotice = DateTime.Compare(DateTime.Today, dateChanges) >= 0;

                    if (showImportanceNotice)
                        UpdateNotice.Visibility = Android.Views.ViewStates.Visible;
                }

                rememberMeCheckBox = FindViewById<CheckBox>(Resource.Id.check_remember_me);
                // Each tap persists the remember-me state through checkBoxChanged, which the
                // credential branch below reads on later launches.
                rememberMeCheckBox.Click += checkBoxChanged;

                EnvironmentTypeTextView = FindViewById<TextView>(Resource.Id.environment_type);

                if (WebProperties.Environment == "QA")
                    EnvironmentTypeTextView.Visibility = Android.Views.ViewStates.Visible;

                loginButton.Click += OnLoginButtonClick;
                changeAccountButton.Click += OnChangeAccountClick;
                fingerprintButton.Click += StartFingerprintScan;
                UpdateButton.Click += OnUpdateButtonClick;

                loginRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.login_relative_layout);


                // Both values are null when nothing has been saved. The branch at the next check
                // needs both to be non-empty.
                storedUsername = preferences.GetString("username", null);
                storedPassword = preferences.GetString("password", null);

                // Check if user has been opened through push notification
                string receivedMemberNumber = Intent.GetStringExtra("memberNumber");

                // When the intent carries a member number but no local member matches it, the
                // saved credentials are dropped. The form then starts empty and no automatic
                // fingerprint scan happens. In both cases the push notification type is taken from
                // "appMessageType".
                if (!String.IsNullOrEmpty(receivedMemberNumber))
                {
                    Member member = SolnozaRepository.GetMember(receivedMemberNumber);

                    if (member == null)
                    {
                        storedUsername = null;
                        storedPassword = null;                       
                        pushNotificationType = Intent.GetStringExtra("appMessageType");
                    }
                    else
                        pushNotificationType = Intent.GetStringExtra("appMessageType");
                }

                // Decides whether to scan right away. It is set only in the biometrics branch
                // below and can be cancelled by intent credentials.
                bool scanForFingerPrint = false;

                if (!String.IsNullOrEmpty(storedUsername) && !String.IsNullOrEmpty(storedPassword))
                {

                    // Three cases for saved credentials. If biometrics are on and the device is
                    // eligible, the form stays empty and a scan fills it later. If remember-me is
                    // set, the saved values are shown. Otherwise the form is cleared.
                    if (WebProperties.includeBiometricLogin && preferences.GetString("authenticateWithBiometrics", "N") == "Y" && CheckFingerprintEligibility())
                    {
                        scanForFingerPrint = true;
                        userNameEditText.Text = "";
                        passwordEditText.Text = "";
                        rememberMeCheckBox.Checked = false;
                    }
                    else
                        if (preferences.GetString("rememberMeChecked", "N") == "Y")
                    {
                        userNameEditText.Text = storedUsername;
                        passwordEditText.Text = storedPassword;
                        rememberMeCheckBox.Checked = true;
                    }
                    else
                    {
                        scanForFingerPrint = false;
                        // The call with no argument uses showButton = false, so the fingerprint
                        // button is hidden even on an eligible device when there is nothing saved
                        // to fill in.
                        ShowFingerprintButton();
                        rememberMeCheckBox.Checked = false;
                        userNameEditText.Text = "";
                        passwordEditText.Text = "";
                    }

                }
                else
                {
                    scanForFingerPrint = false;
                    ShowFingerprintButton();
                    rememberMeCheckBox.Checked = false;
                    userNameEditText.Text = "";
                    passwordEditText.Text = "";
                }

                // Credentials passed as intent extras override everything above. Both must be
                // non-empty. They fill the form, tick remember-me and cancel the automatic scan.
                string QBUsername = Intent.GetStringExtra("Username");
                string QBPassword = Intent.GetStringExtra("Password");

                if (QBUsername != null && QBUsername.Length > 0 && QBPassword != null && QBPassword.Length > 0)
                {
                    userNameEditText.Text = QBUsername;
                    passwordEditText.Text = QBPassword;
                    rememberMeCheckBox.Checked = true;
                    scanForFingerPrint = false;
                    ShowFingerprintButton();
                }

                // Logs in immediately with whatever the fields now hold, which may be empty if no
                // credentials were found.
                if (autoLogin == true)
                    Login();

                // The boolean result is not used here. The method may itself finish the activity
                // when Play Services cannot be fixed by the user.
                IsPlayServicesAvailable();

                // A scan is started only if biometrics are enabled and the credential branch above
                // chose it.
                if (WebProperties.includeBiometricLogin & scanForFingerPrint)
                    scanFingerprint();
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLoginActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(e, Errors.ErrorLoginActivityLoadView);
            }
        }

        /// <summary>
        /// Looks up the button if it has not been bound yet. The button is visible only when
        /// biometric login is enabled and true is passed; every other call hides it.
        /// </summary>
        public void ShowFingerprintButton(bool showButton = false)
        {
            if (fingerprintButton == null)
                fingerprintButton = FindViewById<Android.Widget.Button>(Resource.Id.fingerprint_button);

            if (WebProperties.includeBiometricLogin && showButton == true && fingerprintButton != null)
                fingerprintButton.Visibility = ViewStates.Visible;
            else
                if (fingerprintButton != null)
                fingerprintButton.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Saves "Y" or "N" under "rememberMeChecked". OnCreate reads this key to decide whether to
        /// pre-fill saved credentials.
        /// </summary>
        private void checkBoxChanged(object sender, EventArgs e)
        {
            var check = sender as CheckBox;
            var editor = preferences.Edit();
            if (check.Checked == true)
                editor.PutString("rememberMeChecked", "Y");
            else
                editor.PutString("rememberMeChecked", "N");

            editor.Commit();

        }

        private void StartFingerprintScan(object sender, EventArgs args)
        {
            scanFingerprint();
        }

        public void showError(string message)
        {
            Toast.MakeText(this, message, ToastLength.Long).Show();
        }

        /// <summary>
        /// With the fingerprint permission granted, it initialises and shows the fingerprint dialog
        /// under DIALOG_FRAGMENT_TAG. Otherwise it requests the permission and shows no dialog on
        /// this call.
        /// </summary>
        public void scanFingerprint()
        {
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseFingerprint) == Android.Content.PM.Permission.Granted)
            {
                _dialogFrag.Init(true);
                _dialogFrag.Show(FragmentManager, DIALOG_FRAGMENT_TAG);
                return;
            }
            //request permission
            ActivityCompat.RequestPermissions(this, PERMISSIONS_FINGERPRINT, FINGERPRINT_PERMISSION_CHECK);
        }

        /// <summary>
        /// Checks three conditions in order and stops at the first failure, logging which one
        /// failed: scanner hardware, a secure lock screen, and at least one enrolled fingerprint.
        /// </summary>
        private bool CheckFingerprintEligibility()
        {
            bool bCanScan = true;

            if (!_fingerprintManager.IsHardwareDetected)
            {
                bCanScan = false;
                Log.Info("CheckFingerprintEligibility", "This device does not have a fingerprint scanner.");
                return bCanScan;
            }

            if (!((KeyguardManager)GetSystemService(KeyguardService)).IsKeyguardSecure)
            {
                bCanScan = false;
                Log.Info("CheckFingerprintEligibility", "Secure lock screen hasn't been set up");
                return bCanScan;
            }

            if (!_fingerprintManager.HasEnrolledFingerprints)
            {
                bCanScan = false;
                Log.Info("CheckFingerprintEligibility", "Fingerprint not registered");

                return bCanScan;
            }

            return bCanScan;
        }

        /// <summary>
        /// Fills the form from the saved credentials and runs the normal Login. Only null counts as
        /// missing, so saved empty strings still go to Login. With nothing saved, the login button
        /// is re-enabled so the user can type credentials.
        /// </summary>
        public void AuthenticationSuccessful(bool rememberAuthenticationChoice = false)
        {

            storedUsername = preferences.GetString("username", null);
            storedPassword = preferences.GetString("password", null);

            if (storedUsername != null && storedPassword != null)
            {
                userNameEditText.Text = storedUsername;
                passwordEditText.Text = storedPassword;
                Login();
            }
            else
            {
                Toast.MakeText(this, "No user details stored. Please login using credentials.", ToastLength.Long).Show();
                loginButton.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Requests read and write external storage together under STORAGE_PERMISSION_CHECK. The
        /// answer arrives in OnRequestPermissionsResult.
        /// </summary>
        void RequestStoragePermission(int requestCode)
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.ReadExternalStorage) || ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.WriteExternalStorage))
                ActivityCompat.RequestPermissions(this, PERMISSIONS_STORAGE, STORAGE_PERMISSION_CHECK);
            else
                ActivityCompat.RequestPermissions(this, PERMISSIONS_STORAGE, STORAGE_PERMISSION_CHECK);
        }

        /// <summary>
        /// For the storage request code, it continues to openSplashScreen only if every permission
        /// was granted. Otherwise a toast is shown and the user stays on the login screen. Other
        /// request codes go to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == STORAGE_PERMISSION_CHECK)
            {
                Log.Info("STORAGE_PERMISSION_CHECK", "Received response for STORAGE_PERMISSION_CHECK request.");

                if (grantResults != null && grantResults.Length > 0 && checkPermissionGroup(grantResults))
                {
                    //If request is cancelled, the result arrays are empty.
                    openSplashScreen();
                }
                else
                {
                    Log.Info("STORAGE_PERMISSION_CHECK", "All permissions were NOT granted.");
                    Toast.MakeText(this, "Permissions not granted - unable to continue", ToastLength.Long).Show();
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        /// <summary>
        /// Returns false for a null or empty array or if any entry is Denied. For example,
        /// [Granted, Denied] gives false and [Granted, Granted] gives true.
        /// </summary>
        bool checkPermissionGroup(Permission[] grantResult)
        {
            if (grantResult != null && grantResult.Length > 0)
            {
                foreach (Permission result in grantResult)
                {
                    if (result == Permission.Denied)
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when Google Play Services reports Success. If the error is one the
        /// user can resolve, it reads the error text and stays open. Otherwise it finishes the
        /// activity. Both failure cases return false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    string text = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                }

                else
                {
                    Finish();
                }
                return false;
            }

            return true;
        }


        /// <summary>
        /// After the default back handling, FinishAffinity also closes the other activities below
        /// this one in the task.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            FinishAffinity();
        }

        /// <summary>
        /// Needs entity to have been set by a successful login. For an entity of type "D", it
        /// stores the member number on the application object, forwards the auto-login and push
        /// values to SplashScreenActivity, and finishes this screen. Any other type re-enables
        /// login and shows a toast.
        /// </summary>
        public void openSplashScreen()
        {
            try
            {

                AppUtilities.SaveDeviceId(this, WebProperties.DeviceId);

                Intent intent = new Intent(this, typeof(SplashScreenActivity));
                if (entity.EntityType == "D")
                {
                    memberNumber = entity.EntityNumber;
                    ((HipApplication)HipApplication.Context.ApplicationContext).MemberNumber = memberNumber;
                    intent.PutExtra("MemberNumber", memberNumber);
                    intent.PutExtra("AutoLogin", autoLogin);
                    intent.PutExtra("AutoLoginType", autoLoginType);
                    intent.PutExtra("PushNotificationType", pushNotificationType);
                    StartActivity(intent);

                    this.Finish();

                }
                else
                {
                    loginButton.Enabled = true;
                    Toast.MakeText(this, "No member is associated with this login.", ToastLength.Long).Show();
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLoginActivityOpenSplashScreen, ToastLength.Long).Show();
                loginButton.Enabled = true;
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(e, Errors.ErrorLoginActivityOpenSplashScreen);
            }
        }

        /// <summary>
        /// Status callback passed to SyncLogin.CheckLoginDetails. Every UI change is posted with
        /// RunOnUiThread. "START" opens a spinner that cannot be cancelled. "SUCCESS", "DENIED" and
        /// "FAILURE" close it and re-enable login. Any other status is only logged.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            Log.Info("LoginActivity", "Status:" + status + " message:" + message);

            if (status == "START")
            {
                if (this != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        // A new dialog is created for each START and kept in progressDialog, so
                        // the later terminal status dismisses the most recent one.
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Authenticating");
                        progressDialog.SetMessage("Authenticating");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);

                        progressDialog.Show();

                        // Set the progress dialog's title divider to match the colorAccent theme color
                        int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        var titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.colorAccent));
                        }
                    });

                }

            }
            else
                if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Login is re-enabled for every terminal status before any navigation. The dismiss
                // is posted only when a dialog was created by an earlier START.
                this.RunOnUiThread(() => loginButton.Enabled = true);
                if (progressDialog != null)
                    this.RunOnUiThread(() => progressDialog.Dismiss());

                if (this != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        }

                        // The update button appears only when the message matches this exact text
                        // and includeUpdateButton is on.
                        if (message == "This version of the app is no longer supported. Please update." && WebProperties.includeUpdateButton)
                        {
                            UpdateButton.Visibility = ViewStates.Visible;
                        }

                        if (status == "SUCCESS")
                        {

                            // Saves the device id again and keeps the returned entity for
                            // openSplashScreen, which may run later from the permission callback.
                            AppUtilities.SaveDeviceId(this, WebProperties.DeviceId);

                            entity = (Entity)returnedObject;

                            if (_canScan == true)
                            {
                                // Local copies that default to "", so Trim never runs on null.
                                // They shadow the fields of the same names.
                                string storedUsername = preferences.GetString("username", "");
                                string storedPassword = preferences.GetString("password", "");

                                // If the entered username or password differs from the saved one,
                                // the biometrics question is shown again and showBiometricMessage
                                // is reset to "Y". The comparison trims only the saved values and
                                // ignores case.
                                if (!storedUsername.Trim().Equals(userNameEditText?.Text ?? "", StringComparison.InvariantCultureIgnoreCase)
                                 || !storedPassword.Trim().Equals(passwordEditText?.Text ?? "", StringComparison.InvariantCultureIgnoreCase))
                                {

                                    ISharedPreferencesEditor editor = preferences.Edit();
                                    editor.PutString("showBiometricMessage", "Y");
                                    editor.Commit();

                                    _biometricsQuestiondialogFrag = BiometricsQuestionsDialogFragment.NewInstance();
                                    _biometricsQuestiondialogFrag.Init(true);
                                    _biometricsQuestiondialogFrag.Show(FragmentManager, DIALOG_FRAGMENT_TAG);
                                }
                                else
                                {
                                    // With the same credentials, the question is shown only if
                                    // biometrics are still off and the user has not opted out of
                                    // being asked. Navigation does not continue here; dialogReturn
                                    // holds the follow-on steps for a biometrics answer.
                                    if (preferences.GetString("authenticateWithBiometrics", "N") == "N" && preferences.GetString("showBiometricMessage", "Y") == "Y")
                                    {
                                        _biometricsQuestiondialogFrag = BiometricsQuestionsDialogFragment.NewInstance();
                                        _biometricsQuestiondialogFrag.Init(true);
                                        _biometricsQuestiondialogFrag.Show(FragmentManager, DIALOG_FRAGMENT_TAG);
                                    }
                                    else
                                    {
                                        Intent intent = new Intent(this, typeof(SplashScreenActivity));


                                        // Opens the splash screen at once when both storage
                                        // permissions are already granted. Otherwise it requests
                                        // them and lets OnRequestPermissionsResult continue.
                                        if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                                        {
                                            Log.Info("STORAGE_PERMISSION", "Storage permissions have already been granted.");
                                            openSplashScreen();
                                        }
                                        else
                                        {
                                            RequestStoragePermission(STORAGE_PERMISSION_CHECK);
                                        }
                                    }
                                }

                            }
                            else
                            {

                                // Without fingerprint support, credentials are saved only when
                                // remember-me is ticked. The storage check then runs as in the
                                // branch above.
                                if (rememberMeCheckBox.Checked == true)
                                    RememberPassword();

                                Intent intent = new Intent(this, typeof(SplashScreenActivity));

                                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                                {
                                    Log.Info("STORAGE_PERMISSION", "Storage permissions have already been granted.");
                                    openSplashScreen();
                                }
                                else
                                {
                                    RequestStoragePermission(STORAGE_PERMISSION_CHECK);
                                }
                            }
                        }


                    });

                }
            }

        }

        /// <summary>
        /// Writes the current field text under "username" and "password". These are the keys
        /// OnCreate, AuthenticationSuccessful and the SUCCESS comparison read.
        /// </summary>
        public void RememberPassword()
        {
            var editor = preferences.Edit();
            editor.PutString("username", userNameEditText.Text);
            editor.PutString("password", passwordEditText.Text);
            editor.Commit();

            Android.Util.Log.Debug("LoginActivity", "storing username and password");
        }

        /// <summary>
        /// Takes the user's biometrics answer. Credentials are saved if biometrics were chosen or
        /// remember-me is ticked. The answer is stored as "authenticateWithBiometrics", and
        /// showBiometricMessage is stored as "Y" or "N" from the flag. It then follows the same
        /// storage check into openSplashScreen.
        /// </summary>
        public void dialogReturn(string authenticateWithBiometrics, bool showBiometricsQuestion)
        {
            try
            {
                var editor = preferences.Edit();

                if ((authenticateWithBiometrics == "Y") || rememberMeCheckBox.Checked == true)
                    RememberPassword();

                editor.PutString("authenticateWithBiometrics", authenticateWithBiometrics);
                editor.PutString("showBiometricMessage", showBiometricsQuestion ? "Y" : "N");
                editor.Commit();

                Intent intent = new Intent(this, typeof(SplashScreenActivity));

                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    Log.Info("STORAGE_PERMISSION", "Storage permissions have already been granted.");
                    openSplashScreen();
                }
                else
                {
                    RequestStoragePermission(STORAGE_PERMISSION_CHECK);
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLoginControllerSelectBiometrics, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(e, Errors.ErrorLoginControllerSelectBiometrics);

                // On failure, a new LoginActivity is started so the user can try again.
                Intent intent = new Intent(this, typeof(LoginActivity));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Tries the Play Store app through a market: URI first. If no activity can handle it,
        /// ActivityNotFoundException sends it to the Play Store web page for the same package
        /// instead.
        /// </summary>
        public void OnUpdateButtonClick(object sender, EventArgs e)
        {
            Intent intent;

            try
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + this.PackageName));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
                return;
            }
            catch (ActivityNotFoundException)
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + this.PackageName));
            }
            intent.AddFlags(ActivityFlags.NewTask);

            StartActivity(intent);
        }

        /// <summary>
        /// Disables the button so a second tap cannot start another login while one is running.
        /// ShowProgress, the error paths in Login and openSplashScreen, and OnResume turn it back
        /// on.
        /// </summary>
        public void OnLoginButtonClick(object sender, EventArgs e)
        {

            loginButton.Enabled = false;

            // For this insurer value, login stops with a message and no request is sent.
            if (WebProperties.InsurerValue == "-85")
            {
                Toast.MakeText(this, "Service is no longer available", ToastLength.Long).Show();
                return;
            }

            Login();
        }

        /// <summary>
        /// Copies the fields into the application object and WebProperties, then sends the
        /// credentials with device and version details to SyncLogin.CheckLoginDetails. Results come
        /// back through ShowProgress. Exceptions here, including a non-numeric InsurerValue in
        /// Convert.ToInt64, re-enable the button.
        /// </summary>
        public void Login()
        {
            try
            {
                Log.Debug("LoginActivity", "context type:" + HipApplication.Context.GetType().ToString());
                Log.Debug("LoginActivity", "aplication context type:" + Android.App.Application.Context.ApplicationContext.GetType().ToString());
                Log.Debug("LoginActivity", "aplication type:" + Application.GetType().ToString());

                HipApplication application =
                (HipApplication)HipApplication.Context.ApplicationContext;


                application.UserName = userNameEditText.Text;
                application.Password = passwordEditText.Text;
                // Clears the timed-out flag on the application object so the new session does not
                // start marked as timed out.
                application.AppTimedOut = false;

                WebProperties.Username = application.UserName;

                // Uses the saved notification key, or "" if none has been saved.
                WebProperties.NotificationKey = preferences.GetString("NotificationKey", "");

                var culture = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
                culture.NumberDecimalSeparator = ".";
                // Splits the version into whole and fractional parts. For "2.15", versionNumber is
                // 2, and 0.15 prints as "0.15" or "0,15" depending on culture, which the Replace
                // calls reduce to "15".
                decimal versionName = decimal.Parse(this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName, culture);
                decimal versionNumber = Math.Truncate(versionName);
                string versionDecimal = (versionName - versionNumber).ToString().Replace("0.", "").Replace("0,", "");

                WebProperties.DeviceId = AppUtilities.GetDeviceId(this);

                // The integer VersionCode is sent as text alongside the split VersionName.
                string versionCode = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode.ToString();

                SyncLogin.CheckLoginDetails("ANDROID", "SASMEMBER", versionNumber.ToString(), versionDecimal, versionCode,
                        WebProperties.DeviceId, Convert.ToInt64(WebProperties.InsurerValue), AppUtilities.GetOSType(), AppUtilities.GetOSVersion().ToString(),
                        AppUtilities.GetDeviceManufacturer(), AppUtilities.GetDeviceModel(), AppUtilities.GetScreenWidth(this),
                        AppUtilities.GetScreenHeight(this), WebProperties.NotificationKey, ShowProgress, application.UserName, application.Password);
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLoginActivityLogin, ToastLength.Long).Show();
                loginButton.Enabled = true;
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(e, Errors.ErrorLoginActivityLogin);
            }
        }

        /// <summary>
        /// Offers three account actions in a list dialog. Its click listener is the overload below,
        /// chosen by its DialogClickEventArgs signature.
        /// </summary>
        public void OnChangeAccountClick(object sender, EventArgs e)
        {

            if (WebProperties.InsurerValue == "-85")
            {
                Toast.MakeText(this, "Service is no longer available", ToastLength.Long).Show();
                return;
            }
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetItems(new[] { "Not registered yet?", "Forgot Password?", "Change Password?" }, OnChangeAccountClick);
            alert.SetCancelable(true);
            alert.Create().Show();
        }

        /// <summary>
        /// Maps the chosen list index to an activity: 0 opens CreateAccountActivity, 1 opens
        /// ForgotPasswordActivity and 2 opens PasswordChangeActivity. Any other index does nothing.
        /// </summary>
        public void OnChangeAccountClick(object sender, DialogClickEventArgs e)
        {
            if (e.Which == 0)
            {
                Intent intent = new Intent(this, typeof(CreateAccountActivity));
                StartActivity(intent);
            }
            else
                if (e.Which == 1)
            {
                Intent intent = new Intent(this, typeof(ForgotPasswordActivity));
                StartActivity(intent);
            }
            else
                    if (e.Which == 2)
            {
                Intent intent = new Intent(this, typeof(PasswordChangeActivity));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Returns the package VersionCode. A missing package is rethrown as a Java
        /// RuntimeException carrying the original error text.
        /// </summary>
        private static int GetAppVersion(Context context)
        {
            try
            {
                return context.PackageManager
                        .GetPackageInfo(context.PackageName, 0)
                        .VersionCode;
            }
            catch (PackageManager.NameNotFoundException e)
            {
                throw new Java.Lang.RuntimeException("Could not get package name: " + e);
            }
        }

        /// <summary>
        /// Overrides the intent values read in OnCreate. Login runs automatically only from
        /// OnCreate, so a later call changes only what openSplashScreen forwards to the splash
        /// screen.
        /// </summary>
        public void SetAutoLoginDetails(bool autoLogin, String autoLoginType)
        {
            this.autoLogin = autoLogin;
            this.autoLoginType = autoLoginType;
        }

        /// <summary>
        /// Re-enables login whenever the screen returns to the foreground, for example after coming
        /// back from one of the account activities.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            loginButton.Enabled = true;
        }
    }
}
