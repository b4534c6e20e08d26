/*
 * Shows the main menu as a grid of tiles and sends each tapped tile to its destination screen. A
 * tap disables the grid, and OpenMetroTile routes on the tile's DestinationType and
 * DestinationName. Some tiles open an activity at once. Others start a sync request whose progress
 * callbacks reuse the shared progressDialog field, turn the grid back on and then launch the
 * screen. The document library runs as a chain: DocumentLibraryRequest, then
 * LoadingDocumentsProgress, DownloadCoverImages, one cover URL request per item reported to
 * ShowProgress, LoadLibraryCoverImages, and finally DownloadCoverImagesProgress opens
 * DocumentLibraryActivity. The selectedOption field decides whether the end of a profile picture
 * download also opens the profile.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

using Xamarin.Essentials;

using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using Microsoft.AppCenter.Analytics;
using Web.Service.Mobile.WebSync;
using static Web.Service.Mobile.WebSync.HipService;

using Android.Util;
using Com.Google.Android.Gms.Maps.Model;
using Refractored.Fab;

namespace BelvoTec
{
    [Activity(Label = "MAIN MENU", Icon = "@drawable/action_bar_logo", MainLauncher = false)]
    public class MetroTileActivity : HipActivity
    {
        GridView metroTileGridView;
        MetroTileAdapter metroTileAdapter;
        FloatingActionButton chatBotFab;

        /// <summary>
        /// Assigned lazily from the application context in OnResume and in the exit dialog;
        /// OpenMetroTile reads its credentials for the document library request.
        /// </summary>
        HipApplication hipApplication;

        string memberNumber;
        int DependantNo;

        /// <summary>
        /// Public static, so the HealthSaver detail object filled by the latest request can be
        /// reached without an instance of this activity; it is replaced on every HealthSaver tap.
        /// </summary>
        public static HealthSaverDetail healthSaverObj;

        /// <summary>
        /// Read from the launching intent; only the "Feed" auto-login type opens a tile during
        /// creation.
        /// </summary>
        bool autoLogin;
        string autoLoginType = "";
        /// <summary>
        /// Set to "profile" or "healthSaver" by OpenMetroTile; DownloadProfilePics and
        /// DownloadProfilePicturesProgress navigate to the profile only when it is "profile".
        /// </summary>
        string selectedOption = "";
        /// <summary>
        /// Shared by every progress callback. Some callbacks create a new dialog and some reuse the
        /// existing one, so the later stages of one flow update and dismiss the dialog an earlier
        /// stage opened.
        /// </summary>
        ProgressDialog progressDialog;

        List<LibraryItem> libraryItems;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                // Auto-login extras and the push notification type decide whether a tile is opened
                // straight away once the grid is built.
                autoLogin = Intent.GetBooleanExtra("AutoLogin", false);
                autoLoginType = Intent.GetStringExtra("AutoLoginType");
                string type = Intent.GetStringExtra("PushNotificationType");

                // When WebProperties.includeMetroTileSpace is set the NoSpace layout is used,
                // otherwise the common one; both must provide the grid and chatBotFab ids looked
                // up below.
                if (WebProperties.includeMetroTileSpace)
                {
                    SetContentView(Resource.Layout.MetroTileCommonNoSpace);
                }
                else
                {
                    SetContentView(Resource.Layout.MetroTileCommon);
                }

                memberNumber = Intent.GetStringExtra("MemberNumber");
                DependantNo = Intent.GetIntExtra("DependantNo", 0);
                // The dependant number defaults to 0 when the extra is absent and is copied into
                // the static WebProperties so other code reading it sees the same value.
                WebProperties.DependantNo = DependantNo;

                metroTileGridView = FindViewById<GridView>(Resource.Id.grid);

                // The adapter is built for the member with entity type "D", the same type
                // GetNewFragmentBundle passes to every destination.
                metroTileAdapter = new MetroTileAdapter(this, memberNumber, "D");
                metroTileGridView.Adapter = metroTileAdapter;
                metroTileGridView.ItemClick += MetroTileItemClick;

                chatBotFab = FindViewById<FloatingActionButton>(Resource.Id.chatBotFab);
                chatBotFab.Click += chatBotFab_Click;

                if (autoLogin)
                {
                    if (autoLoginType == "Feed")
                    {
                        // The flag is cleared once the Feed tile is opened from auto-login; other
                        // auto-login types open nothing here.
                        autoLogin = false;
                        MetroTile metroTile = metroTileAdapter.GetMetroTile(autoLoginType);
                        OpenMetroTile(metroTile);
                    }
                }
                else if (!String.IsNullOrEmpty(type))
                {
                    if (type.Equals("Feed"))
                    {
                        RunOnUiThread(() =>
                        {
                            metroTileGridView.Enabled = true;
                        });

                        // A push notification of type "Feed" opens the same tile as a Feed
                        // auto-login, but only when auto-login is off, because this is an else-if
                        // branch.
                        MetroTile metroTile = metroTileAdapter.GetMetroTile(type);
                        OpenMetroTile(metroTile);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup re-enables the grid, reports the error and sends the
                // user to the login screen.
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorMetroTileLoading, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMetroTileLoading, "");
                }
                Intent intent = new Intent(this, typeof(LoginActivity));
                StartActivity(intent);
            }
        }

        void chatBotFab_Click(object sender, EventArgs e)
        {
            // The grid is re-enabled before leaving so it is usable when the user comes back.
            RunOnUiThread(() => { metroTileGridView.Enabled = true; });
            Intent intent = new Intent(this, typeof(ChatBotActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Routes a tile. "Fragment" tiles go to FragmentContainerActivity, except Profile and
        /// HealthSaver, which load data first. "Link" tiles only re-enable the grid. Any other type
        /// is matched on DestinationName; a name that matches none of the branches does nothing, so
        /// the grid stays disabled after a tap until OnResume or a callback enables it again.
        /// </summary>
        void OpenMetroTile(MetroTile metroTile)
        {
            // Tracking happens before routing, so every opened tile is recorded, including those
            // whose branch does nothing.
            metroTile.Track();

            if (metroTile.DestinationType == "Fragment")
            {
                if (metroTile.DestinationName == "Profile")
                {
                    selectedOption = "profile";
                    DownloadProfilePics();
                }
                else if (metroTile.DestinationName == "HealthSaver")
                {
                    // HealthSaver starts two requests: profile pictures, whose completion does not
                    // navigate because selectedOption is not "profile", and the HealthSaver
                    // detail, whose callback opens the screen.
                    selectedOption = "healthSaver";
                    DownloadProfilePics();
                    // Passes the existing dialog if there is one, otherwise a new one.
                    // GetHealthSaverInfo stores it in the field, so the START callback reuses it
                    // instead of creating its own.
                    GetHealthSaverInfo(progressDialog ?? new ProgressDialog(this));
                }
                else
                {
                    RunOnUiThread(() => { metroTileGridView.Enabled = true; });
                    Intent intent = new Intent(this, typeof(FragmentContainerActivity));
                    intent.PutExtras(GetNewFragmentBundle(metroTile.DestinationName, metroTile.TileName));
                    StartActivity(intent);
                }
            }
            else if (metroTile.DestinationType == "Link")
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });
            }
            else
            {
                if (metroTile.DestinationName == "ContactUs")
                {
                    RunOnUiThread(() => { metroTileGridView.Enabled = true; });
                    Intent intent = new Intent(this, typeof(ContactUsActivity));
                    intent.PutExtras(GetNewFragmentBundle(metroTile.DestinationName, metroTile.TileName));
                    StartActivity(intent);
                }
                else if (metroTile.DestinationName == "MemberCard")
                {
                    RunOnUiThread(() => { metroTileGridView.Enabled = true; });
                    Intent intent = new Intent(this, typeof(MemberCardActivity));
                    intent.PutExtras(GetNewFragmentBundle(metroTile.DestinationName, metroTile.TileName));
                    StartActivity(intent);
                }
                else if (metroTile.DestinationName == "DocumentLibrary")
                {
                    // Uses the hipApplication field, which OnResume assigns, so this branch relies
                    // on OnResume having run first. The rest of the flow continues in
                    // LoadingDocumentsProgress.
                    SyncDocumentLibrary.DocumentLibraryRequest(memberNumber, new ShowProgress(LoadingDocumentsProgress), hipApplication.UserName, hipApplication.Password);
                }
                else if(metroTile.DestinationName == "TakePhoto")
                {
                    RunOnUiThread(() => { metroTileGridView.Enabled = true; });
                    Intent intent = new Intent(this, typeof(TakePhotoActivity));
                    intent.PutExtras(GetNewFragmentBundle(metroTile.DestinationName, metroTile.TileName));
                    StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// The grid is disabled before routing so repeated taps cannot start a second navigation;
        /// each route or progress callback turns it back on.
        /// </summary>
        public void MetroTileItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            MetroTile metroTile = metroTileAdapter.GetMetroTile(e.Position);

            metroTileGridView.Enabled = false;

            OpenMetroTile(metroTile);
        }

        /// <summary>
        /// Builds the extras every destination receives. Entity and ReqEntity both carry the member
        /// number with type "D". For member "123" and tile "Profile", the bundle holds
        /// MemberNumber=123, Entity=123, EntityType=D, ReqEntity=123, ReqEntityType=D,
        /// Destination=Profile and Title=Profile.
        /// </summary>
        Bundle GetNewFragmentBundle(String tileDestination, String tileName)
        {
            string requestingEntityBeta = memberNumber;
            string requestingEntityTypeBeta = "D";

            Bundle arguments = new Bundle();
            arguments.PutString("MemberNumber", memberNumber);
            arguments.PutString("Entity", memberNumber);
            arguments.PutString("EntityType", "D");
            arguments.PutString("ReqEntity", requestingEntityBeta);
            arguments.PutString("ReqEntityType", requestingEntityTypeBeta);
            arguments.PutString("Destination", tileDestination);
            arguments.PutString("Title", tileName);
            return arguments;
        }

        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                // Re-enables the grid on every return, covering routes whose branch never
                // re-enabled it.
                metroTileGridView.Enabled = true;

                if (hipApplication is null)
                {
                    hipApplication = (HipApplication)Application.Context.ApplicationContext;
                }

                if (hipApplication.AppTimedOut)
                {
                    // After an app timeout the login screen starts with ClearTask, ClearTop and
                    // NewTask, which removes this activity and the rest of the back stack.
                    this.StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask));
                }
                else
                {
                    // The tiles are rebuilt only when the adapter reports changed data, which
                    // avoids redrawing the grid on every resume.
                    if (metroTileAdapter.HasDataChanged())
                    {
                        metroTileAdapter.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorMetroTileResume, ToastLength.Long).Show();
                metroTileGridView.Enabled = true;
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMetroTileResume, "");
                }
                Intent intent = new Intent(this, typeof(LoginActivity));
                StartActivity(intent);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Returning false when logout is not included means no options menu is shown.
            if(WebProperties.includeLogOut)
            {
                MenuInflater.Inflate(Resource.Menu.MainMenu, menu);
                Menu = menu;

                return true;
            }

            return false;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if(WebProperties.includeLogOut)
            {
                if (item.ItemId == Resource.Id.logOut)
                {
                    // Logging out clears the stored credentials and resets the remember-me and
                    // biometric preferences. Commit writes them before the repository logout and
                    // the switch to the login screen.
                    ISharedPreferencesEditor preferences = GetSharedPreferences(AppProperties.PreferencesName, FileCreationMode.Private).Edit();
                    preferences.PutString("username", null);
                    preferences.PutString("password", null);
                    preferences.PutString("rememberMeChecked", "N");
                    preferences.PutString("authenticateWithBiometrics", "N");
                    preferences.PutString("showBiometricMessage", "Y");
                    preferences.PutString("previouslyLoggedIn", "false");
                    preferences.Commit();

                    SolnozaRepository.Logout();

                    Intent intent = new Intent(this, typeof(LoginActivity));
                    StartActivity(intent);
                    // Finish removes the menu from the back stack, so Back from the login screen
                    // cannot return to it.
                    Finish();

                    return true;
                }

                // Other menu items go to the base handler; when logout is not included, every item
                // returns false.
                return base.OnOptionsItemSelected(item);
            }

            return false;
        }

        public override void OnBackPressed()
        {
            try
            {
                // Back does not close the screen at once: it asks for confirmation, and "No" only
                // closes the dialog.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetCancelable(true);
                builder.SetTitle("Exit?");
                builder.SetMessage("You are about to exit the app. Would you like to exit?");
                builder.SetPositiveButton("Yes", (sender1, args) =>
                {
                    if (hipApplication is null)
                    {
                        hipApplication = (HipApplication)Application.Context.ApplicationContext;
                    }

                    // Before closing, the application is marked as not visible. FinishAffinity
                    // then finishes every activity in this task below this one as well.
                    hipApplication.IsActivityVisible = false;

                    base.OnBackPressed();
                    FinishAffinity();
                });
                builder.SetNegativeButton("No", (sender1, args) =>
                {

                });
                AlertDialog alert = builder.Create();
                alert.Show();
                // The title divider is looked up by its platform resource name and tinted only if
                // the current theme's dialog has one.
                int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                View titleDivider = alert.FindViewById(titleDividerId);
                if (titleDivider != null)
                {
                    titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorMetroTileBackPressed, ToastLength.Long).Show();
                metroTileGridView.Enabled = true;
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMetroTileBackPressed, "");
                }
                Intent intent = new Intent(this, typeof(LoginActivity));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Callback for the document library request. On START it always creates a new dialog. On
        /// SUCCESS, DENIED or FAILURE it re-enables the grid. It dismisses the dialog and shows the
        /// message only on DENIED or FAILURE, and in all three cases it goes on to the cover image
        /// stage, which keeps using the dialog that is still open after success.
        /// </summary>
        public void LoadingDocumentsProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Document Library");
                        progressDialog.SetMessage("Loading Documents...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);

                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });

                if (status == "DENIED" || status == "FAILURE")
                {
                    if (progressDialog != null)
                    {
                        RunOnUiThread(() => { progressDialog.Dismiss(); });
                    }

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    });
                }
                DownloadCoverImages();
            }
        }

        /// <summary>
        /// Collects library items with both a document number and a cover document number, then
        /// requests one cover URL per item and loads the cover images. With no such items it opens
        /// the library directly.
        /// </summary>
        void DownloadCoverImages()
        {
            HipApplication app = (HipApplication)Application.Context.ApplicationContext;


            // Get the libraryItem records from the database
            IList<LibraryItem> libraryItems = SolnozaRepository.GetLibraryItems();


            //  Filter the records that will have downloads
            libraryItems = libraryItems.Where(x => x.DocumentNumber != 0 && x.CoverDocumentNumber != 0).ToList();
            // Sorting by title fixes the order in which cover URLs are requested. For items titled
            // "B" with cover 9, "A" with cover 4, and "C" with cover 0, "C" is filtered out and
            // the requests go for cover 4, then 9.
            libraryItems = libraryItems.OrderBy(x => x.Title).ToList();

            

            //  Perform the Documents download
            if (libraryItems.Count > 0)
            {
                // The shared static URL list is emptied before the requests, so only this run's
                // URLs are passed to LoadLibraryCoverImages.
                DocumentEncryption.urlList.Clear();
                foreach (LibraryItem library in libraryItems)
                {
                    SyncDocumentEncryption.DocumentURLRequest(app.MemberNumber, "D", library.CoverDocumentNumber.ToString(), new ShowProgress(ShowProgress), app.UserName, app.Password); 
                }

                // Cover images are saved under the app's external Downloads folder in the
                // "HIPMemberDocuments" subfolder, the same folder DownloadProfilePics uses.
                string fileLocation = Path.Combine(ApplicationContext.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HIPMemberDocuments");

                // DownloadCoverImagesProgress receives the outcome of this call and opens
                // DocumentLibraryActivity.
                SyncDocumentLibrary.LoadLibraryCoverImages(libraryItems, fileLocation, new ShowProgress(DownloadCoverImagesProgress), DocumentEncryption.urlList);


            }
            else
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true;
                    progressDialog.Dismiss();
                });

                Intent profileIntent = new Intent(this, typeof(DocumentLibraryActivity));
                profileIntent.PutExtras(GetNewFragmentBundle("DocumentLibrary", "Document Library"));
                StartActivity(profileIntent);
            }
        }


        #region Show Progress

        /// <summary>
        /// Callback for each cover URL request. START shows a "Loading Cover Images..." message in
        /// the existing dialog or in a new one. When the dialog is set, a SUCCESS with a string
        /// result appends that URL, while DENIED or FAILURE appends an empty string and shows the
        /// message, so a failed request still adds one entry to the list.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (progressDialog == null)
                            progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Document Library");
                        progressDialog.SetMessage("Loading Cover Images...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);

                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    if (status.Equals("SUCCESS"))
                    {
                        // A SUCCESS whose returned object is not a string adds nothing to the
                        // list.
                        if (returnedObject as string is string urlString)
                        {
                            DocumentEncryption.urlList.Add(urlString);
                        }
                    }
                    else
                    {
                        DocumentEncryption.urlList.Add("");
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Final stage of the document library flow. On SUCCESS, DENIED or FAILURE it re-enables
        /// the grid, dismisses the dialog, shows the message on failure, and in every one of these
        /// cases opens DocumentLibraryActivity.
        /// </summary>
        public void DownloadCoverImagesProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (progressDialog == null)
                        {
                            progressDialog = new ProgressDialog(this);
                        }
                        progressDialog.SetTitle("Document Library");
                        progressDialog.SetMessage("Loading Cover Images...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);

                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });

                if (progressDialog != null)
                {
                    RunOnUiThread(() => { progressDialog.Dismiss(); });
                }

                if (status == "DENIED" || status == "FAILURE")
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    });
                }

                Intent profileIntent = new Intent(this, typeof(DocumentLibraryActivity));
                profileIntent.PutExtras(GetNewFragmentBundle("DocumentLibrary", "Document Library"));
                StartActivity(profileIntent);

            }
        }
        #endregion



        /// <summary>
        /// Downloads profile pictures only for dependants whose picture document number is not 0;
        /// the completion is handled in DownloadProfilePicturesProgress. The local hipApplication
        /// hides the field of the same name.
        /// </summary>
        void DownloadProfilePics()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
            IList<Dependant> dependants = SolnozaRepository.GetDependants(memberNumber);
            dependants = dependants.Where(x => x.ProfilePictureDocumentNumber != 0).ToList();

            if (dependants.Count > 0)
            {
                string fileLocation = Path.Combine(ApplicationContext.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HIPMemberDocuments");

                SyncMember.LoadProfilePictures(dependants, fileLocation, new ShowProgress(DownloadProfilePicturesProgress), memberNumber, hipApplication.UserName, hipApplication.Password);
            }
            else
            {
                // With no pictures to fetch, the profile opens at once. For HealthSaver nothing
                // happens here, because GetHealthSaverInfo handles navigation.
                if (selectedOption.Equals("profile"))
                {
                    metroTileGridView.Enabled = true;

                    Intent profileIntent = new Intent(this, typeof(FragmentContainerActivity));
                    profileIntent.PutExtras(GetNewFragmentBundle("Profile", "Profile"));
                    StartActivity(profileIntent);
                }
            }
        }

        /// <summary>
        /// Stores the given dialog in the field and replaces the static healthSaverObj with a fresh
        /// instance that is passed into the detail request.
        /// </summary>
        void GetHealthSaverInfo(ProgressDialog progressDialog)
        {
            this.progressDialog = progressDialog;

            healthSaverObj = new HealthSaverDetail();

            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

            SyncHealthSaver.HealthSaverDetailRequest(hipApplication.MemberNumber, new ShowProgress(HealthSaverDetailProgress), healthSaverObj , hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// Unlike the other callbacks, this dialog can be cancelled. Every status other than START,
        /// not just SUCCESS, DENIED or FAILURE, re-enables the grid, dismisses the dialog and opens
        /// the HealthSaver screen.
        /// </summary>
        public void HealthSaverDetailProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (progressDialog == null)
                        {
                            progressDialog = new ProgressDialog(this);
                        }

                        progressDialog.SetTitle("HealthSaver Information");
                        progressDialog.SetMessage("Loading...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(true);
                        progressDialog.Show();

                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                        }
                    });
                }
            }
            else
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });

                if (progressDialog != null)
                {
                    RunOnUiThread(() => { progressDialog.Dismiss(); });

                    
                }


                Intent healthInfoIntent = new Intent(this, typeof(FragmentContainerActivity));
                healthInfoIntent.PutExtras(GetNewFragmentBundle("HealthSaver", "HealthSaver"));
                StartActivity(healthInfoIntent);
            }
        }



        /// <summary>
        /// START always replaces the field with a new "Profiles" dialog. On SUCCESS, DENIED or
        /// FAILURE the grid is re-enabled, but the dialog is dismissed and the profile opened only
        /// when selectedOption is "profile"; during the HealthSaver flow that is left to
        /// HealthSaverDetailProgress.
        /// </summary>
        public void DownloadProfilePicturesProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Profiles");
                        progressDialog.SetMessage("Loading...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.hipBlueAccentColor));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() => { metroTileGridView.Enabled = true; });

                if (selectedOption.Equals("profile"))
                {
                    if (progressDialog != null)
                    {
                        RunOnUiThread(() => { progressDialog.Dismiss(); });
                    }

                    Intent profileIntent = new Intent(this, typeof(FragmentContainerActivity));
                    profileIntent.PutExtras(GetNewFragmentBundle("Profile", "Profile"));
                    StartActivity(profileIntent);


                }
            }
        }
    }
}
