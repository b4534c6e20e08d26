/*
 * Shows a benefits menu as a list whose groups are always expanded. Tapping an option clears the
 * matching local records, starts a server sync, and opens the matching screen once the sync
 * reports success. OnCreateView reads the member values from the fragment arguments, builds the
 * adapter and hooks up the list events. OnChildItemClick stores the chosen option in
 * selectedOption, disables the list and passes ShowProgress to each sync call as its callback.
 * ShowProgress shows a spinner on "START"; on a final status it re-enables the list, dismisses the
 * spinner and uses selectedOption to decide which screen, if any, to open.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using System;
using System.Collections.Generic;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using System.Threading;

namespace BelvoTec
{
    public class BenefitsMenuFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// Stays empty when no arguments were passed. It is used only to look up savings balances,
        /// while entity is what the adapter, the sync calls and the opened screens receive.
        /// </summary>
        private string memberNumber = "";
        /// <summary>
        /// Passed to the adapter and every sync call, and sent to opened screens as the
        /// "MemberNumber" extra.
        /// </summary>
        private string entity;
        private string entityType;
        private string reqEntity;
        private string reqEntityType;
        /// <summary>
        /// Shared between the click handler and the ShowProgress callback; ShowProgress reads it to
        /// know which screen a successful sync should open.
        /// </summary>
        private string selectedOption;
        /// <summary>
        /// Short description of the load in progress, appended to the error toast and the tracked
        /// error when a click fails.
        /// </summary>
        private string codeBlock;
        private ExpandableListView benefitsMenuExpandableListView;
        BenefitsMenuListAdapter benefitsMenuListAdapter;
        /// <summary>
        /// Created on "START" and dismissed on a final status; each "START" replaces the previous
        /// reference.
        /// </summary>
        private ProgressDialog progressDialog;
        private View view;

        public BenefitsMenuFragment() {
           
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Any exception while building the view is logged, shown as a toast and tracked when
        /// tracking is enabled. The host Activity is then finished and the view is still returned,
        /// which is null if inflation itself failed.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {

                Log.Debug("BenefitsMenuFragment", "**** OnCreateView() ****");

                view = inflater.Inflate(Resource.Layout.BenefitsMenuFragment, container, false);

                // With no arguments, entity stays null, and null is what the adapter and the sync
                // calls receive.
                if (Arguments != null)
                {
                    memberNumber = Arguments.GetString("MemberNumber");
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity") ;
                    reqEntityType = Arguments.GetString("ReqEntityType");
                }

                benefitsMenuExpandableListView = view.FindViewById<ExpandableListView>(Resource.Id.exlBenefitsMenuList);

                benefitsMenuListAdapter = new BenefitsMenuListAdapter(Activity, entity);

                benefitsMenuExpandableListView.SetAdapter(benefitsMenuListAdapter);

                // Shown in place of the list when the adapter reports no groups.
                benefitsMenuExpandableListView.EmptyView = view.FindViewById<LinearLayout>(Resource.Id.llBenefitsMenuEmptyView);

                benefitsMenuExpandableListView.ChildClick += OnChildItemClick;
                 
                benefitsMenuExpandableListView.GroupExpand += OnGroupItemExpand;
               
                benefitsMenuExpandableListView.GroupCollapse += OnGroupItemCollapse;
                
                // Every group starts expanded; OnGroupItemCollapse keeps them that way.
                for (var i = 0; i < benefitsMenuListAdapter.GroupCount; i++)
                {
                    benefitsMenuExpandableListView.ExpandGroup(i);
                }
                
                return view;
            }
            catch (Exception ex)
            {
                Log.Error("Benefits Menu Fragment :: On Create View", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorBenefitsMenuLoadView, ToastLength.Long).Show();
                
                if(WebProperties.AppCenterErrorTracking){
                    AppCenterManager.TrackError(ex, Errors.ErrorBenefitsMenuLoadView, "");
                }

                Activity.Finish();
                return view;
            }
        }

        /// <summary>
        /// Refreshes the savings shown by the adapter and re-enables the list, which a tap left
        /// disabled before another screen was opened. Groups are expanded again each time the
        /// fragment resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            benefitsMenuListAdapter.RefreshSavings();
            benefitsMenuExpandableListView.Enabled = true;
            Log.Debug("BenefitsMenuFragment", "*** On Resume ***");
            for (var i = 0; i < benefitsMenuListAdapter.GroupCount; i++)
            {
                benefitsMenuExpandableListView.ExpandGroup(i);
            }
        }

        protected void OnChildItemClick (object sender, ExpandableListView.ChildClickEventArgs e)
        {
            try
            {
                // Cleared on every tap so an option without a description reports no text left
                // over from an earlier tap.
                codeBlock = "";
                Log.Debug("BenefitsMenuFragment", benefitsMenuListAdapter.GetOption(e.GroupPosition, e.ChildPosition));
 
                // Blocks further taps until ShowProgress receives a final status. Options that
                // start no sync re-enable the list themselves.
                benefitsMenuExpandableListView.Enabled = false;

                // Get the menu item option
                selectedOption = benefitsMenuListAdapter.GetOption(e.GroupPosition, e.ChildPosition);

                benefitsMenuListAdapter.Track(e.GroupPosition, e.ChildPosition);

                //**********
                //Get Benefits
                //**********
                HipApplication app = (HipApplication)Android.App.Application.Context.ApplicationContext;

                if (selectedOption == "view_benefits")
                {
                    codeBlock = "unable to load the benefits.";

                    // Delete current Benefits and synch with server
                    SolnozaRepository.DeleteBenefits();
                    // ShowProgress is the callback for the sync, so the benefits screen opens only
                    // after it reports "SUCCESS".
                    SyncBenefits.Load(entity, -1, ShowProgress, app.UserName, app.Password);
                    return;
                }

                //**********
                //Get Auths
                //**********
                if (selectedOption == "view_auths")
                {
                    codeBlock = "unable to load the authorisations.";

                    // Delete current Authorisations and synch with server
                    SolnozaRepository.DeleteAuthorisations();
                    SolnozaRepository.DeleteAuthorisationDiagnosesForMember();
                    SolnozaRepository.DeleteAuthorisationProceduresForMember();

                    // Authorisations are requested for the first dependant only. An empty list
                    // throws here, and the catch below shows the toast with this branch's
                    // description and re-enables the list.
                    IList<Dependant> dependants = SolnozaRepository.GetDependants();

                    SyncAuthorisations.LoadAuthorisations(entity, dependants[0].DependantNo, ShowProgress, app.UserName, app.Password);
                    return;
                }

                //**********
                // Get My Savings & Refunds
                //**********
                if (selectedOption == "savings_refunds")
                {
                    codeBlock = "unable to load the savings.";

                    // Get Savings & Refunds
                   
                    var savingsBalances = SolnozaRepository.GetSavingsBalances(memberNumber);
                    // The balance is divided by 100 as a double, which never changes its sign, so
                    // only the sign decides the branch. A balance of 250 gives 2.5 and starts the
                    // sync; 0 gives 0 and shows the message.
                    var savings = savingsBalances.CurrentSavings / 100d;
                    if (savings > 0)
                    {
                            // Unlike the other options, this sync runs on a new thread.
                            // ShowProgress posts its list, dialog and toast work through
                            // RunOnUiThread. An exception thrown inside the thread is not caught
                            // by this method's catch.
                            Thread thread = new Thread(() => SyncSavingsRequest.LoadRefundableClaims(entity, "NEW", 1, ShowProgress, app.UserName, app.Password));
                            thread.Start();
                            
                    }else{
                        // No sync follows, so no final status will re-enable the list; it is
                        // re-enabled here.
                        benefitsMenuExpandableListView.Enabled = true;
                        // Issue message
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "Only available with a positive savings balance.", ToastLength.Long).Show();
                        });
                    } // End savings not positive
                   
                    return;
                }

                //**********
                // My underwritten exclusions
                //**********
                if (selectedOption == "view_excl")
                {
                    // No local records are deleted before the exclusions request.
                    codeBlock = "unable to load the exclusions.";

                    // Get Exc synch with server
                    SyncExclusions.ExclusionRequest(entity, ShowProgress, app.UserName, app.Password);

                    return;
                }

                //**********
                //Get Claims
                //**********
                if (selectedOption == "view_claims")
                {
                    codeBlock = "unable to load the claims.";

                    // Delete current Claims & synch
                    SolnozaRepository.DeleteClaims();
                    SolnozaRepository.DeletePayments();
                    // Claims and payments are both cleared first, so the claims screen shows only
                    // what this sync loads.
                    SyncClaim.LoadClaims(entity, -1, "NEW", 0, ShowProgress, app.UserName, app.Password);
                    return;
                }

                //**********
                //Chronic Medication
                //**********
                if (selectedOption == "chronic_reg")
                {
                    // A dialog follows instead of a sync, so the list is re-enabled at once. There
                    // is no return, but the maternity check below does not match this option.
                    benefitsMenuExpandableListView.Enabled = true;

                    var dialog = new DependantSelectionDialogFragment(entity, "Chronic");

                    dialog.Show(FragmentManager, "DependantSelection");
                }

                //**********
                //Maternity
                //**********
                if (selectedOption == "maternity_reg")
                {
                    benefitsMenuExpandableListView.Enabled = true;
                }

            }
            catch (Exception ex) {
                // Re-enables the list so the menu stays usable after a failed tap. The toast
                // includes codeBlock to name which load failed.
                Log.Error("Benefits Menu Fragment :: On Item selected", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + codeBlock +" "+ Errors.ErrorBenefitsMenuOnChildItemClick, ToastLength.Long).Show();
                benefitsMenuExpandableListView.Enabled = true;
                
                if(WebProperties.AppCenterErrorTracking){
                    AppCenterManager.TrackError(ex, Errors.ErrorBenefitsMenuOnChildItemClick +" "+ codeBlock, "");
                }
            }
        }

        protected void OnGroupItemExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
        {
            
        }

        /// <summary>
        /// A collapsed group is expanded again at once, so groups cannot stay collapsed.
        /// </summary>
        protected void OnGroupItemCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
        {
            benefitsMenuExpandableListView.ExpandGroup(e.GroupPosition);
        }

        /// <summary>
        /// Called by the sync classes with "START" or one of the final statuses "SUCCESS", "DENIED"
        /// or "FAILURE"; any other status is only logged. UI changes are posted with RunOnUiThread
        /// because the call can come from the savings thread.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Log.Debug("BenefitsMenuFragment :: ShowProgress", "Status:" + status + " message:" + message);

            if (status == "START")
            {
                // Activity is null once the fragment is detached; the spinner is then skipped.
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

                        // Looks up the platform's title divider view by name. When the current
                        // theme has none, the lookup yields no view and the colour step is
                        // skipped.
                        int resourceId =
                        Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorPrimary));
                        }
                    });
                }

            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // When the fragment is detached, nothing is updated, not even the list or the
                // dialog.
                if (Activity == null)
                {
                    return;
                }
                Activity.RunOnUiThread(() =>
                    {
                        benefitsMenuExpandableListView.Enabled = true;
                    });
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                //**********
                //Get Savings & Refunds Requests for member
                //**********
                if (selectedOption == "savings_refunds" && status.Equals("SUCCESS"))
                {
                    if (SolnozaRepository.GetSavingRequestCount(entity) > 0)
                    {
                        Intent intent = new Intent(Activity, typeof(SavingRequestsActivity));
                        intent.PutExtra("MemberNumber", entity);
                        StartActivity(intent);
                        return;

                    }
                    else
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "No Savings Refunds Available.", ToastLength.Long).Show();
                        });
                        return;
                    }
                }

                //**********
                //Exclusions
                //**********
                if (selectedOption == "view_excl" && status.Equals("SUCCESS"))
                {
                    // The exclusions screen opens on success; nothing was cleared locally before
                    // this request.
                    Intent intent = new Intent(Activity, typeof(UnderwritingExclusionsActivity));
                    intent.PutExtra("MemberNumber", entity);
                    StartActivity(intent);

                    return;
                }

                //**********
                //Get Claims
                //**********
                if (selectedOption == "view_claims" && status.Equals("SUCCESS"))
                {
                    Intent intent = new Intent(Activity, typeof(ClaimsActivity));
                    intent.PutExtra("MemberNumber", entity);
                    intent.PutExtra("Fragment", "Benefits");

                    StartActivity(intent);
                    return;
                }

                //**********
                //Get Benefits
                //**********
                if (selectedOption == "view_benefits" && status.Equals("SUCCESS"))
                {
                    Intent intent = new Intent(Activity, typeof(BenefitsActivity));
                    intent.PutExtra("MemberNumber", entity);

                    StartActivity(intent);
                    return;
                }

                //**********
                //Get Auths
                //**********
                if (selectedOption == "view_auths" && status.Equals("SUCCESS"))
                {
                    Intent intent = new Intent(Activity, typeof(AuthorisationsActivity));
                    intent.PutExtra("MemberNumber", entity);

                    StartActivity(intent);
                    return;
                }

                //Issue message
                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Activity, message, ToastLength.Long).Show();
                });
            }
        }
    }
}
