/*
 * Shows the library items stored in SolnozaRepository in a grid and downloads and opens a chosen
 * document in two network stages. DownloadDocument stores the chosen item and requests a document
 * URL, with ShowProgress as the callback. On SUCCESS, ShowProgress passes the returned object, as
 * a string, to SyncDocumentLibrary.LoadLibraryDocument, with DownloadDocumentProgress as the
 * callback. When that stage ends, DownloadDocumentProgress re-reads the item and OpenDocument
 * hands the file to a viewer app. Both callbacks share selectedDocument and one progressDialog
 * field, so DownloadDocument must run before either callback fires.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Database.SQLite.Mobile.DataAccess;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Security;
using Web.Service.Mobile.WebSync;
using static Web.Service.Mobile.WebSync.HipService;

namespace BelvoTec
{
    [Activity(Label = "DOCUMENT LIBRARY", Icon = "@drawable/action_bar_logo")]
    public class DocumentLibraryActivity : HipActivity
    {
        private View view;
        private GridView documentLibraryGridView;
        private LibraryItemAdapter libraryItemAdapter;
        /// <summary>
        /// The list from the repository, read once in OnCreate; OnResume wraps this same list again
        /// rather than querying anew.
        /// </summary>
        private IList<LibraryItem> libraryItems;        
        /// <summary>
        /// These four values come from the Entity, EntityType, ReqEntity and ReqEntityType intent
        /// extras in OnCreate.
        /// </summary>
        private string entity;
        private string entityType;
        private string reqEntity;
        private string reqEntityType;
        /// <summary>
        /// The application object that holds the session: MemberNumber, UserName, Password and the
        /// AppTimedOut flag.
        /// </summary>
        HipApplication hipApplication;
        /// <summary>
        /// Shared by both download stages; each START status replaces it with a new dialog, and
        /// each terminal status dismisses the current one.
        /// </summary>
        ProgressDialog progressDialog;
        /// <summary>
        /// Set by DownloadDocument, read by both callbacks, and replaced by a fresh repository copy
        /// once the file download ends.
        /// </summary>
        private LibraryItem selectedDocument;
        private string documentNumber;

        public DocumentLibraryActivity() { }
        /// <summary>
        /// Android creates activities through the parameterless constructor, and OnCreate
        /// overwrites these fields from the intent. Values set here or through the setters are
        /// therefore lost once OnCreate runs.
        /// </summary>
        public DocumentLibraryActivity(string entity, string entityType, string reqEntity, string reqEntityType)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;            
        }
                
        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                // GetStringExtra yields null for a missing extra, so a caller that omits one
                // leaves that field null.
                this.entity = this.Intent.GetStringExtra("Entity");
                this.entityType = this.Intent.GetStringExtra("EntityType");

                this.reqEntity = this.Intent.GetStringExtra("ReqEntity");
                this.reqEntityType = this.Intent.GetStringExtra("ReqEntityType");

                hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);
                this.SetContentView(Resource.Layout.documentlibrary);
                this.documentLibraryGridView = (GridView)this.FindViewById<GridView>(Resource.Id.documentlibrary);

                this.libraryItems = SolnozaRepository.GetLibraryItems();

                this.libraryItemAdapter = new LibraryItemAdapter((Activity)this, this.libraryItems);

                this.documentLibraryGridView.Adapter = (IListAdapter)this.libraryItemAdapter;
                this.libraryItemAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                // On any setup failure the user is told, the error is optionally tracked, and the
                // screen closes. ReorderToFront brings an existing MetroTileActivity forward
                // instead of stacking a new one.
                Toast.MakeText((Context)this, "Error - Loading Data " + Errors.ErrorFeeedLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, (string)Errors.ErrorFeeedLoadView);
                }
                Intent intent = new Intent((Context)this, typeof(MetroTileActivity));
                intent.SetFlags(ActivityFlags.ReorderToFront);
                this.StartActivity(intent);
                this.Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            try
            {
                if (hipApplication == null)
                {
                    hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);
                }

                if (hipApplication.AppTimedOut)
                {
                    // The method goes on after this call, so the adapter below is still rebuilt
                    // while the login screen starts in a cleared task.
                    this.StartActivity(new Intent((Context)this, typeof(LoginActivity)).SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop));
                }

                // A new adapter over the same libraryItems list, set again each time the screen
                // resumes.
                this.libraryItemAdapter = new LibraryItemAdapter((Activity)this, this.libraryItems);

                this.documentLibraryGridView.Adapter = (IListAdapter)this.libraryItemAdapter;
                this.libraryItemAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Toast.MakeText((Context)this, "Error - Loading Document Library " + Errors.ErrorOnFeedOnResume, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, (string)Errors.ErrorOnFeedOnResume);
                }
                this.Finish();
            }
        }

        public void DownloadDocument(LibraryItem SelectedDocument)
        {
            selectedDocument = SelectedDocument;

            // For example, a DocumentNumber of 42 is sent as "42", with the member number and
            // credentials, under request type "D".
            documentNumber = selectedDocument.DocumentNumber.ToString();

            SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", documentNumber, ShowProgress, hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// Handles the URL-request stage. START opens a modal spinner. SUCCESS, DENIED and FAILURE
        /// close it. Any other status is ignored. Every UI change is posted through RunOnUiThread
        /// so the callback can run on any thread.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // GetIdentifier returns 0 when the platform has no titleDivider id, and
                        // then no view is found. The null check skips the tint in that case.
                        int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.secondaryDark));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                // Only SUCCESS goes on to the file download. DENIED and FAILURE just show the
                // message they were given.
                if (status.Equals("SUCCESS"))
                {
                    this.RunOnUiThread(() =>
                    {
                        LibraryItem item = selectedDocument;

                        this.documentNumber = selectedDocument.DocumentNumber.ToString();

                        // Files go under the app's external Downloads directory, for example
                        // <external files>/Download/HIPMemberDocuments.
                        string storedDocumentsFolder = System.IO.Path.Combine(Android.App.Application.Context
                            .GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HIPMemberDocuments");

                        // returnedObject must be a string here, since the cast throws otherwise.
                        // The second stage reports to DownloadDocumentProgress.
                        SyncDocumentLibrary.LoadLibraryDocument(item, storedDocumentsFolder, DownloadDocumentProgress, (string)returnedObject);
                    });
                }
                else
                {
                    this.RunOnUiThread(() =>
                    {
                        Toast.MakeText((Context)this, message, ToastLength.Long).Show();
                    });
                }
            }
        }        

        public void OpenDocument(LibraryItem SelectedDocument)
        {
            try
            {
                File file = new File(SelectedDocument.DocumentFilePath);
                // The authority string must match the one declared for the app's FileProvider, or
                // GetUriForFile throws and the catch shows the failure toast.
                Android.Net.Uri fileUri = FileProvider.GetUriForFile(this, this.GetString(Resource.String.fileprovider_authority), file);

                Intent intent = new Intent();
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndType(fileUri, SelectedDocument.DocumentFileMimeType);
                // The grant flags let the chosen viewer read and write the content URI without
                // access to the app's private storage.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);

                // Starting an intent that no app handles would throw. This query turns that case
                // into a toast instead.
                IList<ResolveInfo> activities = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                if (activities != null && activities.Count > 0)
                {
                    this.RunOnUiThread(() =>
                    {
                        StartActivity(intent);
                    });
                }
                else
                {
                    this.RunOnUiThread(() =>
                    {
                        Toast.MakeText((Context)this, "No app to view document available.", ToastLength.Long).Show();
                    });
                }
            }
            catch (Exception)
            {
                this.RunOnUiThread(() =>
                {
                    Toast.MakeText((Context)this, "Failed to open document.", ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Handles the file-download stage with the same status values as ShowProgress, and gives
        /// its spinner its own title and message.
        /// </summary>
        public void DownloadDocumentProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Document Library");
                        progressDialog.SetMessage("Downloading Document...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.secondaryDark));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                // Only DENIED and FAILURE show a toast. SUCCESS stays silent.
                if(status == "DENIED" || status == "FAILURE")
                {
                    this.RunOnUiThread(() =>
                    {
                        Toast.MakeText((Context)this, message, ToastLength.Long).Show();
                    });
                }

                // Runs after every terminal status, including DENIED and FAILURE. The item is
                // re-read so DocumentFilePath and DocumentFileMimeType reflect what the download
                // stored, and then opening is attempted.
                selectedDocument = SolnozaRepository.GetLibraryItemByDocumentNumber(selectedDocument.DocumentNumber);
                OpenDocument(selectedDocument);
            }
        }
    }
}
