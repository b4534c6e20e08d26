/*
 * Shows a dependant's wellness assessment history and lets the user open a document linked to an
 * entry. OnCreateView reads the entity and dependant from Arguments, fills the list from
 * SolnozaRepository and builds a dependant spinner; picking a spinner entry reloads the list for
 * that dependant. Tapping a row either enables the download button, when the assessment has a
 * document number, or opens a details dialog. The button asks SyncDocumentEncryption for a
 * document URL and passes it to SyncDocument.LoadDocument, whose status callbacks drive a progress
 * dialog and end in OpenDocument launching a viewer app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Android.Net;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using System.Collections;

namespace BelvoTec {
    public class AssessmentHistoryFragment : Fragment {
        protected ListView assessmentListView;

        /// <summary>
        /// Replaced rather than updated whenever the dependant changes; ItemClick reads the tapped
        /// assessment back from it by position.
        /// </summary>
        AssessmentHistoryListAdapter assessmentListAdaptor;
        ArrayAdapter<DependantName> adapter;
        Spinner dependantsSpinner;
        string memberNumber = "";
        /// <summary>
        /// Dependant whose assessments are listed: starts as the DependantNo argument and is
        /// overwritten by the spinner handler.
        /// </summary>
        int selectedDep;
        /// <summary>
        /// While this holds -999, OnCreateView fills the spinner with every dependant; any other
        /// value limits the spinner to that one dependant of memberNumber.
        /// </summary>
        int DependantNo = -999;

        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        Button DownloadButton;
        /// <summary>
        /// Row last tapped; ViewDocument takes its document number, so it must be set before the
        /// download button is enabled, and it is cleared when the dependant changes.
        /// </summary>
        WellnessAssessment SelectedWellnessAssessment;
        HipApplication hipApplication;
        /// <summary>
        /// Created when a download reports START and reused by the later statuses of that download,
        /// which expect it to exist already.
        /// </summary>
        ProgressDialog progressDialog;
        View view;

        IList<WellnessAssessment> WellnessAssessments;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            try {
                view = inflater.Inflate(Resource.Layout.assessment_history_fragment, null);

                // Without arguments the string fields stay null and selectedDep stays 0, so the
                // list is loaded for dependant number 0.
                if (Arguments != null) {
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                    selectedDep = Arguments.GetInt("DependantNo");
                    memberNumber = entity;
                }

                assessmentListView = view.FindViewById<ListView>(Resource.Id.assessmentListView);

                WellnessAssessments = SolnozaRepository.GetWellnessAssessments(selectedDep);
                assessmentListAdaptor = new AssessmentHistoryListAdapter(this.Activity, WellnessAssessments);
                assessmentListView.Adapter = assessmentListAdaptor;
                assessmentListView.ItemClick += AssessmentListView_ItemClick;

                DownloadButton = view.FindViewById<Button>(Resource.Id.downloadBtn);

                // Stays disabled until a row that has a document is tapped.
                DownloadButton.Enabled = false;

                DownloadButton.Click += (object a, EventArgs b) => {

                    // Disabling before the request keeps repeated taps from starting more
                    // downloads; the failure and completion callbacks turn it back on.
                    DownloadButton.Enabled = false;
                    ViewDocument();
                };

                IList<Dependant> dependants;

                if (DependantNo==-999)
                    dependants = SolnozaRepository.GetDependants();
                else
                {
                    dependants = new List<Dependant>();
                    dependants.Add(SolnozaRepository.GetDependant(memberNumber, long.Parse(DependantNo.ToString())));
                }

                dependantsSpinner = view.FindViewById<Spinner>(Resource.Id.dependantSpinner);
                IList<DependantName> dependantsNames = new List<DependantName>();
                // Remains 0 when no dependant matches selectedDep, so the spinner then shows the
                // first entry.
                int spinnerPosition = 0;
                //SELECTED GROUP STUFF
                for (var i = 0; i < dependants.Count; i++) {
                    // Each entry pairs the dependant number with "Forename Surname", and the
                    // spinner handler reads the number back from it.
                    dependantsNames.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                    if (dependants[i].DependantNo == selectedDep)
                        spinnerPosition = i;
                }

                adapter = new ArrayAdapter<DependantName>(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, dependantsNames);
                dependantsSpinner.Adapter = adapter;
                dependantsSpinner.SetSelection(spinnerPosition);
                // Every later selection reloads the list from the repository for the chosen
                // dependant.
                dependantsSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ItemSelectedHandler);

                return view;
            } catch (Exception e) {
                // Any failure while building the view shows an error code, reports it when
                // tracking is on and closes the host activity; the returned view can be null if
                // inflation itself failed.
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorAssessmentHistoryFragmentLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                    AppCenterManager.TrackError(e, Errors.ErrorAssessmentHistoryFragmentLoadView);

                Activity.Finish();
                return view;
            }
        }

        private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args) {
            DependantName item = adapter.GetItem(args.Position);
            selectedDep = item.DependantNo;

            WellnessAssessments = SolnozaRepository.GetWellnessAssessments(selectedDep);
            assessmentListAdaptor = new AssessmentHistoryListAdapter(this.Activity, WellnessAssessments);
            assessmentListView.Adapter = assessmentListAdaptor;
            // The old selection belonged to the previous dependant's list, so it is dropped and
            // downloading stays blocked until a new row is tapped.
            SelectedWellnessAssessment = null;
            DownloadButton.Enabled = false;
        }

        private void AssessmentListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                e.View.Selected = true;
                SelectedWellnessAssessment = assessmentListAdaptor[e.Position];

                // A positive document number means there is a document to download; zero or a
                // negative number shows the assessment details in a dialog instead.
                if (SelectedWellnessAssessment.DocumentNumber > 0)
                {
                    DownloadButton.Enabled = true;
                }
                else
                {
                    DownloadButton.Enabled = false;
                    var details = new AssessmentDetailsDialog(SelectedWellnessAssessment, this);
                    details.Show(FragmentManager, "assessmentDetails");
                }
            }
            catch (Exception k)
            {
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorAssessmentListView_ItemClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                    AppCenterManager.TrackError(k, Errors.ErrorAssessmentListView_ItemClick);
            }
        }

        void ViewDocument()
        {
            long docNumber = SelectedWellnessAssessment.DocumentNumber;
            DocumentProgress progress = new DocumentProgress(this.Activity);

            // Downloads go under the app's external Downloads folder, in a subfolder named
            // WebProperties.InsurerName followed by MemberAppDocuments.
            string root = Path.Combine(Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, WebProperties.InsurerName + "MemberAppDocuments");

#pragma warning disable CS0612
            HipApplication application = (HipApplication)Application.Context.ApplicationContext;
            // The callback reports a status, a message and the URL; the request is made with the
            // entity, the type "D" and the document number as text.
            SyncDocumentEncryption.DocumentURLRequest(entity, "D", docNumber.ToString(), (status, message, url) =>
            {
                var activity = Activity;
                // The callback can arrive after the fragment has left its activity; with no
                // activity there is nothing to update, so it returns.
                if (activity == null)
                    return;
                // Only SUCCESS with a URL starts the file download, on the UI thread, with
                // DocumentLoadProgress as its status callback; START is ignored, and every other
                // status re-enables the button and shows the message.
                if (status == "SUCCESS" && url != null)
                    activity.RunOnUiThread(() => SyncDocument.LoadDocument(docNumber, root, "application/pdf", GetFileExtension("application/pdf"), DocumentLoadProgress, (string)url));
                else if (status != "START")
                    activity.RunOnUiThread(() => { DownloadButton.Enabled = true; Toast.MakeText(activity, message, ToastLength.Long).Show(); });
            }, application.UserName, application.Password);
#pragma warning restore CS0612
        }

        public static string GetFileExtension(string mimeType)
        {
            // Returns the extension the platform maps to the MIME type, or null when there is no
            // mapping.
            return MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType);
        }

        public static string GetMimeType(string url)
        {
            // Null is returned when the URL has no extension or the extension has no known MIME
            // type.
            string type = null;
            string extension = MimeTypeMap.GetFileExtensionFromUrl(url);
            if (extension != null)
            {
                type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return type;
        }

        /// <summary>
        /// Status callback for SyncDocument.LoadDocument; dialog changes are posted to the UI
        /// thread, and once the fragment has no activity, like any unlisted status, nothing is
        /// done.
        /// </summary>
        private void DocumentLoadProgress(string status, string message, object returnedObject)
        {
            if (Activity != null)
            {
                if (status == "START")
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(this.Activity);
                        progressDialog.SetTitle("Download Document");
                        progressDialog.SetMessage("Downloading...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Looks up the platform's title divider by name and tints it with the
                        // accent colour; when the lookup finds nothing the dialog is left as it
                        // is.
                        int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorAccent));
                        }
                    });
                } else if (status == "PROGRESS")
                {
                    Activity.RunOnUiThread(() => {
                        // PROGRESS carries the progress value as text in message; Convert.ToInt32
                        // throws if it is not a whole number.
                        progressDialog.Progress = System.Convert.ToInt32(message);
                    });
                } else if (status == "ALREADY_DOWNLOADED")
                {
                    // The file is already on the device, so it is opened at once from the filename
                    // and mimeType entries of the returned Hashtable and the START dialog is
                    // dismissed.
                    DownloadButton.Enabled = true;
                    Hashtable hashtable = (Hashtable)returnedObject;
                    string filename = hashtable["filename"].ToString();
                    string mimeType = hashtable["mimeType"].ToString();
                    OpenDocument(filename, mimeType);
                    Activity.RunOnUiThread(() => {
                        progressDialog.Dismiss();
                    });
                } else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
                {
                    // All three final statuses free the button for another try.
                    Activity.RunOnUiThread(() => {
                        DownloadButton.Enabled = true;
                    });

                    if (status == "DENIED" || status == "FAILURE")
                    {
                        //sync failed or denied, show warning message
                        Activity.RunOnUiThread(() => {
                            progressDialog.SetMessage(message);
                        });
                        // Keeps the failure text visible in the dialog for two seconds before the
                        // dismissal posted below.
                        System.Threading.Thread.Sleep(2000);
                    } else if (status == "SUCCESS")
                    {
                        //sync success, open the downloaded document
                        Hashtable hashtable = (Hashtable)returnedObject;
                        string filename = hashtable["filename"].ToString();
                        string mimeType = hashtable["mimeType"].ToString();
                        OpenDocument(filename, mimeType);
                    }

                    // Runs for SUCCESS, DENIED and FAILURE alike, closing the dialog created on
                    // START.
                    Activity.RunOnUiThread(() => {
                        progressDialog.Dismiss();
                    });
                }
            }
        }

        /// <summary>
        /// Opens a local file in another app with an ACTION_VIEW intent, picking a file URI or a
        /// FileProvider content URI by platform version and type.
        /// </summary>
        public void OpenDocument(String targetPathStr, String mimeType)
        {
            try
            {
            Java.IO.File targetFile = new Java.IO.File(targetPathStr);
            Log.Debug("DocumentProgress", "filename:" + targetPathStr);
            Log.Debug("DocumentProgress", "mime type:" + mimeType);
            Log.Debug("DocumentProgress", "old mime type:" + GetMimeType("test.pdf"));
            Android.Net.Uri uri = Android.Net.Uri.FromFile(targetFile);
            Intent intent = new Intent(Intent.ActionView);
            // Below API 21 image types are shown from App._file through a plain file URI instead
            // of the path passed in.
            if ((int)Android.OS.Build.VERSION.SdkInt < 21 && mimeType.Contains("image", StringComparison.OrdinalIgnoreCase))
            {

                targetFile = new Java.IO.File(App._file.AbsolutePath);
                uri = Android.Net.Uri.FromFile(targetFile);
                intent.SetDataAndType(uri, mimeType);
            }
            else
            {
                // Otherwise the file is exposed through the app's FileProvider authority as a
                // content URI, and the flags grant the viewer read and write access to it.
                uri = FileProvider.GetUriForFile(Activity, GetString(Resource.String.file_provider_authority), targetFile);
                intent.SetDataAndType(uri, mimeType);
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
            }

            // Asks the package manager which activities can handle the intent, so StartActivity is
            // only called when a viewer exists; otherwise the user gets a toast.
            IList<ResolveInfo> packageManager = Activity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            if (packageManager != null && packageManager.Count > 0)
                Activity.RunOnUiThread(() => {
                    Activity.StartActivity(intent);
                });

            else
            {
                if (packageManager == null)
                {
                    Log.Debug("DocumentProgress", "packageManager is null");
                }
                else if (packageManager.Count == 0)
                {
                    Log.Debug("DocumentProgress", "packageManager.Count == 0");
                }
                Log.Debug("DocumentProgress", "mime type:" + targetPathStr);
                Log.Debug("DocumentProgress", "mime type:" + GetMimeType(targetPathStr));
                Activity.RunOnUiThread(() => {
                    Toast.MakeText(this.Activity, "No app to view document available.", ToastLength.Long).Show();
                });
            }
            }
            catch (Exception ex)
            {
                if (hipApplication == null)
                {
#pragma warning disable CS0612
                    hipApplication = (HipApplication)Application.Context.ApplicationContext;
#pragma warning restore CS0612
                }
                // Any failure in building or launching the intent is reported with an error code
                // and, when tracking is on, sent to the error tracker.
                Toast.MakeText(this.Activity, "Unable to open this file. " + Errors.ErrorAssessmentHistoryFragmentOpenDocument, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                    AppCenterManager.TrackError(ex, Errors.ErrorAssessmentHistoryFragmentOpenDocument);
            }
        }
    }
}
