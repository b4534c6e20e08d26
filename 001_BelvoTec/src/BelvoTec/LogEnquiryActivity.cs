/*
 * Lets the user type an enquiry that is sent through SyncSelfService.LogEnquiry, while a draft of
 * it is kept in MedaidRepository. OnCreate reads the query context from the saved bundle or the
 * launching intent. If a stored draft belongs to the same entity, it asks whether to resume it.
 * Every text change replaces all stored drafts with a single new LogQueryState. The options menu's
 * refresh item triggers LogEnquiry, which passes ShowProgress as the callback that shows a spinner
 * and reports the result; on success the callback deletes the drafts and closes the screen, and
 * pressing back deletes them too.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using System.Collections.Generic;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Android.Text;

namespace BelvoTec
{
    [Activity(Label = "LOG ENQUIRY", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LogEnquiryActivity : HipActivity
    {
        /// <summary>
        /// Identify who the enquiry is about and who requests it; they come from the bundle or the
        /// intent and are copied into every saved draft and into the service call.
        /// </summary>
        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        /// <summary>
        /// A value above zero marks an enquiry about a feed item; it is 0 when the extra is
        /// missing.
        /// </summary>
        long feedItemId;
        /// <summary>
        /// These three are filled by LogEnquiry from the feed item; feedItemName is also the name
        /// GetDescription puts after "Re: ".
        /// </summary>
        string feedItemType;
        string feedFileName;
        string feedItemName;
        /// <summary>
        /// Document number taken from the feed item; it is sent as an extra field only when it is
        /// above zero.
        /// </summary>
        long document;
        /// <summary>
        /// The value "self_service" stops GetDescription from adding the feed item prefix.
        /// </summary>
        string callerType;

        TextView logQueryEditText;
        /// <summary>
        /// Created when the "START" status arrives and dismissed when a final status arrives.
        /// </summary>
        ProgressDialog progressDialog;

        /// <summary>
        /// Name of the service call in flight, set just before LogEnquiry calls the service.
        /// </summary>
        string currentServiceCall;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.RequestedOrientation = ScreenOrientation.Portrait;

            SetContentView(Resource.Layout.LogEnquiry);

            logQueryEditText = FindViewById<TextView>(Resource.Id.logEnquiryEditText);

            // Read before the TextChanged handler is attached and before the bundle text is
            // restored below, because restoring the text fires that handler and overwrites the
            // stored draft; reading it first keeps the draft from the last visit for the resume
            // check.
            LogQueryState previousTypedQuery = MedaidRepository.GetLogQueryState();

            // Every edit deletes all stored drafts and saves one new LogQueryState, so the stored
            // draft tracks the latest text together with the context fields as they are at that
            // moment.
            logQueryEditText.TextChanged += (sender, e) => {
                Log.Debug("LogEnquiryActivity", "Saving log query message - " + e.Text);

                IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
                for (int i = 0; i < stateList.Count; i++)
                {
                    MedaidRepository.DeleteLogQueryState(stateList[i]);
                }

                MedaidRepository.SaveLogQueryState(new LogQueryState(e.Text.ToString(), entity, entityType, reqEntity, reqEntityType, feedItemId));
            };

            // A non-null bundle means the activity is being recreated, so the values saved by
            // OnSaveInstanceState take precedence over the intent extras.
            if (bundle != null)
            {
                entity = bundle.GetString("Entity");
                entityType = bundle.GetString("EntityType");
                reqEntity = bundle.GetString("ReqEntity");
                reqEntityType = bundle.GetString("ReqEntityType");
                feedItemId = bundle.GetLong("FeedItemId");
                callerType = bundle.GetString("CallerType");

                // Setting Text fires the handler above, which already sees the restored context
                // because those fields are assigned first.
                logQueryEditText.Text = bundle.GetString("Message");
            }
            else
            {
                entity = Intent.GetStringExtra("Entity");
                entityType = Intent.GetStringExtra("EntityType");
                reqEntity = Intent.GetStringExtra("ReqEntity");
                reqEntityType = Intent.GetStringExtra("ReqEntityType");
                // Defaults to 0, meaning the enquiry is not about a feed item.
                feedItemId = Intent.GetLongExtra("FeedItemId", 0);
                callerType = Intent.GetStringExtra("CallerType");
            }

            // A draft for another entity is discarded; a draft for the same entity brings up a
            // dialog that cannot be cancelled without choosing an answer.
            if (previousTypedQuery != null)
            {
                if (previousTypedQuery.Entity == entity)
                {
                    var dialogBuilder = new AlertDialog.Builder(this);
                    dialogBuilder.SetCancelable(false);

                    // The wording depends only on whether the stored draft was tied to a feed
                    // item.
                    if (previousTypedQuery.FeedItemId > 0)
                    {
                        dialogBuilder.SetMessage("Do you want to resume your feed query?");
                    }
                    else
                    {
                        dialogBuilder.SetMessage("Do you want to resume your self service query?");
                    }

                    // Yes restores the draft text and its context; setting Text fires the
                    // TextChanged handler, which saves the draft again.
                    dialogBuilder.SetPositiveButton("Yes", delegate (object sender, DialogClickEventArgs args)
                    {
						logQueryEditText.Text = previousTypedQuery.Message;

						entity = previousTypedQuery.Entity;
						entityType = previousTypedQuery.EntityType;
						reqEntity = previousTypedQuery.ReqEntity;
						reqEntityType = previousTypedQuery.ReqEntityType;
						feedItemId = previousTypedQuery.FeedItemId;						   
					});

                   // No deletes all drafts, and the text box keeps whatever the bundle restored.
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
        /// <summary>
        /// Does nothing when the text box is empty. For a feed item it loads the item to get its
        /// type, file name, name and document number, then sends the text with an optional document
        /// field.
        /// </summary>
        public void LogEnquiry()
        {
            if (logQueryEditText.Text.Length > 0)
            {
                if (feedItemId > 0)
                {
					FeedItem item = MedaidRepository.GetFeedItem(feedItemId);

                    feedItemType = item.ItemType;
                    feedFileName = item.FileName;
                    feedItemName = item.ItemName;
                    document = item.DocumentNumber;
                }

                Log.Debug("LogEnquiry", "feedItemId:" + feedItemId);
                Log.Debug("LogEnquiry", "document:" + document);

                string additionalFields1Field = "";
                string additionalFields1Value = "";

                // Example: DocumentNumber 4711 gives the pair "document" and "4711"; with no
                // document both strings stay empty.
                if (document > 0)
                {
                    additionalFields1Field = "document";
                    additionalFields1Value = document.ToString();
                }

				// Credentials for the service call come from the application object.
				HipApplication app = (HipApplication)Android.App.Application.Context.ApplicationContext;

                currentServiceCall = "LogEnquiry";

                // ShowProgress receives the status updates of this call.
                SyncSelfService.LogEnquiry(entity, entityType, reqEntity, reqEntityType, logQueryEditText.Text, additionalFields1Field, additionalFields1Value, ShowProgress, app.UserName, app.Password);
            }
        }

        /// <summary>
        /// Status callback for SyncSelfService. "START" shows a spinner, while "SUCCESS", "DENIED"
        /// and "FAILURE" dismiss it and toast the message; any other status is only logged. UI work
        /// is posted with RunOnUiThread so the callback can arrive on any thread.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            Log.Info("LogEnquiryActivity", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Sending");
                        progressDialog.SetMessage("Sending Query...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
						progressDialog.Show();

						// GetIdentifier returns 0 when the platform has no titleDivider id, so the
						// view lookup can give null, and it is checked before the divider is
						// recoloured.
						int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
						var titleDivider = progressDialog.FindViewById(dividerId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.medaidBlue));
                        }
                        Log.Info("LogEnquiryActivity", "Divider colour set");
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
                            // user can send again.
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one-line summary of at most 100 characters plus "...". The text gets a "Re:
        /// &lt;feed item name&gt; - " prefix unless callerType is "self_service", and is cut to 100
        /// characters. Carriage returns are then removed, newlines become spaces, and the ends are
        /// trimmed.
        /// </summary>
        private string GetDescription()
        {
            string description = logQueryEditText.Text;

            if (callerType != null && callerType == "self_service")
            {
                //Don't change
            }
            else
            {
                description = "Re: " + feedItemName + " - " + description;
            }

            // The length is taken before cutting and decides below whether "..." is added. For
            // example, a 130-character text becomes its first 100 characters, cleaned, plus "...",
            // while an 80-character text gets no suffix.
            int descriptionLength = description.Length;
            if (descriptionLength > 100)
            {
                description = description.Substring(0, 100);
            }
            else
            {
                // A substring of the full length returns the whole string unchanged.
                description = description.Substring(0, descriptionLength);
            }

            //remove carriage returns.
            description = description.Replace("\r", "").Trim();
            // Because the cleaning happens after the cut, the result can be shorter than 100
            // characters.
            description = description.Replace("\n", " ").Trim();

            if (descriptionLength > 100)
            {
                description = description + "...";
            }

            return description;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The keys below match the ones OnCreate reads from the bundle. The feed item details
            // are not saved because LogEnquiry loads them again from feedItemId.
            base.OnSaveInstanceState(outState);

            // Save our own state now
            outState.PutString("Entity", entity);
            outState.PutString("EntityType", entityType);
            outState.PutString("ReqEntity", reqEntity);
            outState.PutString("ReqEntityType", reqEntityType);
            outState.PutLong("FeedItemId", feedItemId);
            outState.PutString("CallerType", callerType);
            outState.PutString("Message", logQueryEditText.Text);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Reuses the mainactivity menu; its refresh item acts as the send button on this
            // screen.
            this.MenuInflater.Inflate(Resource.Menu.mainactivity, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menumainactivity_refresh)
            {
                Log.Info("MainActivity", "Calling RefreshData");
                // Sends the enquiry; progress and the result come back through ShowProgress.
                LogEnquiry();
                return true;
            }
            else
            {
                Log.Info("MainActivity", "Default menu option");
                return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed()
        {
            // The base call closes the screen, and the drafts are then deleted so the next visit
            // starts empty without a resume prompt.
            base.OnBackPressed();

            Log.Debug("LogEnquiryActivity", "Back Button Pressed - Deleting Log Query State");
            IList<LogQueryState> stateList = MedaidRepository.GetLogQueryStates();
            for (int i = 0; i < stateList.Count; i++)
            {
                MedaidRepository.DeleteLogQueryState(stateList[i]);
            }
        }
    }
}
