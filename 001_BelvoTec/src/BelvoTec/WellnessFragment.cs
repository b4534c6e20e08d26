/*
 * Shows a member's wellness results as an expandable list, filtered by the dependant picked in a
 * spinner. It also offers navigation to the available assessments and to the assessment history.
 * OnCreateView reads the entity values from the fragment arguments, loads the results for
 * dependant 0, fills the spinner from the local repository and wires both buttons. Choosing a
 * spinner entry stores the dependant in selectedDep and reloads the results for it. The history
 * button first runs a background sync and opens the history screen only when ShowProgress receives
 * SUCCESS; both navigations pass selectedDep.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	public class WellnessFragment : Android.App.Fragment
	{
	    private string memberNumber = "";
	    /// <summary>
	    /// -999 means no single dependant was chosen, so the spinner lists all stored dependants.
	    /// Any other value limits the spinner to that one dependant of memberNumber.
	    /// </summary>
	    private int DependantNo = -999;

		private ArrayAdapter<DependantName> adapter;
        protected WellnessResultListAdapter wellnessResultListAdapter;
		protected ExpandableListView wellnessResultListView;
		protected IList<WellnessResult> wellnessResults;

		private Spinner dependantsSpinner;
		private string entity;
		private string entityType;
		private string reqEntity;
		private string reqEntityType;
		/// <summary>
		/// Dependant whose results are shown and which both buttons pass on. It is 0 until
		/// ItemSelectedHandler sets it.
		/// </summary>
		private int selectedDep;
		private View view;
		private Button viewAssessmentHistoryButton;

		public WellnessFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
		    try
		    {
		        view = inflater.Inflate(Resource.Layout.activity_wellness, null);
		        wellnessResultListView = view.FindViewById<ExpandableListView>(Resource.Id.mainResultListView);
		        // Passing null removes the default expand and collapse arrow from the group rows.
		        wellnessResultListView.SetGroupIndicator(null);

		        // Without arguments the entity fields stay null and memberNumber stays empty.
		        if (this.Arguments != null)
		        {
		            entity = this.Arguments.GetString("Entity");
		            entityType = this.Arguments.GetString("EntityType");
		            reqEntity = this.Arguments.GetString("ReqEntity");
		            reqEntityType = this.Arguments.GetString("ReqEntityType");
		            memberNumber = entity;
		        }

		        // Results for dependant 0 are shown until the spinner reports a selection.
		        wellnessResults = SolnozaRepository.GetWellnessResults(0);
		        this.wellnessResultListAdapter = new WellnessResultListAdapter(this.Activity, this.wellnessResults);
		        this.wellnessResultListView.SetAdapter(this.wellnessResultListAdapter);

		        Button viewAssessmentsButton = view.FindViewById<Button>(Resource.Id.assessmentTypeTestsButton);
		        viewAssessmentHistoryButton = view.FindViewById<Button>(Resource.Id.viewAssessmentHistoryButton);

		        // Opens the container activity with Destination "Assessment". EntityType is always
		        // "D", while the requester values are passed through unchanged.
		        viewAssessmentsButton.Click += (a, b) =>
		        {
		            Intent intent = new Intent(this.Activity, typeof(FragmentContainerActivity));
		            Bundle args = new Bundle();
		            args.PutString("MemberNumber", entity);
		            args.PutString("Entity", entity);
		            args.PutString("EntityType", "D");
		            args.PutString("ReqEntity", reqEntity);
		            args.PutString("ReqEntityType", reqEntityType);
		            args.PutString("Destination", "Assessment");
		            args.PutString("Title", "AVAILABLE ASSESSMENTS");
		            args.PutInt("DependantNo", this.selectedDep);

		            intent.PutExtras(args);
		            StartActivity(intent);
		        };

		        viewAssessmentHistoryButton.Click += (a, b) =>
		        {
		            // The button stays disabled until ShowProgress gets a final status, so a
		            // second tap does not start another load.
		            viewAssessmentHistoryButton.Enabled = false;
		            LoadAssessmentHistory();
                };

		        IList<Dependant> dependants;
		        if (this.DependantNo == -999)
		        {
		            dependants = SolnozaRepository.GetDependants();
		        }
		        else
		        {
		            dependants = new System.Collections.Generic.List<Dependant>();
		            // The int is converted to long by formatting it as text and parsing it back;
		            // for example 3 becomes "3" and then 3L.
		            dependants.Add(SolnozaRepository.GetDependant(memberNumber, long.Parse(this.DependantNo.ToString())));
		        }

		        dependantsSpinner = view.FindViewById<Spinner>(Resource.Id.dependantsSpinner);
		        System.Collections.Generic.IList<DependantName> dependantsArray = new System.Collections.Generic.List<DependantName>();
		        for (int i = 0; i < dependants.Count; i++)
		        {
		            // Each entry keeps the dependant number together with a "Forename Surname"
		            // label, so ItemSelectedHandler can recover the number from the selected
		            // position.
		            dependantsArray.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
		        }

		        adapter = new ArrayAdapter<DependantName>(this.Activity,
		            Android.Resource.Layout.SimpleSpinnerItem, dependantsArray);

		        dependantsSpinner.Adapter = adapter;
		        dependantsSpinner.ItemSelected += (new EventHandler<AdapterView.ItemSelectedEventArgs>(ItemSelectedHandler));

		        return view;
		    }
		    catch (System.Exception e)
		    {
		        // On failure the error is logged and shown, and the history button is re-enabled.
		        // The user is then returned to MetroTileActivity, where ReorderToFront brings an
		        // existing instance forward instead of creating another.
		        Log.Error("Wellness Fragment :: On Create View", e.Message, e);
		        Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorWellnessFragmentLoadView, ToastLength.Long).Show();
		        if (viewAssessmentHistoryButton != null) viewAssessmentHistoryButton.Enabled = true;
		        if (WebProperties.AppCenterErrorTracking == true)
		        {
		            AppCenterManager.TrackError(e, Errors.ErrorWellnessFragmentLoadView, "");
		        }
		        Intent intent = new Intent(this.Activity, typeof(MetroTileActivity));
		        intent.SetFlags(ActivityFlags.ReorderToFront);
		        this.StartActivity(intent);
		        this.Activity.Finish();
		        return view;
            }
		}

		private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
		{
            // The spinner position maps directly to the dependant list built in OnCreateView. A
            // new results adapter replaces the old one rather than updating it.
            DependantName item = adapter.GetItem(args.Position);
		    this.selectedDep = item.DependantNo;
            wellnessResults = SolnozaRepository.GetWellnessResults(this.selectedDep);
            this.wellnessResultListAdapter = new WellnessResultListAdapter(this.Activity, this.wellnessResults);
            this.wellnessResultListView.SetAdapter(this.wellnessResultListAdapter);
        }

        private void LoadAssessmentHistory()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
            
            // The sync result arrives through ShowProgress, which opens the history screen on
            // success.
            SyncWellnesAssessments.LoadAssessmentHistory(entity, ShowProgress, hipApplication.UserName, hipApplication.Password);
        }

        private ProgressDialog progressDialog;
        /// <summary>
        /// START shows a non-cancelable spinner; SUCCESS, DENIED and FAILURE dismiss it and
        /// re-enable the history button. Each step checks Activity, which is null once the fragment
        /// is detached, so a late callback does no UI work in that case.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this.Activity);
                        progressDialog.SetTitle("Loading Assessment History");
                        progressDialog.SetMessage("Loading Assessment History");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // The divider id may not be found on the platform, in which case the null
                        // check skips recolouring it.
                        int resID = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resID);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.app_red));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null && this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                if (this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        viewAssessmentHistoryButton.Enabled = true;
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
                        }
                        if (status == "SUCCESS")
                        {
                            Intent intent = new Intent(this.Activity, typeof(FragmentContainerActivity));
                            Bundle args = new Bundle();
                            args.PutString("MemberNumber", entity);
                            args.PutString("Entity", entity);
                            args.PutString("EntityType", "D");
                            args.PutString("ReqEntity", reqEntity);
                            args.PutString("ReqEntityType", reqEntityType);
                            args.PutString("Destination", "AssessmentHistory");
                            args.PutString("Title", "HISTORY ASSESSMENTS");
                            // The history screen receives the same entity values as the
                            // assessments button, but with Destination "AssessmentHistory".
                            args.PutInt("DependantNo", this.selectedDep);
                            intent.PutExtras(args);
                            StartActivity(intent);
                        }
                    });
                }
            }
        }
    }
}
