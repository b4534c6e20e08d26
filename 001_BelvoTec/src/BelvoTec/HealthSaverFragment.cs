/*
 * Shows a member's HealthSaver policy details, or a no-data screen with an apply button when there
 * is no policy number. The apply flow is a chain of status callbacks. The button requests the
 * document library. LoadingDocumentsProgress picks the HealthSaver item and calls
 * DownloadHealthSaverDocument, which requests a document URL. ShowProgress passes that URL to the
 * file download, and DownloadDocumentProgress reloads the item and opens it. Every stage shares
 * the healthSaverDoc and progressDialog fields, so each callback depends on the one before it
 * having set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using Android.Net;
using Android.Content.PM;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{

    public class HealthSaverFragment : Android.App.Fragment
    {
        string entity;
        string entityType;
        /// <summary>
        /// Resolved lazily from the application context by the click handler and the download
        /// stages, which read the user name, password and member number from it.
        /// </summary>
        HipApplication hipApplication;

        /// <summary>
        /// Returned by OnCreateView on both the normal and the catch path, so on failure it is
        /// whatever was last inflated, or null if nothing was.
        /// </summary>
        View view;

        TextView dependantForenameTextView;
        TextView dependantSurnameTextView;
        TextView contributionTextView;
        TextView availableBalanceTextView;
        TextView policyNumberTextView;
        TextView startDateTextView;
        TextView informationTextView;

        Button healthSaverApplyNowButton;

        /// <summary>
        /// Library item matched by title keyword. LoadingDocumentsProgress sets it, ShowProgress
        /// re-reads it, and DownloadDocumentProgress replaces it with the repository copy, so it
        /// must be non-null from the library SUCCESS onward.
        /// </summary>
        LibraryItem healthSaverDoc;
        /// <summary>
        /// One dialog reused by all three download stages. Each START creates it only if it is
        /// still null, then retitles and shows it; each terminal status dismisses it.
        /// </summary>
        ProgressDialog progressDialog;


        /// <summary>
        /// Only the parameterised constructor fills this. After the parameterless one it stays
        /// null, which OnCreateView treats the same as an empty policy number.
        /// </summary>
        HealthSaverDetail healthSaverObj = null;

        Member member;

        public HealthSaverFragment(HealthSaverDetail healthSaverObj)
        {
            this.healthSaverObj = healthSaverObj;
        }


        public HealthSaverFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

        }
        private ImageView dependantImageView;
        /// <summary>
        /// The layout is chosen by healthSaverObj. A null object or empty policy number gives the
        /// no-data layout with the apply button; anything else gives the detail layout. The member
        /// is looked up from the MemberNumber fragment argument, so the fragment must be created
        /// with that argument set.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                member = SolnozaRepository.GetMember(Arguments.GetString("MemberNumber"));
                Dependant dependant = null;
                if (member != null)
                {
                    // Dependant number 0 of the member is the one whose picture and name fill the
                    // detail layout.
                    dependant = SolnozaRepository.GetDependant(member.MemberNumber, 0);
                }
                if (string.IsNullOrEmpty(healthSaverObj?.PolicyNumber))
                {
                    view = inflater.Inflate(Resource.Layout.healthsaver_info_nodata, container, false);

                    informationTextView = view.FindViewById<TextView>(Resource.Id.healthSaverInfoTextView);
                    healthSaverApplyNowButton = view.FindViewById<Button>(Resource.Id.healthSaverApplyNowButton);
                    // Only the forename's first letter is kept. For example, forename "Xa" and
                    // surname "Yb" give "X Yb". With both empty the string is a lone space, which
                    // trims to empty, so the message ends with the word member instead.
                    string memberInitial = String.IsNullOrEmpty(member?.Forename) ? "" : member.Forename.Substring(0, 1);
                    string memberSurname = String.IsNullOrEmpty(member?.Surname) ? "" : member.Surname;
                    string memberFullname = $"{memberInitial} {memberSurname}";

                    informationTextView.SetText("No HealthSaver information found for " + (string.IsNullOrEmpty($"{memberFullname}".Trim()) ? "member" : $"{memberFullname}".Trim()), TextView.BufferType.Normal);

                    // Removing before adding keeps at most one subscription of this handler on the
                    // button.
                    healthSaverApplyNowButton.Click -= healthSaverApplyNowButtonClick;
                    healthSaverApplyNowButton.Click += healthSaverApplyNowButtonClick;
                }
                else
                {
                    view = inflater.Inflate(Resource.Layout.healthsaver_info, container, false);
                    dependantImageView = view.FindViewById<ImageView>(Resource.Id.dependantImageView);
                    // A stored profile picture path takes priority. Only when GetCoverImageURI
                    // returns null is a stock image picked from the dependant's gender.
                    Android.Net.Uri dependantCoverImageUri = GetCoverImageURI(dependant);
                    if (dependantCoverImageUri != null)
                    {
                        dependantImageView.SetImageURI(dependantCoverImageUri);
                    }
                    else
                    {
                        // Gender "C" selects the child image and "M" the male image. Any other
                        // value, including null, falls through to the female image.
                        if (dependant?.Gender == "C")
                        {
                            dependantImageView.SetImageResource(Resource.Drawable.child);
                        }
                        else if (dependant?.Gender == "M")
                        {
                            dependantImageView.SetImageResource(Resource.Drawable.male);

                        }
                        else
                        {
                            dependantImageView.SetImageResource(Resource.Drawable.female);
                        }
                    }

                    dependantForenameTextView = view.FindViewById<TextView>(Resource.Id.dependantForenametextView);
                    dependantSurnameTextView = view.FindViewById<TextView>(Resource.Id.dependantSurnametextView);
                    policyNumberTextView = view.FindViewById<TextView>(Resource.Id.policynumberTextView);
                    startDateTextView = view.FindViewById<TextView>(Resource.Id.startDateTextView);
                    availableBalanceTextView = view.FindViewById<TextView>(Resource.Id.availableBalanceTextView);
                    contributionTextView = view.FindViewById<TextView>(Resource.Id.contributionTextView);

                    // Forename and middle name share one field, so an empty middle name leaves a
                    // trailing space.
                    dependantForenameTextView.SetText($"{dependant.Forename} {dependant.MiddleName}", TextView.BufferType.Normal);
                    dependantSurnameTextView.SetText(dependant.Surname, TextView.BufferType.Normal);
                    policyNumberTextView.SetText(healthSaverObj.PolicyNumber, TextView.BufferType.Normal);
                    // Every hyphen in the start date string becomes a slash. The string is
                    // otherwise shown as stored, with no date parsing.
                    startDateTextView.SetText(healthSaverObj.StartDateTime.Replace('-', '/'), TextView.BufferType.Normal);
                    availableBalanceTextView.SetText(AppUtilities.formatPremiumAndReturnString(healthSaverObj.AvailableBalance), TextView.BufferType.Normal);
                    contributionTextView.SetText(AppUtilities.formatPremiumAndReturnString(healthSaverObj.Contribution), TextView.BufferType.Normal);
                }
                return view;
            }catch(Exception ex)
            {
                // Any failure while loading shows a toast, reports to the error tracker only when
                // tracking is switched on, and finishes the host activity.
                Toast.MakeText(this.Activity, "Error - Loading Data", ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorHealthSaverLoadView);
                }
                Activity.Finish();
                return view;
            }
         

        }

        /// <summary>
        /// Starts the apply flow by requesting the member's document library with the stored
        /// credentials. Progress and results come back through LoadingDocumentsProgress, and any
        /// exception thrown here is turned into a toast.
        /// </summary>
        private void healthSaverApplyNowButtonClick(object sender, EventArgs e)
        {
            try
            {
                if(hipApplication == null)
                {
                    hipApplication = (HipApplication)Application.Context.ApplicationContext;
                }
                SyncDocumentLibrary.DocumentLibraryRequest(member.MemberNumber, LoadingDocumentsProgress, hipApplication.UserName, hipApplication.Password);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this.Activity, "Error - Retrieving document", ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorHealthSaverLoadingDocuments);
                }
            }
        }

        /// <summary>
        /// Handles statuses from the library request. START shows the loading dialog, but only
        /// while the fragment is attached to an activity. DENIED and FAILURE dismiss it and toast
        /// the service message. SUCCESS searches the local repository for the HealthSaver item and
        /// either starts its download or reports that none is available. Any other status string is
        /// ignored.
        /// </summary>
        public void LoadingDocumentsProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this.Activity != null)
                {
                    // RunOnUiThread runs the dialog work directly when already on the UI thread
                    // and posts it otherwise.
                    this.Activity.RunOnUiThread(() =>
                    {
                        //show progress dialog
                        if (progressDialog == null)
                        {
                            progressDialog = new ProgressDialog(this.Activity);
                        }

                        progressDialog.SetTitle("Loading");
                        progressDialog.SetMessage("Retrieving documents...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        //RecolorDialogTitleDivider
                        int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.seagreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (status == "DENIED" || status == "FAILURE")
                {
                    if (progressDialog != null)
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });
                    }

                    //show toast
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
                    });
                }
                else if (status == "SUCCESS")
                {
                    IList<LibraryItem> items = SolnozaRepository.GetLibraryItems();
                    // Takes the first item with a non-empty title containing the configured
                    // keyword, ignoring case; later matches are never considered.
                    healthSaverDoc = items.FirstOrDefault(x => !string.IsNullOrEmpty(x.Title) && x.Title.Contains(WebProperties.HealthSaverSearchKeyword, StringComparison.InvariantCultureIgnoreCase));

                    if (healthSaverDoc != null)
                    {
                        // The dialog is left showing here; the START of the next stage reuses it
                        // and changes its title and message.
                        DownloadHealthSaverDocument(healthSaverDoc);
                    }
                    else
                    {
                        if (progressDialog != null)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                progressDialog.Dismiss();
                            });
                        }

                        //show toast
                        this.Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(this.Activity, "HealthSaver application is not available currently.", ToastLength.Short).Show();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Requests a download URL for the document, with "D" as the second argument. The document
        /// number is read from the healthSaverDoc field, which LoadingDocumentsProgress sets to the
        /// same item just before calling. Results go to ShowProgress.
        /// </summary>
        public void DownloadHealthSaverDocument(LibraryItem healthSaverDocument)
        {
            try
            {
                if (hipApplication == null)
                {
                    hipApplication = (HipApplication)Application.Context.ApplicationContext;
                }
                SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", healthSaverDoc.DocumentNumber.ToString(), ShowProgress, hipApplication.UserName, hipApplication.Password);             
            }
            catch (Exception ex)
            {
                Toast.MakeText(this.Activity, "Error - Downloading document", ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorHealthSaverDownloadDocument);
                }
            }
        }
        /// <summary>
        /// Handles statuses from the URL request. Every terminal status dismisses the dialog.
        /// SUCCESS starts the file download, and DENIED or FAILURE toast the service message.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        //show progress dialog
                        if (progressDialog == null) progressDialog = new ProgressDialog(this.Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        //RecolorDialogTitleDivider
                        int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.seagreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status.Equals("SUCCESS"))
                {
                    //open document
                    this.Activity.RunOnUiThread(() =>
                    {
                        // The HealthSaver item is looked up again from the repository with the
                        // same keyword rule before the download starts.
                        var items = SolnozaRepository.GetLibraryItems();
                        healthSaverDoc = items.FirstOrDefault(x => !string.IsNullOrEmpty(x.Title) && x.Title.Contains(WebProperties.HealthSaverSearchKeyword, StringComparison.InvariantCultureIgnoreCase));

                        if (hipApplication == null)
                        {
                            hipApplication = (HipApplication)Application.Context.ApplicationContext;
                        }

                        // Files go to a HIPMemberDocuments folder under the app-specific external
                        // Downloads directory.
                        string documentDownload = System.IO.Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HIPMemberDocuments");
                        // returnedObject is cast to string, so a SUCCESS that carries any other
                        // non-null type throws InvalidCastException inside the UI-thread action.
                        SyncDocumentLibrary.LoadLibraryDocument(healthSaverDoc, documentDownload, DownloadDocumentProgress, (string)returnedObject);
                    });
                }
                else
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
                    });
                }
            }
        }
        /// <summary>
        /// Handles statuses from the file download. Terminal statuses dismiss the dialog, DENIED
        /// and FAILURE toast the message, and SUCCESS opens the downloaded document.
        /// </summary>
        public void DownloadDocumentProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        //show progress dialog
                        if (progressDialog == null)
                        {
                            progressDialog = new ProgressDialog(this.Activity);
                        }

                        progressDialog.SetTitle("Downloading");
                        progressDialog.SetMessage("Downloading Document...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        //RecolorDialogTitleDivider
                        int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.seagreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status == "DENIED" || status == "FAILURE")
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
                    });
                }
                else
                {
                    // The item is reloaded by document number so the copy passed on carries the
                    // repository's DocumentFilePath and DocumentFileMimeType, which
                    // OpenHealthSaverDocument reads.
                    healthSaverDoc = SolnozaRepository.GetLibraryItemByDocumentNumber(healthSaverDoc.DocumentNumber);
                    OpenHealthSaverDocument(healthSaverDoc);
                
                }
            }
        }
        /// <summary>
        /// Wraps the downloaded file in a FileProvider content URI, using the app's authority
        /// string resource, and grants the viewer read and write access to it. Any exception shows
        /// a generic toast; for example, FileProvider throws when the path lies outside its
        /// configured roots.
        /// </summary>
        public void OpenHealthSaverDocument(LibraryItem healthSaverDocument)
        {
            try
            {
                File file = new File(healthSaverDocument.DocumentFilePath);
                Android.Net.Uri openUri = FileProvider.GetUriForFile(this.Activity, GetString(Resource.String.authority), file);
                Intent viewDocIntent = new Intent(Intent.ActionView);
                viewDocIntent.SetDataAndType(openUri, healthSaverDocument.DocumentFileMimeType);
                viewDocIntent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.ClearTop);
                // MatchDefaultOnly limits the check to activities that would accept this implicit
                // intent, so an empty result means StartActivity would have no viewer to launch.
                IList<ResolveInfo> resInfo = Activity.PackageManager.QueryIntentActivities(viewDocIntent, PackageInfoFlags.MatchDefaultOnly);

                if (resInfo != null && resInfo.Count > 0)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        StartActivity(viewDocIntent);
                    });
                }
                else
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, "No app to view document available.", ToastLength.Long).Show();
                    });
                }
            }
            catch (Exception)
            {
                this.Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(this.Activity, "Failed to open document.", ToastLength.Long).Show();
                });
            }
        }
        /// <summary>
        /// Returns a file URI for a non-empty profile picture path, otherwise null. Whether the
        /// file exists is not checked here.
        /// </summary>
        private Android.Net.Uri GetCoverImageURI(Dependant dependant)
        {
            string imgURIString = dependant.ProfilePictureFilePath;
            if (!string.IsNullOrEmpty(imgURIString))
            {
                return Android.Net.Uri.FromFile(new Java.IO.File(imgURIString));
            }
            return null;

        }

        string getFormatedDateFromLong(long startDateTime)
        {

            if (startDateTime > 0)
            {
                string startDateTimeString = startDateTime.ToString();
                string year = startDateTimeString.Substring(0, 4);
                string month = startDateTimeString.Substring(4, 2);
                string day = startDateTimeString.Substring(6, 2);
                return $"{year}/{month}/{day}";
            }
            return "";
        }
   
    }
}
