/*
 * Binds underwriting exclusions to list rows. Each row shows the dependant's full name, looked up
 * per row in SolnozaRepository, then the FromDate to ToDate period as text, then the notes.
 * updateList copies new items into the list object given at construction and notifies the view, so
 * that list is edited in place rather than swapped.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // One row per underwriting exclusion / waiting period: dependant, period and notes.
    public class UnderwritingExclusionListAdapter : BaseAdapter<UnderwritingExclusion>
    {
        protected Activity context;
        /// <summary>
        /// The last row view built, which the catch block also returns.
        /// </summary>
        private View view;
        /// <summary>
        /// The initializer is replaced by the constructor argument. updateList calls Clear and Add
        /// on that argument, so it must be a list that allows both.
        /// </summary>
        protected IList<UnderwritingExclusion> exclusions = new List<UnderwritingExclusion>();

        public UnderwritingExclusionListAdapter(Activity context, IList<UnderwritingExclusion> exclusions)
        {
            this.context = context;
            this.exclusions = exclusions;
        }

        public override UnderwritingExclusion this[int position]
        {
            get { return exclusions[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return exclusions.Count; }
        }

        public void updateList(IList<UnderwritingExclusion> newExclusions)
        {
            exclusions.Clear();

            for (int i = 0; i < newExclusions.Count; i++)
            {
                exclusions.Add(newExclusions[i]);
            }

            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.UnderwritingExclusionListItem, parent, false);

                UnderwritingExclusion exclusion = exclusions[position];

                string name = "";
                // The lookup runs on every draw. A missing dependant leaves the name empty instead
                // of failing.
                Dependant dependant = SolnozaRepository.GetDependant(exclusion.MemberNumber, exclusion.DependantNo);
                if (dependant != null)
                {
                    name = dependant.Forename + " " + dependant.Surname;
                }

                view.FindViewById<TextView>(Resource.Id.exclusionDependantTextView).Text = name;
                view.FindViewById<TextView>(Resource.Id.exclusionDatesTextView).Text = FormatDate(exclusion.FromDate) + " - " + FormatDate(exclusion.ToDate);
                view.FindViewById<TextView>(Resource.Id.exclusionNotesTextView).Text = exclusion.Notes;

                return view;
            }
            catch (Exception e)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorUnderwritingExclusionListAdapter, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorUnderwritingExclusionListAdapter, "");
                }
                // A failure in any single row closes the whole activity.
                context.Finish();
                return view;
            }
        }

        // yyyymmdd as yyyy/mm/dd
        private static string FormatDate(int date)
        {
            string text = date.ToString();
            // The value must print as exactly eight characters, so 12345678 becomes "1234/56/78"
            // and 0 gives an empty string.
            if (text.Length != 8)
            {
                return "";
            }
            return text.Substring(0, 4) + "/" + text.Substring(4, 2) + "/" + text.Substring(6, 2);
        }
    }
}
