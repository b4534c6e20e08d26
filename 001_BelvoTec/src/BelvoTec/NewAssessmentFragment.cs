/*
 * Shows a dependant picker above a swipe view whose page 0 lists self assessments and whose page
 * 1, only when provider search is enabled, lists provider assessments. OnCreateView fills the
 * spinner from the repository, and LoadPageViewer builds each page's expandable list. Each spinner
 * selection reloads both lists for the chosen dependant through shared fields. Picking a
 * self-assessment group enables New/Continue, which opens SelfAssessmentHintDialog; its OK calls
 * back into LoadSelfAssessment, whose progress callbacks drive a dialog and, on success, open the
 * questions activity. OnResume refreshes the lists once after that activity returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Web.Service.Mobile.WebSync;
using static Web.Service.Mobile.WebSync.HipService;
using Database.SQLite.Mobile.DataAccess;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;

namespace BelvoTec
{
    public class NewAssessmentFragment : SlideTabFragment
    {

        /// <summary>
        /// Root of the inflated tab layout, returned by OnCreateView from both its normal path and
        /// its error path.
        /// </summary>
        View view;

        /// <summary>
        /// Member number, copied from the Entity argument; it is passed with the dependant number
        /// when a single dependant is looked up.
        /// </summary>
        string memberNumber = "";

        /// <summary>
        /// Sentinel value; while it stays -999, OnCreateView loads every dependant rather than one,
        /// and this class never assigns it another value.
        /// </summary>
        int DependantNo = -999;

        /// <summary>
        /// Member entity from the Entity argument; it is sent as MemberNumber, Entity and ReqEntity
        /// to the provider search and questions screens and passed to the assessment download.
        /// </summary>
        string entity;

        /// <summary>
        /// Type and requesting-entity values read from the arguments; the outgoing intents use the
        /// fixed type "D" rather than these.
        /// </summary>
        string entityType;

        string reqEntity;

        string reqEntityType;

        /// <summary>
        /// ToString text of the provider-assessment child last clicked, sent as the Discipline
        /// extra to the provider search.
        /// </summary>
        string selectedDiscipline;

        /// <summary>
        /// Dependant whose assessments are shown; it starts from the DependantNo argument, changes
        /// on each spinner selection, and is used by every repository query and download here.
        /// </summary>
        int selectedDep;

        SlidingTabScrollView SlidingTabScrollView;
        ViewPager ViewPager;


        /// <summary>
        /// Provider-assessment list on page 1; it is only assigned when provider search is enabled,
        /// which is also the only case in which LoadDependantAssessmetns touches it.
        /// </summary>
        protected ExpandableListView assessmentListView;

        protected ExpandableListView selfAssessmentListView;

        /// <summary>
        /// Both adapters are replaced with new instances, not updated, each time a dependant's
        /// lists load.
        /// </summary>
        private AssessmentListAdaptor assessmentListAdaptor;

        private SelfAssessmentListAdaptor selfAssessmentListAdaptor;

        LinearLayout wellnessResultButtonLinearLayout;
        LinearLayout colorSeparator;

        /// <summary>
        /// Latest lists fetched for selectedDep; they are overwritten by LoadPageViewer and by each
        /// reload.
        /// </summary>
        IList<Assessment> Assessments;
        IList<Assessment> SelfAssessments;

        /// <summary>
        /// Header text views showing the first assessment's section name and description, blanked
        /// on reload when the list is empty.
        /// </summary>
        TextView SectionNameTextView;
        TextView SectionDescriptionTextView;

        TextView SelfSectionNameTextView;
        TextView SelfSectionDescriptionTextView;


        /// <summary>
        /// Stays disabled until a provider-assessment child is clicked; a group collapse or a
        /// reload disables it again.
        /// </summary>
        Button FindProvidersButton;
        /// <summary>
        /// Disabled until a self-assessment group is clicked; its label switches between New
        /// Assessment and Continue Assessment according to that group's open assessment number.
        /// </summary>
        Button NewContinueButton;

        /// <summary>
        /// Spinner items built from the dependants; the position in ItemSelectedHandler indexes
        /// this adapter.
        /// </summary>
        private ArrayAdapter<DependantName> adapter;
        private Spinner dependantsSpinner;

        /// <summary>
        /// Spinner dialog shared by both progress callbacks; it is created on START and dismissed
        /// on a final status.
        /// </summary>
        private ProgressDialog progressDialog;

        /// <summary>
        /// Group last clicked in the self list, together with its adapter position below.
        /// LoadSelfAssessment and both progress callbacks read it, and NewContinueButton is enabled
        /// only by a group click, so one is always set before the button can be used.
        /// </summary>
        private Assessment selectedSelfAssessment = null;

        private int selectedSelfAssessmentPos;

        /// <summary>
        /// Set when a questions activity is started, so that the next OnResume reloads both lists
        /// and then clears it.
        /// </summary>
        private bool SelfAssessmentStarted = false;

        // Default Constructor
        public NewAssessmentFragment()
        {

        }

        //OnCreate
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {

                // Arguments may be absent; then entity and memberNumber keep their defaults and
                // selectedDep stays 0.
                if (Arguments != null)
                {
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                    selectedDep = Arguments.GetInt("DependantNo");

                    memberNumber = entity;
                }

                //cache os does not clear blank view page alternative
                view = inflater.Inflate(Resource.Layout.SlideTabLayout, null);

                //SlideTabLayout
                this.SlidingTabScrollView = view.FindViewById<SlidingTabScrollView>(Resource.Id.sliding_tabs);
                ViewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);

                // The titles decide the page count: one page normally and two with provider search
                // on. LoadPageViewer builds the pages by position in this same order.
                var TitleList = new List<string>();
                TitleList.Add("Self Assessments");
                if (WebProperties.includeProviderSearch) {
                    TitleList.Add("Provider Assessments");
                }

                ViewPager.Adapter = new SlidingTabPagerAdapter(this, TitleList);
                this.SlidingTabScrollView.ViewPager = ViewPager;

                // get dependants
                IList<Dependant> dependants;
                // While the sentinel is in place, all dependants are listed; otherwise only this
                // member's single dependant is fetched, with its number widened to long through a
                // string round trip.
                if (DependantNo == -999)
                {
                    dependants = SolnozaRepository.GetDependants();
                } else
                {
                    dependants = new List<Dependant>() { SolnozaRepository.GetDependant(memberNumber, Int64.Parse(DependantNo.ToString())) };
                }

                dependantsSpinner = view.FindViewById<Spinner>(Resource.Id.dependants_spinner);
                IList<DependantName> dependantNames = new List<DependantName>();
                var selectedPos = 0;
                // Builds forename-and-surname labels and remembers where selectedDep sits. For
                // example, dependants numbered 0, 1 and 2 with selectedDep 2 give selectedPos 2;
                // no match leaves 0, and with duplicate numbers the last match wins.
                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantNames.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                    if (dependants[i].DependantNo == selectedDep)
                    {
                        selectedPos = i;
                    }
                }
                
                adapter = new ArrayAdapter<DependantName>(Activity, Android.Resource.Layout.SimpleSpinnerItem, dependantNames);

                dependantsSpinner.Adapter = adapter;
                // Attached before the starting selection is set; every selection event reloads
                // both lists for the chosen dependant.
                dependantsSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ItemSelectedHandler);
                dependantsSpinner.SetSelection(selectedPos);

                return view;

            }
            catch (Exception exception)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorNewAssessmentFragmentLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(exception, Errors.ErrorNewAssessmentFragmentLoadView, "");
                }
                Activity.Finish();
                return view;
            }
        }

        /// <summary>
        /// Builds the page for a pager position. Position 0 is self assessments; any other position
        /// is provider assessments, which exist only with provider search on, and null is returned
        /// otherwise. Each call inflates a fresh layout, adds it to the container and rewires the
        /// shared list, text-view and button fields to the new views.
        /// </summary>
        public override View LoadPageViewer(ViewGroup container, int position)
        {
            try
            {
                HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

                if (position == 0)
                {
                    int layout = Resource.Layout.SelfAssessmentListExpandable;
                    // get self assessments
                    SelfAssessments = SolnozaRepository.GetSelfAssessments(selectedDep);
                    View view = LayoutInflater.From(container.Context).Inflate(layout, container, false);
                    container.AddView(view);
                    this.selfAssessmentListView = (ExpandableListView)view.FindViewById(Resource.Id.assessmentListViewExpandable);

                    // Set the ExpandableListView headers
                    this.selfAssessmentListView.SetGroupIndicator(null);
                    // Group clicks choose a self assessment; the child-click and collapse handlers
                    // wired here have empty bodies.
                    this.selfAssessmentListView.ChildClick += SelfAssessmentListView_ChildClick;
                    this.selfAssessmentListView.GroupCollapse += SelfAssessmentListView_OnGroupItemCollapse;
                    this.selfAssessmentListView.GroupClick += SelfAssessmentListView_GroupClick;

                    SelfSectionNameTextView = view.FindViewById<TextView>(Resource.Id.SectionName);
                    SelfSectionDescriptionTextView = view.FindViewById<TextView>(Resource.Id.SectionDescription);

                    // Headers come from the first assessment only; an empty list leaves the
                    // layout's own text.
                    if (SelfAssessments.Count > 0)
                    {

                        SelfSectionNameTextView.SetText(SelfAssessments[0].AssessmentSectionName, TextView.BufferType.Normal);
                        SelfSectionDescriptionTextView.SetText(SelfAssessments[0].AssessmentSectionDescription, TextView.BufferType.Normal);
                    }

                    //Set our custom BaseExpandableListAdapter for the self assessments
                    this.selfAssessmentListAdaptor = new SelfAssessmentListAdaptor(Activity, SelfAssessments);
                    this.selfAssessmentListView.SetAdapter(this.selfAssessmentListAdaptor);

                    NewContinueButton = view.FindViewById<Button>(Resource.Id.NewContinueButton);
                    // Kept disabled until a group click, because LoadSelfAssessment reads
                    // selectedSelfAssessment.
                    NewContinueButton.Enabled = false;

                    NewContinueButton.Click += delegate
                    {
                        // Alert Dialog for notification for risk rating
                        var message = "Please note, all information submitted in this Self Service Health Risk Assessment will be used to determined your Risk Rating. The information will be securely stored in our database and will never be shared with unauthorized 3rd parties.";
                        // This Source string must match exactly what SelfAssessmentHintDialog
                        // compares against, or its OK button will not call LoadSelfAssessment and
                        // no Cancel button is shown.
                        var dialog = new SelfAssessmentHintDialog(this, "NewAssesssmentFragment", message);
                        dialog.Show(FragmentManager, "selfAssessmentHintDialog");
                    };

                    return view;
                } else
                {
                    if (WebProperties.includeProviderSearch)
                    {
                        int layout = Resource.Layout.AssessmentListExpandable;
                        // get managed assessments
                        Assessments = SolnozaRepository.GetProviderAssessments(selectedDep);
                        View view = LayoutInflater.From(container.Context).Inflate(layout, container, false);
                        container.AddView(view);
                        this.assessmentListView = (ExpandableListView)view.FindViewById(Resource.Id.assessmentListViewExpandable);

                        // Set the ExpandableListView headers
                        this.assessmentListView.SetGroupIndicator(null);
                        // Child clicks choose a discipline and enable the search button;
                        // collapsing a group disables it.
                        this.assessmentListView.ChildClick += AssessmentListView_ChildClick;
                        this.assessmentListView.GroupCollapse += AssessmentListView_OnGroupItemCollapse;

                        SectionNameTextView = view.FindViewById<TextView>(Resource.Id.SectionName);
                        SectionDescriptionTextView = view.FindViewById<TextView>(Resource.Id.SectionDescription);

                        if (Assessments.Count > 0)
                        {

                            SectionNameTextView.SetText(Assessments[0].AssessmentSectionName, TextView.BufferType.Normal);
                            SectionDescriptionTextView.SetText(Assessments[0].AssessmentSectionDescription, TextView.BufferType.Normal);
                        }

                        //Set our custom BaseExpandableListAdapter for the managed assessments
                        this.assessmentListAdaptor = new AssessmentListAdaptor(Activity, Assessments);
                        this.assessmentListView.SetAdapter(this.assessmentListAdaptor);

                        wellnessResultButtonLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.wellnessResultLinearLayout);
                        colorSeparator = view.FindViewById<LinearLayout>(Resource.Id.colorSeparator);

                        if (!WebProperties.includeProviderSearch)
                        {
                            wellnessResultButtonLinearLayout.Visibility = ViewStates.Gone;
                            colorSeparator.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            wellnessResultButtonLinearLayout.Visibility = ViewStates.Visible;
                            colorSeparator.Visibility = ViewStates.Visible;
                        }

                        FindProvidersButton = view.FindViewById<Button>(Resource.Id.FindProvidersButton);
                        FindProvidersButton.Enabled = false;

                        FindProvidersButton.Click += delegate
                        {
                            // Opens the provider search inside FragmentContainerActivity; the
                            // entity is sent as member, entity and requesting entity, both types
                            // are set to D, and the chosen discipline is included.
                            var intent = new Intent(Activity, typeof(FragmentContainerActivity));
                            Bundle extras = new Bundle();
                            extras.PutString("MemberNumber", entity);
                            extras.PutString("Entity", entity);
                            extras.PutString("EntityType", "D");
                            extras.PutString("ReqEntity", entity);
                            extras.PutString("ReqEntityType", "D");
                            extras.PutString("Destination", "ProviderSearch");
                            extras.PutString("Title", "NETWORK PROVIDER SEARCH");
                            extras.PutString("Source", "ASSESSMENT");
                            extras.PutString("Discipline", this.selectedDiscipline);
                            intent.PutExtras(extras);
                            StartActivity(intent);
                            return;
                        };

                        return view;
                    } else
                    {
                        return null;
                    }
                }


            }
            catch (Exception exception)
            {
               Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorNewAssessmentFragmentLoadPageViewer, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(exception, Errors.ErrorNewAssessmentFragmentLoadPageViewer, "");
                }
                Activity.Finish();
                return null;
            }

        }       

        /// <summary>
        /// Maps the spinner position to its dependant through the adapter, stores that number in
        /// selectedDep, then reloads both lists.
        /// </summary>
        public void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            DependantName selectedDependantName = adapter.GetItem(args.Position);
            this.selectedDep = selectedDependantName.DependantNo;
            LoadDependantAssessmetns();
        }

        /// <summary>
        /// Re-queries both lists for selectedDep, swaps in new adapters, blanks the headers when a
        /// list is empty and disables both action buttons, because any earlier selection belonged
        /// to the previous dependant. It writes to views assigned in LoadPageViewer, so those pages
        /// must already exist; the provider part runs only with provider search on, the same
        /// condition under which page 1 is built.
        /// </summary>
        private void LoadDependantAssessmetns()
        {
            try
            {
                if (WebProperties.includeProviderSearch)
                {
                    Assessments = SolnozaRepository.GetProviderAssessments(selectedDep);

                    if (Assessments.Count > 0)
                    {

                        SectionNameTextView.SetText(Assessments[0].AssessmentSectionName, TextView.BufferType.Normal);
                        SectionDescriptionTextView.SetText(Assessments[0].AssessmentSectionDescription, TextView.BufferType.Normal);
                    }
                    else
                    {
                        SectionNameTextView.SetText("", TextView.BufferType.Normal);
                        SectionDescriptionTextView.SetText("", TextView.BufferType.Normal);
                    }

                    //Set our custom BaseExpandableListAdapter for the managed assessments
                    this.assessmentListAdaptor = new AssessmentListAdaptor(Activity, Assessments);
                    this.assessmentListView.SetAdapter(this.assessmentListAdaptor);

                    FindProvidersButton.Enabled = false;
                }

                // SelfAssessment code
                SelfAssessments = SolnozaRepository.GetSelfAssessments(selectedDep);

                if (SelfAssessments.Count > 0)
                {

                    SelfSectionNameTextView.SetText(SelfAssessments[0].AssessmentSectionName, TextView.BufferType.Normal);
                    SelfSectionDescriptionTextView.SetText(SelfAssessments[0].AssessmentSectionDescription, TextView.BufferType.Normal);
                }
                else
                {
                    SelfSectionNameTextView.SetText("", TextView.BufferType.Normal);
                    SelfSectionDescriptionTextView.SetText("", TextView.BufferType.Normal);
                }


                //Set our custom BaseExpandableListAdapter for the self assessments
                this.selfAssessmentListAdaptor = new SelfAssessmentListAdaptor(Activity, SelfAssessments);
                this.selfAssessmentListView.SetAdapter(this.selfAssessmentListAdaptor);

                // Resets the label that a group click may have changed.
                NewContinueButton.Text = "New/Continue";
                NewContinueButton.Enabled = false;


            }
            catch (Exception exception)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorNewAssessmentFragmentLoadDependantAssessmet, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(exception, Errors.ErrorNewAssessmentFragmentLoadDependantAssessmet, "");
                }
                Activity.Finish();
            }
        }

        /// <summary>
        /// Marks the row selected, enables the search button and stores the child's ToString text
        /// as the discipline.
        /// </summary>
        private void AssessmentListView_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            e.ClickedView.Selected = true;
            this.FindProvidersButton.Enabled = true;
            selectedDiscipline = this.assessmentListAdaptor.GetChild(e.GroupPosition, e.ChildPosition).ToString();
        }

        /// <summary>
        /// Collapsing clears the ready state, though selectedDiscipline keeps its last value until
        /// the next child click.
        /// </summary>
        protected void AssessmentListView_OnGroupItemCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
        {
            this.FindProvidersButton.Enabled = false;
        }

        /// <summary>
        /// Records the group's assessment and position; the success callback uses the position to
        /// update that adapter row. An OpenWellnessAssessmentNo of 0 selects the new-assessment
        /// path both here and in LoadSelfAssessment, and any other value selects the continue path.
        /// </summary>
        private void SelfAssessmentListView_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            selectedSelfAssessment = this.selfAssessmentListAdaptor.GetAssessment(e.GroupPosition);
            selectedSelfAssessmentPos = e.GroupPosition;
            e.ClickedView.Selected = true;

            if (selectedSelfAssessment.OpenWellnessAssessmentNo == 0)
            {
                NewContinueButton.Text = "New Assessment";
            } else
            {
                NewContinueButton.Text = "Continue Assessment";
            }

            NewContinueButton.Enabled = true;

        }

        private void SelfAssessmentListView_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            
        }

        protected void SelfAssessmentListView_OnGroupItemCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
        {
            
        }


        /// <summary>
        /// Called from the hint dialog's OK. With OpenWellnessAssessmentNo 0 it has
        /// SyncNewWellnesAssessment create an assessment dated today; otherwise it loads the open
        /// one by its number. Both calls pass the signed-in user's name and password and a progress
        /// callback on this fragment. It relies on a group click having set selectedSelfAssessment.
        /// </summary>
        public void LoadSelfAssessment ()
        {
            try
            {

                HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

                if (selectedSelfAssessment.OpenWellnessAssessmentNo == 0)
                {
                    // Day, month and four-digit year with no separators, using the invariant
                    // culture so the digits do not depend on the device locale.
                    var selectedDate = DateTime.Now.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
                    SyncNewWellnesAssessment.LoadNewAssessment(entity, selectedDep, selectedSelfAssessment.AssessmentType, 1, selectedDate,
                         new HipService.ShowProgress(LoadNewAssessmentProgress), hipApplication.UserName, hipApplication.Password);
                }
                else
                {
                    SyncNewWellnesAssessment.LoadOpenAssessment(entity, selectedDep, selectedSelfAssessment.AssessmentType, selectedSelfAssessment.OpenWellnessAssessmentNo, 1,
                         new HipService.ShowProgress(LoadOpenAssessmentProgress), hipApplication.UserName, hipApplication.Password);
                }

            }
            catch (Exception exception)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorNewAssessmentFragmentLoadSelfAssessment, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(exception, Errors.ErrorNewAssessmentFragmentLoadSelfAssessment, "");
                }
                Activity.Finish();
            }

        }

        /// <summary>
        /// Progress callback for creating an assessment. START shows a non-cancelable spinner;
        /// SUCCESS, DENIED or FAILURE dismisses it, and any other status is ignored. All view work
        /// is posted through RunOnUiThread and skipped when Activity is null, as it is once the
        /// fragment is detached.
        /// </summary>
        public void LoadNewAssessmentProgress (string status, string message, object returnedObject)
        {

            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Creating New Assessment");
                        progressDialog.SetMessage("Creating New Assessment");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Set Customization of the Progress dialog
                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.medGreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null && Activity != null)
                {
                    // The dismissal is handed to RunOnUiThread before the toast or navigation
                    // below, so it runs first.
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        // DENIED and FAILURE show the callback's message as a toast.
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(Activity, message, ToastLength.Long).Show();
                        }

                        if (status == "SUCCESS")
                        {
                            // Update the assessment to show continue
                            var openWellnessAssessment = SolnozaRepository.GetWellnessOpenAssessmentByDependantNo(selectedDep);                            
                            var assessment = SolnozaRepository.GetSelfAssessmentForDependant(selectedSelfAssessment.AssessmentType, selectedDep);
                            assessment.OpenWellnessAssessmentNo = openWellnessAssessment.WellnessAssessmentNo;
                            SolnozaRepository.SaveAssessment(assessment);
                            selfAssessmentListAdaptor.SetAssessmentNo(selectedSelfAssessmentPos, openWellnessAssessment.WellnessAssessmentNo);

                            // Tells OnResume to reload once the questions screen closes.
                            SelfAssessmentStarted = true;


                            // Opens the questions screen with the member, dependant, assessment
                            // type and name and the new open number; the entity types are fixed to
                            // D, as in the provider search.
                            var intent = new Intent(Activity, typeof(SelfAssessmentQuestionsActivity));
                            intent.PutExtra("MemberNumber", entity);
                            intent.PutExtra("Entity", entity);
                            intent.PutExtra("EntityType", "D");
                            intent.PutExtra("ReqEntity", entity);
                            intent.PutExtra("ReqEntityType", "D");
                            intent.PutExtra("SelectedDep", selectedDep);
                            intent.PutExtra("AssessmentType", selectedSelfAssessment.AssessmentType);
                            intent.PutExtra("AssessmentName", selectedSelfAssessment.AssessmentName);
                            intent.PutExtra("OpenWellnessAssessmentNo", assessment.OpenWellnessAssessmentNo);

                            StartActivity(intent);
                        }                        

                    });
                }
            }

        }

        /// <summary>
        /// Same flow as LoadNewAssessmentProgress, but with a Loading title and no repository
        /// update; the selected assessment already carries its open number, which is passed on
        /// unchanged.
        /// </summary>
        public void LoadOpenAssessmentProgress(string status, string message, object returnedObject)
        {
            
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Loading Assessment");
                        progressDialog.SetMessage("Loading Assessment");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Set Customization of the Progress dialog
                        int titleDividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.medGreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null && Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(Activity, message, ToastLength.Long).Show();
                        }

                        if (status == "SUCCESS")
                        {
                            
                            SelfAssessmentStarted = true;


                            var intent = new Intent(Activity, typeof(SelfAssessmentQuestionsActivity));
                            intent.PutExtra("MemberNumber", entity);
                            intent.PutExtra("Entity", entity);
                            intent.PutExtra("EntityType", "D");
                            intent.PutExtra("ReqEntity", entity);
                            intent.PutExtra("ReqEntityType", "D");
                            intent.PutExtra("SelectedDep", selectedDep);
                            intent.PutExtra("AssessmentType", selectedSelfAssessment.AssessmentType);
                            intent.PutExtra("AssessmentName", selectedSelfAssessment.AssessmentName);
                            intent.PutExtra("OpenWellnessAssessmentNo", selectedSelfAssessment.OpenWellnessAssessmentNo);

                            StartActivity(intent);
                        }

                    });
                }
            }

        }

        /// <summary>
        /// Runs the deferred reload only after a questions activity was started from here, then
        /// clears the flag so ordinary resumes do not refetch.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (SelfAssessmentStarted)
            {
                LoadDependantAssessmetns();
                SelfAssessmentStarted = false;
            }
        }


    }
}
