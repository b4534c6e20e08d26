/*
 * Builds the self-service menu screen as an Android fragment. It reads the member and requester
 * identifiers from its arguments, fills an expandable list whose groups are kept expanded, and
 * sends each tapped child option to another activity, a dialog, a browser or a web sync request.
 * Options that call a sync service first show a Yes/No confirmation or start a background thread,
 * and pass ShowProgress as the callback, which shows and dismisses a spinner and reports the
 * outcome. SelectedOption is stored at click time and read again in ShowProgress, so the option
 * tapped most recently decides how a success is handled. OnResume sends the user to login when the
 * application reports a timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;

using Database.SQLite.Mobile.DataAccess;

using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    /// <summary>
    /// Fragment hosting the self-service menu. Identifiers come from Arguments in OnCreateView,
    /// while the application object used by the contact details branch is cached in OnResume, so
    /// click handling relies on OnResume having run first.
    /// </summary>
    public class SelfServiceFragment : Fragment
    {
        // AppCenter errors
        string codeBlock;

        /// <summary>
        /// Starts as an empty string and is replaced by the Entity argument. It keys the card
        /// request, the savings balance lookup and every bundle built by GetNewFragmentBundle.
        /// </summary>
        string memberNumber = "";
        /// <summary>
        /// Raw identifiers from the fragment arguments. They stay null when no arguments were
        /// supplied, and they are forwarded unchanged to child activities and sync calls.
        /// </summary>
        string reqEntity, reqEntityType, entityType, entity;
        string bundleTitle;

        /// <summary>
        /// Filled only by the contact details option, from the first dependant returned for the
        /// logged-in dependant id.
        /// </summary>
        int dependantNo = 0;
        IList<Dependant> dependant;

        ExpandableListView selfServiceExpandableListView;
        SelfServiceListAdapter selfServiceListAdapter;

        // Service Request
        string SelectedOption;

        // Progress
        ProgressDialog progressDialog;

        /// <summary>
        /// Cached application object, set on the first OnResume. The click handler reads the
        /// dependant id from it, and OnResume reads the timeout flag.
        /// </summary>
        HipApplication hipApplication;

        /// <summary>
        /// Public parameterless constructor, which Android needs when it recreates a fragment. All
        /// state is read from Arguments instead.
        /// </summary>
        public SelfServiceFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                Log.Debug("SelfService Fragment", "**** OnCreateView() ****");

                // Without arguments the identifiers stay null and memberNumber keeps its empty
                // default, but the menu is still built.
                if (Arguments != null)
                {
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");

                    //Set the memberNumber to be used for all methods.
                    memberNumber = entity;
                }

                // attachToRoot is false because the fragment manager adds the returned view to the
                // container itself.
                View view = inflater.Inflate(Resource.Layout.SelfServiceLayout, container, false);

                //Initialize the ExpandableListView
                selfServiceExpandableListView = view.FindViewById<ExpandableListView>(Resource.Id.selfServiceExpandableListView);

                //Set the ExpandableListView adapter
                selfServiceListAdapter = new SelfServiceListAdapter(Activity);
                selfServiceExpandableListView.SetAdapter(selfServiceListAdapter);

                //Sets the view to show if the adapter is empty
                selfServiceExpandableListView.EmptyView = view.FindViewById<LinearLayout>(Resource.Id.emptyElement);

                //Override the onItemClick and onGroupItemClick for the Self service Menu
                selfServiceExpandableListView.ChildClick += OnChildItemClick;
                // Expanding does nothing, while collapsing re-expands the group straight away.
                // Together with the loop below, this keeps every group open.
                selfServiceExpandableListView.GroupExpand += OnGroupItemExpand;
                selfServiceExpandableListView.GroupCollapse += OnGroupItemCollapse;

                // Expands each group the adapter reports so the whole menu is visible. OnResume
                // repeats the same loop.
                for (int i = 0; i < selfServiceListAdapter.GroupCount; i++)
                {
                    selfServiceExpandableListView.ExpandGroup(i);
                }

                return view;
            }
            catch (Exception _Ex)
            {
                //Log the Errors to file
                Log.Error("Benefits Menu Fragment :: On Item selected", _Ex.Message, new object[] { _Ex });

                // On any failure the user sees the load error code, the error is reported to
                // AppCenter if tracking is on, and the hosting activity is swapped for the tile
                // activity.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorSelfServiceFragmentLoadView, ToastLength.Short).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(_Ex, Errors.ErrorSelfServiceFragmentLoadView, "");
                }

                // The tile activity is started before Finish so the user lands on the tile screen
                // rather than on an empty host. Null is returned because no view was produced.
                Intent mainActivity = new Intent(Activity, typeof(MetroTileActivity));
                mainActivity.SetFlags(ActivityFlags.ResetTaskIfNeeded);
                StartActivity(mainActivity);

                Activity.Finish();

                return null;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            selfServiceExpandableListView.Enabled = true;

            if (hipApplication == null)
            {
                // Casts the process-wide application context once and reuses it on later resumes
                // and in the contact details branch.
                hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);
            }

            // A timed-out session restarts at login. NewTask combined with ClearTask removes every
            // activity already in the task, so Back cannot return to this screen.
            if (hipApplication.AppTimedOut)
            {
                Intent loginActivity = new Intent(Activity, typeof(LoginActivity));
                loginActivity.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(loginActivity);
            }
            else
            {
                // Re-expands every group on each resume, matching what OnCreateView did.
                for (int i = 0; i < selfServiceListAdapter.GroupCount; i++)
                {
                    selfServiceExpandableListView.ExpandGroup(i);
                }
            }
        }

        /// <summary>
        /// OnItem Click for Service Requests in Expandable List View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnChildItemClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            try
            {
                // Reset on every click so the catch block's error text only names a step from this
                // click. Branches that never set it report an empty step.
                this.codeBlock = "";
                //This is to get the element that is clicked
                Log.Debug("SelfService", selfServiceListAdapter.GetOption(e.GroupPosition, e.ChildPosition));

                // Kept in a field because ShowProgress reads it later, when a sync callback
                // arrives.
                SelectedOption = selfServiceListAdapter.GetOption(e.GroupPosition, e.ChildPosition);

                // Options are matched by their exact displayed text. Only the medicine purchase
                // option further down compares without regard to case.
                if (SelectedOption.Equals("Edit contact details"))
                {
                    // Looks up the dependant by the id held in the cached application object and
                    // sends the first result's DependantNo to the edit screen.
                    dependant = SolnozaRepository.GetLoginDependant(hipApplication.DependantId);
                    dependantNo = dependant[0].DependantNo;

                    codeBlock = "unable to load contact details.";

                    // Extra keys mix casing (MemberNumber, reqEntity), so the receiving activity
                    // must read exactly these keys.
                    Intent editContactDetailsActivity = new Intent(Activity, typeof(EditContactDetailsActivity));
                    editContactDetailsActivity.PutExtra("MemberNumber", this.entity);
                    editContactDetailsActivity.PutExtra("DependantNo", dependantNo);
                    editContactDetailsActivity.PutExtra("reqEntity", this.reqEntity);
                    editContactDetailsActivity.PutExtra("reqEntityType", this.reqEntityType);
                    editContactDetailsActivity.PutExtra("Fragment", "SelfService");
                    StartActivity(editContactDetailsActivity);
                }
                else if (SelectedOption == "Request new card")
                {
                    // The card request only runs when Yes is pressed. No, or cancelling outside
                    // the dialog, just closes it.
                    codeBlock = "unable to load the request for a new card.";

                    //Dialog to confirm the request for a new card
                    AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                    AlertDialog alert;
                    dialog.SetCancelable(true);
                    dialog.SetTitle("New Membership Card");
                    dialog.SetMessage("You are about to request a new membership card. Would you like to continue?");
                    dialog.SetPositiveButton("Yes", delegate 
                    {
                        HipApplication hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);

                        // Uses memberNumber, while the certificate branches use entity. The two
                        // are equal whenever arguments were present. ShowProgress is passed as the
                        // callback, and it reacts to START and to SUCCESS, DENIED or FAILURE.
                        SyncSelfService.MemberCardRequest(memberNumber, reqEntity, reqEntityType, ShowProgress, hipApplication.UserName, hipApplication.Password);
                    });
                    dialog.SetNegativeButton("No", delegate { return; });

                    //Show the dialog
                    alert = dialog.Create();
                    alert.Show();

                    //Change the color of the text view
                    int textViewId = Resources.GetIdentifier("titleDivider", "id", "android");
                    View titleDivider = alert.FindViewById(textViewId);
                    if (titleDivider != null)
                    {
                        titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorDialogLine));
                    }
                }
                else if (SelectedOption == "Request membership certificate")
                {
                    codeBlock = "unable to load the request for membership cert.";

                    //Dialog to confirm the request for the membership certificate
                    AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                    AlertDialog alert;
                    dialog.SetCancelable(true);
                    dialog.SetTitle("Membership Certificate");
                    dialog.SetMessage("You are about to request a membership certificate. Would you like to continue?");
                    dialog.SetPositiveButton("Yes", delegate 
                    {
                        HipApplication hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);

                        // The membership certificate goes through GenerateLetterRequest with both
                        // entity pairs and its own request code. The credentials come from a fresh
                        // cast of the application context.
                        SyncSelfService.GenerateLetterRequest(entity, entityType, reqEntity, reqEntityType, "MEM_CERT", ShowProgress, hipApplication.UserName, hipApplication.Password);
                    });
                    dialog.SetNegativeButton("No", delegate { return; });

                    //Show the dialog
                    alert = dialog.Create();
                    alert.Show();

                    //Change the color of the text view
                    int textViewId = Resources.GetIdentifier("titleDivider", "id", "android");
                    View titleDivider = alert.FindViewById(textViewId);
                    if (titleDivider != null)
                    {
                        titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorDialogLine));
                    }
                }
                else if (SelectedOption == "Request tax certificate")
                {
                    codeBlock = "unable to load the request for tax cert.";
                    
                    //Dialog to confirm the request for the tax certificate
                    AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                    AlertDialog alert;
                    dialog.SetCancelable(true);
                    dialog.SetTitle("Tax Certificate");
                    dialog.SetMessage("You are about to request a tax certificate. Would you like to continue?");
                    dialog.SetPositiveButton("Yes", delegate
                    {
                        HipApplication hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);

                        // The tax certificate uses SendLetterRequest with a different request
                        // code, and otherwise mirrors the certificate branch above.
                        SyncSelfService.SendLetterRequest(entity, entityType, reqEntity, reqEntityType, "MEM_TAX", ShowProgress, hipApplication.UserName, hipApplication.Password);
                    });
                    dialog.SetNegativeButton("No", delegate { return; });

                    //Show the dialog
                    alert = dialog.Create();
                    alert.Show();

                    //Change the color of the text view
                    int textViewId = Resources.GetIdentifier("titleDivider", "id", "android");
                    View titleDivider = alert.FindViewById(textViewId);
                    if (titleDivider != null)
                    {
                        titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorDialogLine));
                    }
                }
                else if (SelectedOption == "Log a query")
                {
                    codeBlock = "unable to log a query.";

                    // The feed extras are sent empty here, and CallerType together with Fragment
                    // mark the self-service menu as the caller.
                    Intent logQueryActivity = new Intent(Activity, typeof(LogQueryActivity));
                    logQueryActivity.PutExtra("Entity", this.entity);
                    logQueryActivity.PutExtra("EntityType", this.entityType);
                    logQueryActivity.PutExtra("ReqEntity", this.reqEntity);
                    logQueryActivity.PutExtra("ReqEntityType", this.reqEntityType);
                    logQueryActivity.PutExtra("FeedItemType", "");
                    logQueryActivity.PutExtra("FeedFileName", "");
                    logQueryActivity.PutExtra("FeedItemName", "");
                    logQueryActivity.PutExtra("CallerType", "self_service");
                    logQueryActivity.PutExtra("Fragment", "SelfService");
                    this.StartActivity(logQueryActivity);
                }
                else if (SelectedOption == "Submit a document")
                {
                    codeBlock = "unable to submit a document.";

                    Log.Debug("SelfServiceFragment", "Take Photo Button clicked");

                    //Open the photo activity if a camera app is available
                    if (IsThereAnAppToTakePictures())
                    {
                        // Reached only after the camera check, so the photo activity opens only on
                        // devices with an app that can capture images.
                        Intent takePhotoActivity = new Intent(Activity, typeof(TakePhotoActivity));
                        takePhotoActivity.PutExtra("MemberNumber", this.entity);
                        takePhotoActivity.PutExtra("Fragment", "SelfService");
                        StartActivity(takePhotoActivity);
                    }
                    else
                    {
                        Toast.MakeText(Activity, "No camera app available.", ToastLength.Short).Show();
                    }
                }
                else if (SelectedOption == "Tariff Calculator")
                {
                    codeBlock = "unable to load the tariff calculator.";

                    // bundleTitle must be set before GetNewFragmentBundle runs, because that
                    // method copies it into the Title extra.
                    bundleTitle = "Tariff Calculator";

                    Intent fragmentContainerActivity = new Intent(Activity, typeof(FragmentContainerActivity));
                    fragmentContainerActivity.PutExtras(GetNewFragmentBundle("TariffCalculator"));
                    this.StartActivity(fragmentContainerActivity);
                }
                else if (SelectedOption == "Network provider search")
                {
                    codeBlock = "unable to search for network providers.";

                    bundleTitle = "Search Networks";

                    Intent fragmentContainerActivity = new Intent(Activity, typeof(FragmentContainerActivity));
                    // The destination name travels in the Destination extra of the bundle, and the
                    // title set just above travels with it.
                    fragmentContainerActivity.PutExtras(GetNewFragmentBundle("ProviderSearch"));
                    this.StartActivity(fragmentContainerActivity);
                }
                else if (SelectedOption == "Savings Refunds")
                {
                    codeBlock = "unable to load the savings refunds.";

                    // Proceeds only when the stored balance divided by 100 is above zero. For
                    // example, 250 gives 2.5 and continues, while 0 or a negative value shows the
                    // toast. Division keeps the sign, so any positive stored value qualifies.
                    if (SolnozaRepository.GetSavingsBalances(memberNumber).CurrentSavings / 100.00 > 0.00)
                    {
                        // Runs on a background thread. Local saving requests and balances for this
                        // entity are deleted first, then refundable claims are loaded with
                        // ShowProgress as callback, which later counts the saving requests held
                        // locally.
                        new Thread(new ThreadStart(delegate
                        {

                            SolnozaRepository.DeleteAllSavingRequests(entity);
                            SolnozaRepository.DeleteSavingsBalances(entity);
                            HipApplication hipApplication = ((HipApplication)Android.App.Application.Context.ApplicationContext);
                            SyncSavingsRequest.LoadRefundableClaims(entity, "NEW", 1, ShowProgress, hipApplication.UserName, hipApplication.Password);
                        })).Start();
                    }
                    else
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "Only available with a positive savings balance.", ToastLength.Short).Show();
                        });
                    }
                }
                else if (SelectedOption == "Confirm medicine formulary")
                {
                    // goWeb adds a scheme if one is missing and opens the result in a browser when
                    // one is installed.
                    this.goWeb(WebProperties.MediscorURL());
                }
                else if (SelectedOption == "Chat to a call centre agent")
                {
                    // Opens a dependant picker dialog for the entity with a fixed string instead
                    // of starting an activity. No codeBlock is set, so a failure here reports an
                    // empty step.
                    DependantSelectionDialogFragment newFragment = new DependantSelectionDialogFragment(entity, "Brandmed");
                    newFragment.Show(FragmentManager, "DependantSelection");
                }
                else if (SelectedOption == "Chat to a doctor")
                {
                    codeBlock = "unable to load the Hello Doctor.";

                    Intent helloDoctorActivity = new Intent(Activity, typeof(HelloDoctorActivity));
                    helloDoctorActivity.PutExtra("MemberNumber", this.entity);
                    helloDoctorActivity.PutExtra("reqEntity", this.reqEntity);
                    helloDoctorActivity.PutExtra("reqEntityType", this.reqEntityType);
                    this.StartActivity(helloDoctorActivity);
                }
                else if (SelectedOption.ToUpper().Equals("PURCHASE MEDICINE ONLINE"))
                {
                    DependantSelectionDialogFragment newFragment = new DependantSelectionDialogFragment(entity, "MediPost");
                    newFragment.Show(FragmentManager, "DependantSelection");
                }
                else if (SelectedOption == "Member Card")
                {
                    codeBlock = "unable to load the Member Card.";

                    // Unlike the contact details and chat screens, the member card screen receives
                    // capitalised ReqEntity and ReqEntityType keys.
                    Intent memberCardActivity = new Intent(Activity, typeof(MemberCardActivity));
                    memberCardActivity.PutExtra("MemberNumber", this.entity);
                    memberCardActivity.PutExtra("ReqEntity", this.reqEntity);
                    memberCardActivity.PutExtra("ReqEntityType", this.reqEntityType);
                    StartActivity(memberCardActivity);
                }
            }
            catch (Exception _Ex)
            {
                //Log the Errors to file
                Log.Error("Self-Service Fragment :: On Item selected", _Ex.Message, new object[] { _Ex });

                // The toast names the failing step from codeBlock followed by the shared click
                // error code. AppCenter receives the same pair in reverse order.
                Toast.MakeText(Activity, "Error - Loading Data " + codeBlock + " " + Web.Service.Mobile.WebSync.Errors.ErrorSelfServiceOnChildItemClick, ToastLength.Short).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(_Ex, Errors.ErrorSelfServiceOnChildItemClick + " " + codeBlock, "");
                }
            }
        }

        protected void OnGroupItemExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
        {
        }

        protected void OnGroupItemCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
        {
            // Re-expands at once, so no group can be left collapsed by the user.
            selfServiceExpandableListView.ExpandGroup(e.GroupPosition);
        }

        /// <summary>
        /// Generic Progress bar for the Service Requests, will show all the notifications to the user.
        /// Will also redirect to activity if required after the request is made
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            // Statuses other than START, SUCCESS, DENIED and FAILURE are only logged.
            Log.Debug("SelfServiceFragment :: ShowProgress", "Status:" + status + " message:" + message);

            // START builds a non-cancelable spinner on the UI thread, because callbacks can come
            // from other threads such as the savings thread. It is skipped when the fragment is no
            // longer attached to an activity.
            if (status == "START")
            {
                if (this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);

                        progressDialog.SetTitle("Processing");

                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);

                        progressDialog.Show();

                        //Change the color of the text view
                        int textViewId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(textViewId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorDialogLine));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Every terminal status dismisses the spinner if one was ever created, again
                // through the UI thread.
                if (progressDialog != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                // Because SelectedOption holds the option tapped most recently, the savings result
                // only opens the request list when savings is still the current option and the
                // status is SUCCESS.
                if (SelectedOption.Equals("Savings Refunds") && status.Equals("SUCCESS"))
                {
                    // One or more saving requests stored locally opens the request list, while
                    // zero shows a toast instead.
                    if (SolnozaRepository.GetSavingRequestCount(entity) > 0)
                    {
                        Intent savingRequestsActivity = new Intent(Activity, typeof(SavingRequestsActivity));
                        savingRequestsActivity.PutExtra("MemberNumber", this.entity);
                        StartActivity(savingRequestsActivity);
                    }
                    else
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "No Refundable Claims Available.", ToastLength.Short).Show();
                        });
                    }
                }
                else if (SelectedOption == "Request new card" && status.Equals("SUCCESS"))
                {
                    // A successful card request and every other outcome, including DENIED and
                    // FAILURE, show the callback's message as a toast.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, message, ToastLength.Short).Show();
                    });
                }
                else
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, message, ToastLength.Short).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Check for device camera
        /// </summary>
        /// <returns></returns>
        private bool IsThereAnAppToTakePictures()
        {
            // MatchDefaultOnly limits the query to activities that accept the default category,
            // which are the ones an implicit StartActivity can launch. A null or empty result
            // means there is no camera app.
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities = Activity.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// New Bundle Creator to handle the navigation through the hamburger menu option
        /// </summary>
        /// <returns></returns>
        private Bundle GetNewFragmentBundle(string tileDestination)
        {
            // Entity and ReqEntity both carry memberNumber, and both types are fixed to D. If
            // memberNumber is empty, MemberNumber, Entity and ReqEntity all hold the empty string.
            string Entity = this.memberNumber;
            string EntityType = "D";
            Bundle result = new Bundle();
            result.PutString("MemberNumber", this.memberNumber);
            result.PutString("Entity", this.memberNumber);
            result.PutString("EntityType", "D");
            result.PutString("ReqEntity", Entity);
            result.PutString("ReqEntityType", EntityType);
            result.PutString("Destination", tileDestination);
            result.PutString("Title", bundleTitle);
            return result;
        }

        //Method that checks that given a string checks that the string is a valid www address and launches web page
        public void goWeb(String website)
        {
            //Change the website by adding the http:// if no tags are available
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            {
                website = "http://" + website;
            }

            //Parse uri and start intent to open browser
            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            var intent = new Intent(Intent.ActionView, uri);

            //Check if the device has web browsers
            var validate = intent.ResolveActivity(Activity.PackageManager);

            // ResolveActivity returns null when no installed app handles the view intent. In that
            // case a toast replaces a launch that would otherwise throw ActivityNotFoundException.
            if (validate != null)
            {
                //Start the activity
                StartActivity(intent);
            }
            else 
            {
                Toast.MakeText(Activity, "No web browsers available.", ToastLength.Short).Show();
            }
        }
    }
}
