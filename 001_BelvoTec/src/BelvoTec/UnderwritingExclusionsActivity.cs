/*
 * Shows a member's stored underwriting exclusions, filtered by a dependant spinner. Without a
 * "DependantNo" extra, the spinner lists "ALL DEPENDANTS" first and then every dependant. With
 * one, it holds only that dependant. The first spinner entry decides the initial list. Each later
 * selection asks GetExclusions for the chosen entry and hands the result to the adapter's
 * updateList. Any failure while building the screen shows an error code and closes the activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Waiting periods and underwriting exclusions stored by SyncExclusions, per dependant (spinner) or for one dependant ("DependantNo").
    [Activity(Label = "WAITING PERIODS", Icon = "@drawable/action_bar_logo")]
    public class UnderwritingExclusionsActivity : HipActivity
    {
        string memberNumber = "";
        /// <summary>
        /// -999 marks that no dependant was given, and it is also the default when reading the
        /// extra.
        /// </summary>
        int DependantNo = -999;
        UnderwritingExclusionListAdapter exclusionListAdapter;
        ListView exclusionListView;
        Spinner dependantsSpinner;
        ArrayAdapter<DependantName> adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                memberNumber = Intent.GetStringExtra("MemberNumber");
                DependantNo = Intent.GetIntExtra("DependantNo", -999);
                // The layout must provide the dependants spinner, list and emptyView ids that are
                // looked up below.
                SetContentView(Resource.Layout.ClaimLayout);

                IList<Dependant> dependants;
                IList<DependantName> dependantsList = new List<DependantName>();
                if (DependantNo == -999)
                {
                    dependants = SolnozaRepository.GetDependants(memberNumber);
                    // -1 is this screen's own marker for all dependants, and GetExclusions turns
                    // it into the unfiltered query.
                    dependantsList.Add(new DependantName(-1, "ALL DEPENDANTS"));
                }
                else
                {
                    dependants = new List<Dependant>();
                    dependants.Add(SolnozaRepository.GetDependant(memberNumber, DependantNo));
                }

                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantsList.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                }

                dependantsSpinner = FindViewById<Spinner>(Resource.Id.dependants);
                adapter = new ArrayAdapter<DependantName>(this, Android.Resource.Layout.SimpleSpinnerItem, dependantsList);
                dependantsSpinner.Adapter = adapter;
                // A selection report for entry 0 only reloads the list already shown.
                dependantsSpinner.ItemSelected += ItemSelectedHandler;

                exclusionListView = FindViewById<ListView>(Resource.Id.list);
                exclusionListView.EmptyView = FindViewById<LinearLayout>(Resource.Id.emptyView);

                // The spinner starts on entry 0, so the first list matches it: either all
                // dependants or the single dependant given.
                exclusionListAdapter = new UnderwritingExclusionListAdapter(this, GetExclusions(dependantsList[0].DependantNo));
                exclusionListView.Adapter = exclusionListAdapter;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorUnderwritingExclusionsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorUnderwritingExclusionsLoadView, "");
                }
                Finish();
            }
        }

        private IList<UnderwritingExclusion> GetExclusions(int dependantNo)
        {
            // -1 returns all of the member's exclusions, and any other number filters to that
            // dependant.
            if (dependantNo == -1)
            {
                return SolnozaRepository.GetUnderwritingExclusions(memberNumber);
            }
            return SolnozaRepository.GetUnderwritingExclusions(memberNumber, dependantNo);
        }

        private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            try
            {
                // Spinner positions match dependantsList, so the item at the position carries the
                // dependant number.
                DependantName dependantName = (DependantName)adapter.GetItem(args.Position);
                exclusionListAdapter.updateList(GetExclusions(dependantName.DependantNo));
            }
            catch (Exception e)
            {
                // A failed reload keeps the previous list and leaves the activity open.
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorUnderwritingExclusionsItemSelectedHandler, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorUnderwritingExclusionsItemSelectedHandler, "");
                }
            }
        }
    }
}
