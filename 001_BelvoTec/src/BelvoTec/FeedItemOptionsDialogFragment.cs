/*
 * Shows a menu of actions for one feed item and carries out the one the user picks. OnCreateDialog
 * builds the item labels from the item's ItemType, DocumentNumber and DismissAction.
 * popupClickEventHandler repeats the same branching to turn the tapped index back into an action,
 * so the two methods must change together. Viewing or sharing a non-HTML document requests a
 * document URL with the stored member credentials; the answer comes back through ShowProgress or
 * DocumentShareProgress, which show a spinner on START and, on SUCCESS with a returned object,
 * pass it to SyncDocument.LoadDocument with a FeedFragment callback. Logging a query opens
 * LogQueryActivity with the constructor's entity values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using Web.Service.Mobile.WebSync;
using static Android.Views.View;
using static Database.SQLite.Mobile.DataAccess.MedaidRepository;
using static Web.Service.Mobile.WebSync.HipService;

namespace BelvoTec
{
    public class FeedItemOptionsDialogFragment : DialogFragment
    {
        FeedItem feedItem;
        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        /// <summary>
        /// Copied from feedItem.ItemId in the constructor and sent to LogQueryActivity as the
        /// "FeedItemId" extra.
        /// </summary>
        long feedItemId;
        FeedFragment feedFragment;
        /// <summary>
        /// Kept so OnStart can recolour the title divider; it stays null when OnCreateDialog
        /// returned no dialog.
        /// </summary>
        AlertDialog dialog;
        /// <summary>
        /// Captured in OnCreateDialog; the progress callbacks use it when Activity is already null
        /// by the time a terminal status arrives.
        /// </summary>
        Android.App.Activity hostActivity;
        /// <summary>
        /// Shared by both progress callbacks: created on START and dismissed on SUCCESS, DENIED or
        /// FAILURE.
        /// </summary>
        private ProgressDialog progressDialog;
        /// <summary>
        /// Supplies MemberNumber, UserName and Password for the document URL request in
        /// ShareDocument.
        /// </summary>
        HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
        /// <summary>
        /// feedItem must be non-null, because ItemId is read at once; the four entity strings are
        /// passed unchanged to LogQueryActivity.
        /// </summary>
        public FeedItemOptionsDialogFragment(string entity, string entityType, string reqEntity, string reqEntityType, FeedItem feedItem, FeedFragment feedFragment)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
            this.feedItem = feedItem;
            feedItemId = feedItem.ItemId;
            this.feedFragment = feedFragment;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Only affects queries logged after this call, since LogEnquiry reads the field when the
        /// item is tapped.
        /// </summary>
        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }
        /// <summary>
        /// Example: a "card" item with DocumentNumber 0 gets only "Log Query", while DocumentNumber
        /// 1234 gives View, Share, Log. Null is returned for an unmatched type, a "notif_warn" item
        /// whose DismissAction is not "on_click", or an "app" item with DocumentNumber 0. An
        /// "enquiry" item with DocumentNumber 0 gets an empty list rather than null, so its dialog
        /// has a title but no items.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Stored here so that callbacks finishing after the fragment detaches still have an
            // activity to run on.
            hostActivity = Activity;
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("What would you like to do?");

            List<string> popupItems = null;
            if (feedItem.ItemType == "statement" || feedItem.ItemType == "tax")
            {
                popupItems = new List<string>();
                popupItems.Add("View Document");
                popupItems.Add("Log Query");
                popupItems.Add("Share Document");
            }
            else if (feedItem.ItemType == "card" || feedItem.ItemType == "payment" || feedItem.ItemType == "claim")
            {
                popupItems = new List<string>();
                if (feedItem.DocumentNumber != 0)
                {
                    popupItems.Add("View Document");
                    popupItems.Add("Share Document");
                }
                popupItems.Add("Log Query");
            }
            else if (feedItem.ItemType == "enquiry")
            {
                popupItems = new List<string>();
                if (feedItem.DocumentNumber != 0)
                {
                    popupItems.Add("View Document");
                    popupItems.Add("Share Document");
                }
            }
            else if (feedItem.ItemType == "document")
            {
                popupItems = new List<string>();
                popupItems.Add("View Document");
                popupItems.Add("Log Query");
                popupItems.Add("Share Document");
            }
            else if ((feedItem.ItemType == "notif_warn") && (feedItem.DismissAction == "on_click"))
            {
                popupItems = new List<string>();
                popupItems.Add("Dismiss");
            }
            else if (feedItem.ItemType == "app")
            {
                if (feedItem.DocumentNumber != 0)
                {
                    popupItems = new List<string>();
                    popupItems.Add("View Document");
                    popupItems.Add("Log Query");
                    popupItems.Add("Share Document");
                }
            }
            if (popupItems == null)
            {
                return null;
            }
            // The position of each label in this array is the index later delivered as args.Which.
            builder.SetItems(popupItems.ToArray(), popupClickEventHandler);
            dialog = builder.Create();
            return dialog;
        }

        /// <summary>
        /// Indexes mean different actions per type because the label order differs: for
        /// "statement", index 1 is Log Query, but for a "card" with a document it is Share
        /// Document. An "app" item only reaches this handler with a non-zero DocumentNumber,
        /// because otherwise no dialog is built. Indexes with no matching branch do nothing.
        /// </summary>
        void popupClickEventHandler(object sender, DialogClickEventArgs args)
        {
            if (feedItem.ItemType == "statement" || feedItem.ItemType == "tax")
            {
                if(args.Which == 0)
                {
                    ViewDocument();
                }
                else if (args.Which == 1)
                {
                    LogEnquiry();
                }
                else if (args.Which == 2)
                {
                    ShareDocument();
                }
            }
            else if (feedItem.ItemType == "card" || feedItem.ItemType == "payment" || feedItem.ItemType == "claim")
            {
                if(feedItem.DocumentNumber != 0)
                {
                    if(args.Which == 0)
                    {
                        ViewDocument();
                    }
                    else if(args.Which == 1)
                    {
                        ShareDocument();
                    }
                    else if(args.Which == 2)
                    {
                        LogEnquiry();
                    }
                }
                else
                {
                    if (args.Which == 0)
                    {
                        LogEnquiry();
                    }
                }
            }
            else if (feedItem.ItemType == "enquiry")
            {
                if(feedItem.DocumentNumber != 0)
                {
                    if (args.Which == 0)
                    {
                        ViewDocument();
                    }
                    else if (args.Which == 1)
                    {
                        ShareDocument();
                    }
                }
            }
            else if (feedItem.ItemType == "document" || feedItem.ItemType == "app")
            {
                if (args.Which == 0)
                {
                    ViewDocument();
                }
                else if (args.Which == 1)
                {
                    LogEnquiry();
                }
                else if (args.Which == 2)
                {
                    ShareDocument();
                }
            }
            else if ((feedItem.ItemType == "notif_warn") && (feedItem.DismissAction == "on_click"))
            {
                if (args.Which == 0)
                {
                    // This is the only option for a dismissable "notif_warn" item; it closes this
                    // dialog fragment.
                    Dismiss();
                }
            }
        }

        /// <summary>
        /// A MIME type containing "htm" (for example "text/html") opens through the feed fragment's
        /// browser path. Any other type starts an asynchronous URL request with type "D" and the
        /// document number, reporting to ShowProgress. A null DocumentMimeType throws at the
        /// Contains call and lands in the catch below.
        /// </summary>
        private void ViewDocument()
        {
            try
            {

                if (feedItem.DocumentMimeType.Contains("htm"))
                {
                    feedFragment.ViewDocumentViaBroswer(feedItem);
                }
                else
                {
                    long docNumber = feedItem.DocumentNumber;
                    
                    HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                    SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", feedItem.DocumentNumber.ToString(), new HipService.ShowProgress(ShowProgress), hipApplication.UserName, hipApplication.Password);
                }
            }
            catch (Exception uhe)
            {
                // On any failure the user sees a toast with the error code, the error is
                // optionally tracked, and the host Activity is finished, which closes the whole
                // screen and not just this dialog.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorFeeedViewDocument, ToastLength.Short).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(uhe, Errors.ErrorFeeedViewDocument);
                }
                Activity.Finish();
                return;
            }
        }

        /// <summary>
        /// Sends the same request as ViewDocument but reports to DocumentShareProgress, and has no
        /// HTML branch, so HTML items are downloaded as well.
        /// </summary>
        private void ShareDocument()
        {
            try
            {
                long documentNumber = feedItem.DocumentNumber;
                SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", documentNumber.ToString(), new HipService.ShowProgress(DocumentShareProgress), hipApplication.UserName, hipApplication.Password);
                
            }
            catch (Exception e)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorFeeedShareDocument, ToastLength.Short).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorFeeedShareDocument);
                }
                Activity.Finish();
                return;
            }
        }

        /// <summary>
        /// The divider is looked up by its platform resource name; if GetIdentifier finds nothing
        /// it returns 0, FindViewById then returns null, and the recolouring is skipped.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (dialog != null)
            {
                int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                View divider = dialog.FindViewById(dividerId);
                if (divider != null)
                {
                    divider.SetBackgroundColor(Resources.GetColor(Resource.Color.hip));
                }
            }
        }

        /// <summary>
        /// Only "START" and the three terminal statuses are handled; any other status is ignored.
        /// The spinner is created only if Activity is non-null at START, so progressDialog may
        /// still be null when a terminal status arrives, and the dismiss step is then skipped.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.hip));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Falls back to the activity captured in OnCreateDialog; if both are null, the
                // RunOnUiThread calls below throw.
                Android.App.Activity activity = Activity ?? hostActivity;
                if (progressDialog != null)
                {
                    activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                // The document is loaded only for SUCCESS with a non-null object; DENIED or
                // FAILURE with an object, or any terminal status with a null object, just shows
                // the service's message.
                if (returnedObject != null)
                {
                    if (status.Equals("SUCCESS"))
                    {
                        activity.RunOnUiThread(() =>
                        {
                            long docNumber = feedItem.DocumentNumber;
                            // Viewed documents are saved in a "HiPDocuments" folder under the
                            // app's external Downloads files directory.
                            string filePath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HiPDocuments");
                            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                            DownloadedDocument downloadedDocument = MedaidRepository.GetDownloadedDocByNumber(feedItem.DocumentNumber);
                            // returnedObject is cast to string, so a non-string value throws
                            // InvalidCastException inside this UI-thread action. The extension
                            // comes from the MIME map and is null for an unknown type.
                            SyncDocument.LoadDocument(docNumber, filePath, feedItem.DocumentMimeType, GetFileExtension(feedItem.DocumentMimeType), new HipService.ShowProgress(feedFragment.DocumentLoadProgress), (string)returnedObject);
                        });
                    }
                    else
                    {
                        activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(activity, message, ToastLength.Short).Show();
                        });
                    }
                }
                else
                {
                    activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(activity, message, ToastLength.Short).Show();
                    });
                }
            }
        }
        /// <summary>
        /// Works exactly like ShowProgress except for the target folder and the final callback,
        /// which here is feedFragment.ShareDocumentLoadProgress.
        /// </summary>
        public void DocumentShareProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.hip));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                Android.App.Activity activity = Activity ?? hostActivity;
                if (progressDialog != null)
                {
                    activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (returnedObject != null)
                {
                    if (status.Equals("SUCCESS"))
                    {
                        activity.RunOnUiThread(() =>
                        {
                            long docNumber = feedItem.DocumentNumber;
                            // The folder name is the insurer name joined with a fixed suffix, so
                            // an InsurerName of "X" gives "XMemberAppDocuments", which differs
                            // from the folder used for viewing.
                            string filePath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, WebProperties.InsurerName + "MemberAppDocuments");
                            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                            DownloadedDocument downloadedDocument = MedaidRepository.GetDownloadedDocByNumber(feedItem.DocumentNumber);
                            SyncDocument.LoadDocument(docNumber, filePath, feedItem.DocumentMimeType, GetFileExtension(feedItem.DocumentMimeType), new HipService.ShowProgress(feedFragment.ShareDocumentLoadProgress), (string)returnedObject);
                        });
                    }
                    else
                    {
                        activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(activity, message, ToastLength.Short).Show();
                        });
                    }
                }
                else
                {
                    activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(activity, message, ToastLength.Short).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Takes the extension from the URL and maps it to a MIME type, for example
        /// "files/report.pdf" gives "pdf" and then "application/pdf". It returns null when the URL
        /// has no recognisable extension or the extension is unknown.
        /// </summary>
        public static string GetMimeType(string url)
        {
            string type = null;
            string extension = MimeTypeMap.GetFileExtensionFromUrl(url);
            if (extension != null)
            {
                type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return type;
        }

        /// <summary>
        /// Reverse lookup from a MIME type, for example "application/pdf" gives "pdf" without a
        /// dot. It returns null for a type the map does not know.
        /// </summary>
        public static string GetFileExtension(string mimeType)
        {
            return MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType);
        }

        /// <summary>
        /// Clears the application's currentFragment before launching, then passes all four entity
        /// values, the feed item id and the literal "Feed" under the "Fragment" key.
        /// </summary>
        private void LogEnquiry()
        {
            ((HipApplication)Android.App.Application.Context.ApplicationContext).currentFragment = null;
            Intent intent = new Intent(Activity, typeof(LogQueryActivity));
            intent.PutExtra("Entity", entity);
            intent.PutExtra("EntityType", entityType);
            intent.PutExtra("ReqEntity", reqEntity);
            intent.PutExtra("ReqEntityType", reqEntityType);
            intent.PutExtra("FeedItemId", feedItemId);
            intent.PutExtra("Fragment", "Feed");
            this.StartActivity(intent);
        }

        /// <summary>
        /// Opens ViewEnquiryActivity with the item's LinkedValue passed as the "Id" extra.
        /// </summary>
        private void ViewEnquiry()
        {
            Intent intent = new Intent(Activity, typeof(ViewEnquiryActivity));
            intent.PutExtra("Id", feedItem.LinkedValue);
            this.StartActivity(intent);
        }
    }
}
