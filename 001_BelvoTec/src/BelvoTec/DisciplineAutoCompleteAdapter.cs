/*
 * Offers discipline suggestions by matching the typed text, ignoring case, as a substring of every
 * discipline. The full list is loaded once from SolnozaRepository when the filter is built.
 * PerformFiltering builds the matching strings off the UI thread and returns them as Java strings.
 * PublishResults turns the Values back into .NET strings in resultItems and notifies the view.
 * Unlike the area adapter, no network call is made while filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using System.Collections;
using Android.Util;

namespace BelvoTec
{
    public class DisciplineAutoCompleteAdapter : ArrayAdapter, IFilterable
    {
        /// <summary>
        /// Current matches; written only in PublishResults.
        /// </summary>
        IList<string> resultItems;
        
        Filter filter;

        public DisciplineAutoCompleteAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId)
        {
            var hipApplication = (HipApplication)context.ApplicationContext;
            filter = new DisciplineFilter(this);
        }

        public override int Count
        {
            get
            {
                return resultItems.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return resultItems[position];
        }

        public override Filter Filter
        {
            get
            {
                return filter;
            }
        }

        public class DisciplineFilter : Filter
        {
            private DisciplineAutoCompleteAdapter disciplineAutoCompleteAdapter;
            /// <summary>
            /// Snapshot of every discipline's text, taken at construction; later repository changes
            /// are not seen by this filter.
            /// </summary>
            IList<string> fullList;
            public DisciplineFilter(DisciplineAutoCompleteAdapter disciplineAutoCompleteAdapter)
            {       
                this.disciplineAutoCompleteAdapter = disciplineAutoCompleteAdapter;
                // The database read happens on whichever thread builds the adapter, not during
                // filtering.
                IList<Discipline> disciplines = SolnozaRepository.GetDisciplines();
                fullList = new List<string>();
                for (int i = 0; i < disciplines.Count; i++)
                {
                    fullList.Add(disciplines[i].ToString());
                }
            }
            protected override Filter.FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                var filterResults = new Filter.FilterResults();
                // A null constraint returns results with no Values, so PublishResults keeps the
                // previous resultItems and invalidates the list.
                if (constraint != null)
                {
                    IList<string> filteredList = new List<string>();
                    //travel your main list [contains all items],if match found add it to 'filteredList'
                    int i2 = 0;
                    // Both sides are upper-cased, so "phy" matches an entry containing "Phy"; an
                    // empty constraint matches every entry, because any string contains the empty
                    // string.
                    for (int i = 0; i < fullList.Count; i++)
                    {
                        if (fullList[i].ToUpper().Contains(constraint.ToString().ToUpper()))
                        {
                            filteredList.Add(fullList[i]);
                            // i2 tracks the next index in filteredList and is used only to log
                            // each match.
                            Log.Debug("DisciplineFilter", "orig item2:" + i2.ToString() + " " + filteredList[i2]);
                            i2++;
                        }
                       
                    }
                    Log.Debug("DisciplineFilter", "result list count" + filteredList.Count.ToString());
                    
                    var formatedResults = new Java.Lang.Object[filteredList.Count];
                    for (int i = 0; i < filteredList.Count; i++)
                    {
                        formatedResults[i] = new Java.Lang.String(filteredList[i]);
                    }
                    filterResults.Values = formatedResults;
                    // Count equals the number of wrapped matches, which PublishResults uses to
                    // choose between changed and invalidated.
                    filterResults.Count = formatedResults.Length;
                }
                return filterResults;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, Filter.FilterResults results)
            {
                if (results != null && results.Values != null)
                {
                    // Converts the Java array back to strings in the same order, so positions
                    // match what PerformFiltering produced.
                    disciplineAutoCompleteAdapter.resultItems = results.Values.ToArray<Java.Lang.Object>().Select(r => r.ToString()).ToList();
                }
                if (results != null && results.Count > 0)
                {
                    disciplineAutoCompleteAdapter.NotifyDataSetChanged();
                }
                else
                {
                    disciplineAutoCompleteAdapter.NotifyDataSetInvalidated();
                }
            }
        }      
    }
}
