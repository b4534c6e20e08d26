/*
 * Splash screen that reads the login and notification extras, shows the app version, and fades the
 * logo if animation is on. It then loads member details on a background thread and moves on to the
 * menu or the login screen. LoadData calls SyncMemberDetails.LoadMemberDetails with
 * MemberLoadProgress as its callback. That callback switches to the UI thread; on success it
 * updates the member and dependant numbers on HipApplication and WebProperties and starts
 * MetroTileActivity, while denial, failure or any unknown status leads to LoginActivity. After the
 * load call returns, LoadData deletes old files from two public storage folders, and DeleteData
 * empties the local tables through MedaidRepository.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Web.Service.Mobile.WebSync;
using System.Threading;
using Database.SQLite.Mobile.DataAccess;
using System.IO;

namespace BelvoTec
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack, so moving on to the menu or to login
    /// removes it.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = false, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreenActivity : Activity
    {
        /// <summary>
        /// Read from the intent in OnCreate and forwarded to MetroTileActivity after a successful
        /// load; false when the extra is absent.
        /// </summary>
        private bool autoLogin;
        /// <summary>
        /// Passed to LoadMemberDetails; OnCreate replaces the empty default with the intent extra,
        /// which is null when absent.
        /// </summary>
        private string MemberNumber = "";
        private string autoLoginType = "";
        /// <summary>
        /// Only the value "Feed" has an effect, and only when autoLogin is false.
        /// </summary>
        private string pushNotificationType = "";
        private TextView AppVersionNumberTextView;
        private ImageView logo;
        /// <summary>
        /// Loaded only when includeAnimation is on.
        /// </summary>
        private Android.Views.Animations.Animation fadeOut;

        protected override void OnCreate(Bundle bundle)
        {
            Android.Util.Log.Debug("Splash Screen Activity", "** OnCreate **");

            base.OnCreate(bundle);

            try
            {
                autoLogin = Intent.GetBooleanExtra("AutoLogin", false);
                autoLoginType = Intent.GetStringExtra("AutoLoginType");
                pushNotificationType = Intent.GetStringExtra("PushNotificationType");
                this.RequestedOrientation = ScreenOrientation.Portrait;
                MemberNumber = Intent.GetStringExtra("MemberNumber");

                // Set our view from the "Splash" layout resource
                SetContentView(Resource.Layout.SplashScreen2);

                // The version number is later appended to this label's existing text.
                AppVersionNumberTextView = FindViewById<TextView>(Resource.Id.txt_SplashAppVersionNumber);
                logo = FindViewById<ImageView>(Resource.Id.account_logo_imageView);

                // The installed culture's number format may be read-only, so a clone is given "."
                // as its decimal separator. A version name such as "2.3" then parses the same in
                // every locale.
                System.Globalization.NumberFormatInfo provider = (System.Globalization.NumberFormatInfo)
                   System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
                provider.NumberDecimalSeparator = ".";
                // A version name with more than one dot, such as "1.2.3", makes Parse throw. The
                // outer catch then shows the loading error and opens LoginActivity.
                decimal versionNumber = decimal.Parse(PackageManager.GetPackageInfo(PackageName, 0).VersionName, provider);
                // decimal.ToString uses the current culture, so "2,3" from a comma locale is
                // turned back into "2.3" before it is appended.
                AppVersionNumberTextView.Text += versionNumber.ToString().Replace(',', '.');

                if (WebProperties.includeAnimation)
                {
                    // create the transition animation
                    fadeOut = Android.Views.Animations.AnimationUtils.LoadAnimation(this.ApplicationContext, Resource.Xml.fadeout);
                    logo.StartAnimation(fadeOut);
                }


                Android.Util.Log.Debug("SplashScreenActivity", "About to start thread.");

                // LoadData runs on a new thread to keep network and storage work off the UI
                // thread; anything touching the UI is posted with RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                {
                    try
                    {

                        LoadData();
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Error("Splash Screen Activity", ex.Message, ex);

                        // Toasts must be shown on the UI thread, so the error message is posted
                        // there.
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorSplashScreenLoadData, ToastLength.Long).Show();
                        });

                        if (WebProperties.AppCenterErrorTracking)
                        {
                            AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorSplashScreenLoadData, "");
                        }

                        // send user to login activity incase data can not be loaded.
                        Intent loginIntent = new Intent(this, typeof(LoginActivity));
                        StartActivity(loginIntent);
                    }
                })).Start();

            }
            catch (Exception ex)
            {
                // Reached when the layout, the version parsing or starting the thread fails;
                // exceptions from LoadData itself are handled inside the thread.
                Android.Util.Log.Error("Splash Screen Activity", ex.Message, ex);

                Toast.MakeText(this, "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorSplashScreenLoading, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorSplashScreenLoading, "");
                }

                // send user to login activity incase data can not be loaded.
                Intent loginIntent = new Intent(this, typeof(LoginActivity));
                StartActivity(loginIntent);
            }

        }

        /// <summary>
        /// This function deletes all data stored on the device
        /// </summary>
        public void DeleteData()
        {
            // Each table's full list is fetched first and then every item is deleted one at a time
            // through its repository method, thirteen tables in turn; an empty table just skips
            // its loop.
            Android.Util.Log.Debug("Splash Screen Activity :: DeleteData", "Deleting device data...");

            IList<Database.SQLite.Mobile.DataAccess.Claims> claims = MedaidRepository.GetClaims();
            for (int i = 0; i < claims.Count; i++)
            {
                MedaidRepository.DeleteClaim(claims[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.FeedItem> feeds = MedaidRepository.GetFeed();
            for (int i = 0; i < feeds.Count; i++)
            {
                MedaidRepository.DeleteFeedItem(feeds[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Member> members = MedaidRepository.GetMembers();
            for (int i = 0; i < members.Count; i++)
            {
                MedaidRepository.DeleteMember(members[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Dependant> dependants = MedaidRepository.GetDependants();
            for (int i = 0; i < dependants.Count; i++)
            {
                MedaidRepository.DeleteDependant(dependants[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Benefit> benefits = MedaidRepository.GetBenefits();
            for (int i = 0; i < benefits.Count; i++)
            {
                MedaidRepository.DeleteBenefit(benefits[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Authorisation> authorisations = MedaidRepository.GetAuthorisations();
            for (int i = 0; i < authorisations.Count; i++)
            {
                MedaidRepository.DeleteAuthorisation(authorisations[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Enquiry> enquiries = MedaidRepository.GetEnquiries();
            for (int i = 0; i < enquiries.Count; i++)
            {
                MedaidRepository.DeleteEnquiry(enquiries[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.AuthorisationDiagnosis> authorisationDiagnosis = MedaidRepository.GetAuthorisationDiagnoses();
            for (int i = 0; i < authorisationDiagnosis.Count; i++)
            {
                MedaidRepository.DeleteAuthorisationDiagnosis(authorisationDiagnosis[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.SavingsBalances> savingsBalances = MedaidRepository.GetSavingsBalances();
            for (int i = 0; i < savingsBalances.Count; i++)
            {
                MedaidRepository.DeleteSavingsBalances(savingsBalances[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.AuthorisationProcedure> authorisationProcedures = MedaidRepository.GetAuthorisationProcedures();
            for (int i = 0; i < authorisationProcedures.Count; i++)
            {
                MedaidRepository.DeleteAuthorisationProcedure(authorisationProcedures[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Discipline> disciplines = MedaidRepository.GetDisciplines();
            for (int i = 0; i < disciplines.Count; i++)
            {
                MedaidRepository.DeleteDiscipline(disciplines[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.Tariff> tariffs = MedaidRepository.GetTariffs();
            for (int i = 0; i < tariffs.Count; i++)
            {
                MedaidRepository.DeleteTariff(tariffs[i]);
            }

            IList<Database.SQLite.Mobile.DataAccess.SavingRequest> savingRequests = MedaidRepository.GetSavingRequests();
            for (int i = 0; i < savingRequests.Count; i++)
            {
                MedaidRepository.DeleteSavingRequest(savingRequests[i]);
            }
        }

        /// <summary>
        /// Runs on the background thread started in OnCreate. The credentials come from
        /// HipApplication, and progress is reported through MemberLoadProgress.
        /// </summary>
        public void LoadData()
        {
            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            SyncMemberDetails.LoadMemberDetails(MemberNumber, AppProperties.FeedFetchCount, MemberLoadProgress, hipApplication.UserName, hipApplication.Password);
            Android.Util.Log.Debug("SplashScreenActivity", "SyncMemberDetails called - result:");

            //remove all old HiP images from HiP external directories and any old temp log files
            RemoveOldDocuments();
        }

        /// <summary>
        /// This function removes all old HiP document files
        /// </summary>
        public void RemoveOldDocuments()
        {
            // Clears old files from HiPDocuments under Downloads and from PhotosSubDirectory under
            // Pictures; a missing folder is skipped and subfolders are not visited.
            string path = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path, "HiPDocuments");
            if (System.IO.Directory.Exists(path))
            {
                foreach (string imgPath in System.IO.Directory.GetFiles(path))
                {
                    FileInfo fileInfo = new FileInfo(imgPath);
                    // A file is deleted when it was created before now plus DocumentPeriod days.
                    // With DocumentPeriod -7, anything older than seven days goes, while 0 would
                    // delete every file created before this moment.
                    if (fileInfo.CreationTime < System.DateTime.Now.AddDays(AppProperties.DocumentPeriod))
                    {
                        fileInfo.Delete();
                    }
                }
            }

            path = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path, AppProperties.PhotosSubDirectory);
            if (System.IO.Directory.Exists(path))
            {
                foreach (string imgPath in System.IO.Directory.GetFiles(path))
                {
                    FileInfo fileInfo = new FileInfo(imgPath);
                    if (fileInfo.CreationTime < System.DateTime.Now.AddDays(AppProperties.DocumentPeriod))
                    {
                        fileInfo.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Called by LoadMemberDetails with a status string. Each branch moves its work to the UI
        /// thread, because LoadData starts the load from a background thread.
        /// </summary>
        public void MemberLoadProgress(String status, String message, Object returnedObject)
        {
            // START only logs.
            if (status == "START")
            {
                RunOnUiThread(() =>
                {
                    Android.Util.Log.Debug("SplashScreenActivity", "SyncMemberDetails called - result:");
                });
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // The three final statuses share one UI-thread block; DENIED and FAILURE show the
                // message supplied by the sync and open the login screen.
                RunOnUiThread(() =>
                {
                    if (status == "DENIED" || status == "FAILURE")
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                        // send user to login activity incase there is an invalid credentials exception
                        Intent loginIntent = new Intent(this, typeof(LoginActivity));
                        StartActivity(loginIntent);
                    }
                    else if (status == "SUCCESS")
                    {
                        // set the last logged in date.
                        HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                        // Records the moment of login as the latest user interaction.
                        hipApplication.LastUserInteraction = DateTime.Now;
                        //set the dependant number to the main Member number
                        hipApplication.DependantId = hipApplication.MemberNumber;
                        // Both dependant fields read hipApplication.MemberNumber before the next
                        // assignment replaces it with WebProperties.MemberNumber; reversing the
                        // order would make the dependant number equal the logged-in member's.
                        WebProperties.DependantNumber = hipApplication.MemberNumber;
                        //set the member number to the logged in user
                        hipApplication.MemberNumber = WebProperties.MemberNumber;

                        // start menu screen
                        Intent menu = new Intent(this, typeof(MetroTileActivity));
                        menu.PutExtra("MemberNumber", WebProperties.MemberNumber);

                        // Auto-login takes precedence: when it is set, a pending "Feed"
                        // notification is not forwarded.
                        if (autoLogin)
                        {
                            // login with FP or PIN
                            menu.PutExtra("AutoLogin", autoLogin);
                            menu.PutExtra("AutoLoginType", autoLoginType);
                        }
                        else if (!String.IsNullOrEmpty(pushNotificationType) && pushNotificationType.Equals("Feed"))
                        {
                            // go to feed page
                            menu.PutExtra("PushNotificationType", "Feed");
                        }

                        StartActivity(menu);
                    }
                });
            }
            else
            {
                // Any status other than the four named ones counts as a load error, and the
                // message depends on whether the device has internet.
                RunOnUiThread(() =>
                {
                    String popupMessage = "";
                    if (!WebUtilities.IsConnectedToInternet())
                    {
                        popupMessage = "No internet connection. Please check connection.";
                    }
                    else
                    {
                        popupMessage = "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorSplashScreenMemberLoadData;
                    }
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, popupMessage, ToastLength.Long).Show();
                    });
                    // send user to login activity incase loading data fails due to internet
                    Intent loginIntent = new Intent(this, typeof(LoginActivity));
                    StartActivity(loginIntent);
                });
            }
        }

        /// <summary>
        /// Opens the bundled MemberData.xml asset; Assets.Open throws if that asset is not
        /// packaged.
        /// </summary>
        public void SetupWithFile()
        {
            Assets.Open("MemberData.xml");
        }

    }
}
