/*
 * Lists the assessments of a chosen dependant in an expandable list and lets the user pick an item
 * to start a provider search. OnCreateView reads the entity and dependant number from the fragment
 * arguments, loads that dependant's assessments, shows the first one's section name and
 * description, and fills a spinner with dependants. Choosing another dependant reloads the list
 * and replaces the adapter. Clicking a child enables the search button and records that child as
 * the discipline, and collapsing a group disables the button again. The button opens
 * FragmentContainerActivity with the entity and that discipline, and any load failure finishes the
 * hosting activity.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	public class AssessmentFragment : Fragment
	{
		protected ExpandableListView assessmentListView;
		private AssessmentListAdaptor assessmentListAdaptor;
        private Button FindProvidersButton;
		private ArrayAdapter<DependantName> adapter;

		private Spinner dependantsSpinner;

		/// <summary>
		/// Copied from the Entity argument and used as the member key when a single dependant is
		/// fetched.
		/// </summary>
		private string memberNumber = "";


		private string entity;
		private string entityType;
		private string reqEntity;
		private string reqEntityType;

		private string selectedDiscipline;
		/// <summary>
		/// -999 means no fixed dependant: the spinner then lists every dependant from the
		/// repository. Any other value limits the spinner to that one dependant.
		/// </summary>
		private int DependantNo = -999;
		/// <summary>
		/// The dependant whose assessments are shown. It starts from the DependantNo argument,
		/// which Bundle.GetInt returns as 0 when the key is absent, and is then replaced by each
		/// spinner choice.
		/// </summary>
		private int selectedDep;

        private IList<Assessment> Assessments;
		private TextView SectionNameTextView;
		private TextView SectionDescriptionTextView;

        private View view;
        
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

            try
            {
                view = inflater.Inflate(Resource.Layout.assessment_tool, null);

                if (Arguments != null)
                {
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                    selectedDep = Arguments.GetInt("DependantNo");
                    memberNumber = entity;
                }

                assessmentListView = (ExpandableListView)view.FindViewById(Resource.Id.assessmentListView);
                // A null indicator removes the default expand arrow from the groups.
                assessmentListView.SetGroupIndicator(null);
                assessmentListView.ChildClick += new EventHandler<ExpandableListView.ChildClickEventArgs>(AssessmentListView_ChildClick);
                assessmentListView.GroupCollapse += new EventHandler<ExpandableListView.GroupCollapseEventArgs>(OnGroupItemCollapse);

                SectionNameTextView = view.FindViewById<TextView>(Resource.Id.sectionNameTextView);
                SectionDescriptionTextView = view.FindViewById<TextView>(Resource.Id.sectionDescriptionTextView);

                // The section heading comes from the first assessment. When the list is empty, the
                // text views keep whatever the layout gives them.
                Assessments = SolnozaRepository.GetAssessments(selectedDep);
                if (Assessments.Count > 0)
                {
                    SectionNameTextView.SetText(Assessments[0].AssessmentSectionName, TextView.BufferType.Normal);
                    SectionDescriptionTextView.SetText(Assessments[0].AssessmentSectionDescription, TextView.BufferType.Normal);
                }

                assessmentListAdaptor = new AssessmentListAdaptor(Activity, Assessments);
                assessmentListView.SetAdapter(assessmentListAdaptor);
               
                FindProvidersButton = view.FindViewById<Button>(Resource.Id.findProvidersButton);
                // Stays disabled until a child is clicked, because selectedDiscipline has no value
                // before then.
                FindProvidersButton.Enabled = false;
                // The entity is sent as member number, entity and requesting entity, both entity
                // types are fixed to "D", and Source marks the search as coming from the
                // assessment screen.
                FindProvidersButton.Click += (a, b) => {
                    Intent intent = new Intent(Activity, typeof(FragmentContainerActivity));
                    Bundle extras2 = new Bundle();
                    extras2.PutString("MemberNumber", entity);
                    extras2.PutString("Entity", entity);
                    extras2.PutString("EntityType", "D");
                    extras2.PutString("ReqEntity", entity);
                    extras2.PutString("ReqEntityType", "D");
                    extras2.PutString("Destination", "ProviderSearch");
                    extras2.PutString("Title", "NETWORK PROVIDER SEARCH");
                    extras2.PutString("Source", "ASSESSMENT");
                    extras2.PutString("Discipline", selectedDiscipline);
                    intent.PutExtras(extras2);
                    StartActivity(intent);
                };

                //************  DEPENDANT SPINNER ***********
                IList<Dependant> deps;
                if (DependantNo == -999)
                    deps = SolnozaRepository.GetDependants();
                else
                {
                    deps = new List<Dependant>();
                    // Turns the int into the long that GetDependant takes by going through its
                    // text form.
                    deps.Add(SolnozaRepository.GetDependant(memberNumber, long.Parse(DependantNo.ToString())));

                }

                dependantsSpinner = view.FindViewById<Spinner>(Resource.Id.assessmentDependantSpinner);

                IList<DependantName> deps2 = new List<DependantName>();
                int index = 0;
                // Builds "Forename Surname" labels and finds the position of selectedDep. If no
                // dependant matches, index stays 0 and the first entry is selected.
                for (int i = 0; i < deps.Count; i++)
                {
                    deps2.Add(new DependantName(deps[i].DependantNo, deps[i].Forename + " " + deps[i].Surname));
                    if (deps[i].DependantNo == selectedDep)
                        index = i;
                }

                adapter = new ArrayAdapter<DependantName>(Activity, Android.Resource.Layout.SimpleSpinnerItem, deps2);
                dependantsSpinner.Adapter = adapter;
                dependantsSpinner.ItemSelected += ItemSelectedHandler;
                // Puts the spinner on the dependant whose assessments were just loaded.
                dependantsSpinner.SetSelection(index);

                return view;
            }
            catch (Exception ex)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorAssessmentFragmentLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorAssessmentFragmentLoadView);
                Activity.Finish();
                // If inflation itself failed, view is still null here.
                return view;
            }
		}

		/// <summary>
		/// Reloads assessments for the chosen dependant and clears both section texts when none
		/// exist. A new adapter is set, so any expanded groups close.
		/// </summary>
		private void ItemSelectedHandler(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs args)
		{
			DependantName dependantName = adapter.GetItem(args.Position);
			selectedDep = dependantName.DependantNo;

            Assessments = SolnozaRepository.GetAssessments(selectedDep);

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

            assessmentListAdaptor = new AssessmentListAdaptor(Activity, Assessments);
            assessmentListView.SetAdapter(assessmentListAdaptor);

		}

		/// <summary>
		/// The clicked child's ToString value becomes the discipline that the provider search
		/// receives.
		/// </summary>
		private void AssessmentListView_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
		{
			e.ClickedView.Selected = true;
			FindProvidersButton.Enabled = true;
			selectedDiscipline = (assessmentListAdaptor.GetChild(e.GroupPosition, e.ChildPosition)).ToString();
		}
		/// <summary>
		/// Only the button is disabled here; selectedDiscipline keeps its last value until another
		/// child is clicked.
		/// </summary>
		protected void OnGroupItemCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
		{
			FindProvidersButton.Enabled = false;
		}
	}
}
