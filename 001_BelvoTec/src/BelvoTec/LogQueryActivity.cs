/*
 * Lets the user write an enquiry about a feed item, a claim or self service and send it through
 * SyncSelfService, with ShowProgress as the status callback. OnCreate opens the keyboard and takes
 * the query context from the saved bundle or the launching intent. It then hooks a TextChanged
 * handler that updates a 500-character countdown and replaces all stored drafts with one
 * LogQueryState, and offers to resume a non-blank draft stored for the same entity. The options
 * menu's refresh item calls LogEnquiry, which adds document and claim number fields and picks
 * LogEnquiry or LogEnquiry2. A successful send or the back button deletes the drafts. An exception
 * in OnCreate or LogEnquiry shows an error toast, optionally reports it through AppCenterManager,
 * and closes the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile.DataAccess;
using System.Collections.Generic;
using Android.Text;
using Android.Views.InputMethods;

namespace BelvoTec
{
    [Activity(Label = "LOG ENQUIRY", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LogQueryActivity : HipActivity
    {
        EditText logEnquiryEditText;
        TextView logEnquiryCharCountTextView;
        Button logEnquirySendButton;

        /// <summary>
        /// Identify who the enquiry is about and who requests it; they are copied into every saved
        /// draft.
        /// </summary>
        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        long feedItemId;
        string feedItemType;
        string feedFileName;
        string feedItemName;
        /// <summary>
        /// Claim and dependant come only from the intent, so after recreation from a bundle they
        /// keep their field defaults of 0.
        /// </summary>
        long claimNumber;
        /// <summary>
        /// Set to -99 by OnCreate when the launching intent carries no dependant number.
        /// </summary>
        int dependantNumber;
        /// <summary>
        /// Document number from the feed item or from the claim's statement; it is sent only when
        /// above zero.
        /// </summary>
        long document;
        string callerType;

        ProgressDialog progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Any exception while building the screen ends in the catch below, which closes the
            // activity.
            try
            {
                RequestedOrientation = ScreenOrientation.Portrait;

                SetContentView(Resource.Layout.LogEnquiryAPI30);

                logEnquiryEditText = FindViewById<EditText>(Resource.Id.logEnquiryEditText);

                //Opens the keyboard
                InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // Forces the soft keyboard open so the user can start typing at once.
                inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);

                logEnquiryCharCountTextView = FindViewById<TextView>(Resource.Id.logEnquiryCharCountTextView);

                // A non-null bundle means the activity is being recreated, so the saved values
                // take precedence over the intent extras.
                if (bundle != null)
                {
                    entity = bundle.GetString("Entity");
                    entityType = bundle.GetString("EntityType");
                    reqEntity = bundle.GetString("ReqEntity");
                    reqEntityType = bundle.GetString("ReqEntityType");
                    feedItemId = bundle.GetLong("FeedItemId");
                    callerType = bundle.GetString("CallerType");

                    // This does not fire the TextChanged handler, because the handler is attached
                    // further down; the stored draft therefore stays as the last visit left it for
                    // the resume check.
                    logEnquiryEditText.Text = bundle.GetString("Message");

                    logEnquiryEditText.Text = bundle.GetString("Message");
                }
                else
                {
                    entity = Intent.GetStringExtra("Entity");
                    entityType = Intent.GetStringExtra("EntityType");
                    reqEntity = Intent.GetStringExtra("ReqEntity");
                    reqEntityType = Intent.GetStringExtra("ReqEntityType");
                    // A claim number above zero makes LogEnquiry look up the claim and send the
                    // claim number.
                    claimNumber = Intent.GetLongExtra("ClaimNumber", 0);
                    // -99 is the default when the extra is missing.
                    dependantNumber = Intent.GetIntExtra("DependantNumber", -99);

                    feedItemId = Intent.GetLongExtra("FeedItemId",0);
                    callerType = Intent.GetStringExtra("CallerType");
                }

                logEnquiryEditText.TextChanged += (sender, e) => {
                    // Example: 120 typed characters show "380 Characters Remaining".
                    int remainingChars = 500 - e.Text.ToString().Length;
                    logEnquiryCharCountTextView.Text = remainingChars + " Characters Remaining";

                    Log.Debug("LogEnquiryFragment", "Saving log query message - " + e.Text);

                    // Deletes every stored draft before saving the new one, so only the latest
                    // text is kept.
                    IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
                    for (int i = 0; i < stateList.Count; i++)
                    {
                        MedaidRepository.DeleteLogQueryState(stateList[i]);
                    }

                    MedaidRepository.SaveLogQueryState(new LogQueryState(e.Text.ToString(), entity, entityType, reqEntity, reqEntityType, feedItemId));
                };

                // No text has been set since the handler was attached, so this is still the draft
                // stored before this visit.
                LogQueryState previousTypedQuery = MedaidRepository.GetLogQueryState();

                // A blank draft is ignored and left in place; a non-blank draft for another entity
                // is deleted below.
                if (previousTypedQuery != null && !string.IsNullOrWhiteSpace(previousTypedQuery.Message))
                {
                    if (previousTypedQuery.Entity == entity)
                    {
                        var dialogBuilder = new AlertDialog.Builder(this);
                        dialogBuilder.SetCancelable(false);

                        // A feed item in the draft takes precedence; the claim case uses this
                        // visit's claimNumber, not a value from the draft.
                        if (previousTypedQuery.FeedItemId > 0)
                        {
                            dialogBuilder.SetMessage("Do you want to resume your feed query?");
                        }
                        else if (claimNumber > 0)
                        {
                            dialogBuilder.SetMessage("Do you want to resume your claim query?");            
                        }
                        else
                        {
                            dialogBuilder.SetMessage("Do you want to resume your self service query?");
                        }

                        // Yes restores the draft text and its context; setting Text fires the
                        // TextChanged handler, which saves the draft again.
                        dialogBuilder.SetPositiveButton("Yes", delegate (object sender, DialogClickEventArgs args)
                        {
                            logEnquiryEditText.Text = previousTypedQuery.Message;

                            entity = previousTypedQuery.Entity;
                            entityType = previousTypedQuery.EntityType;
                            reqEntity = previousTypedQuery.ReqEntity;
                            reqEntityType = previousTypedQuery.ReqEntityType;
                            feedItemId = previousTypedQuery.FeedItemId;
                        });

						// No deletes all drafts and leaves the text box as it is.
						dialogBuilder.SetNegativeButton("No", delegate (object sender, DialogClickEventArgs args)
                        {
                            IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
                            for (int i = 0; i < stateList.Count; i++)
                            {
                                MedaidRepository.DeleteLogQueryState(stateList[i]);
                            }
                        });

                        dialogBuilder.Create().Show();
                    }
                    else
                    {
                        IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
                        for (int i = 0; i < stateList.Count; i++)
                        {
                            MedaidRepository.DeleteLogQueryState(stateList[i]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The toast carries the error code so it can be matched to the tracked error.
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLogQueryLoadView, ToastLength.Long).Show();

                // Reports the exception only when error tracking is switched on.
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLogQueryLoadView, "");
                }

                Finish();
            }
        }
        /// <summary>
        /// Sends the typed text when it is not empty. A feed item id takes precedence over a claim
        /// number when looking up the document number. Any exception, including one from the
        /// repository lookups, shows a toast and closes the screen.
        /// </summary>
        public void LogEnquiry()
        {
            try
            {
                if (logEnquiryEditText.Text.Length > 0)
                {
                    if (feedItemId > 0)
                    {
						FeedItem item = MedaidRepository.GetFeedItem(feedItemId);

                        feedItemType = item.ItemType;
                        feedFileName = item.FileName;
                        feedItemName = item.ItemName;
                        document = item.DocumentNumber;
                    }
                    else if (claimNumber > 0)
                    {
                        // Looks up the claim by entity, dependant and claim number to get its
                        // statement document number.
                        Claims claim = MedaidRepository.GetClaim(entity, (int)dependantNumber, (int)claimNumber);
                        document = claim.StatementDocumentNumber;
                    }

                    Log.Debug("LogEnquiry", "feedItemId:" + feedItemId);
                    Log.Debug("LogEnquiry", "document:" + document);
                    Log.Debug("LogEnquiry", "claimNumber:" + claimNumber);

                    string additionalFields1Field = "";
                    string additionalFields1Value = "";

                    string additionalFields2Field = "";
                    string additionalFields2Value = "";

                    // Field 1 carries the document number when there is one.
                    if (document > 0)
                    {
                        additionalFields1Field = "document";
                        additionalFields1Value = document.ToString();
                    }

                    // Field 2 carries the claim number when there is one.
                    if (claimNumber > 0)
                    {
                        additionalFields2Field = "claimNumber";
                        additionalFields2Value = claimNumber.ToString();
                    }

                    HipApplication app = (HipApplication)Android.App.Application.Context.ApplicationContext;

                    // Example: claimNumber 55 with statement document 900 calls LogEnquiry2 with
                    // "document"/"900" and "claimNumber"/"55". Without a claim number, LogEnquiry
                    // gets the document pair, or two empty strings when there is no document.
                    if (additionalFields2Field.Equals("claimNumber"))
                    {
                        // The dependant id from the application object is sent in place of the
                        // entity field.
                        SyncSelfService.LogEnquiry2(app.DependantId, entityType, reqEntity, reqEntityType, logEnquiryEditText.Text, additionalFields1Field, additionalFields1Value, additionalFields2Field, additionalFields2Value, ShowProgress, app.UserName, app.Password);
                    }
                    else if (additionalFields1Field.Equals("document"))
                    {
                        SyncSelfService.LogEnquiry(app.DependantId, entityType, reqEntity, reqEntityType, logEnquiryEditText.Text, additionalFields1Field, additionalFields1Value, ShowProgress, app.UserName, app.Password);
                    }
                    else
                    {
                        SyncSelfService.LogEnquiry(app.DependantId, entityType, reqEntity, reqEntityType, logEnquiryEditText.Text, additionalFields1Field, additionalFields1Value, ShowProgress, app.UserName, app.Password);
                    }
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorLogQueryLogEnquiry, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLogQueryLogEnquiry, "");
                }

                Finish();
            }
        }

        /// <summary>
        /// Status callback for SyncSelfService. "START" shows a spinner, while "SUCCESS", "DENIED"
        /// and "FAILURE" dismiss it and toast the message; other statuses are only logged. UI work
        /// goes through RunOnUiThread so the callback can arrive on any thread.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            Log.Info("SelfServiceFragment", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
						progressDialog.Show();

						// GetIdentifier returns 0 when the platform has no titleDivider id, so the
						// lookup can give null, and it is checked before recolouring.
						int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
						var titleDivider = progressDialog.FindViewById(dividerId);
						if (titleDivider != null)
						{
							titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.medaidBlue));
						}
					});
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status == "SUCCESS")
                {
                    if (this != null)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();

                            // A sent query leaves no draft behind, so the next visit does not
                            // offer to resume it.
                            IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
                            for (int i = 0; i < stateList.Count; i++)
                            {
                                MedaidRepository.DeleteLogQueryState(stateList[i]);
                            }

                            Finish();
                        });
                    }
                }
                else
                {
                    if (this != null)
                    {
                        RunOnUiThread(() =>
                        {
                            // DENIED and FAILURE keep the screen open and the draft stored, so the
                            // user can retry.
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                    }
                }
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.mainactivity, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menumainactivity_refresh)
            {
                Log.Info("LogQueryActivity", "Calling RefreshData");
                // The refresh item acts as the send button on this screen.
                LogEnquiry();
                return true;
            }
            else
            {
                Log.Info("LogQueryActivity", "Default menu option");
                return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed()
        {
            // The base call closes the screen, and the drafts are then deleted so the next visit
            // starts empty without a resume prompt.
            base.OnBackPressed();

            Log.Debug("LogEnquiryFragment", "Back Button Pressed - Deleting Log Query State");
            IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
            for (int i = 0; i < stateList.Count; i++)
            {
                MedaidRepository.DeleteLogQueryState(stateList[i]);
            }
        }
    }
}
