/*
 * Feeds the ICD diagnosis autocomplete with results from a remote lookup instead of from a local
 * array. The nested filter runs the search for the typed text using the stored login credentials
 * and keeps a progress bar visible during the search. It stages the matching conditions and their
 * display strings in a pending pair. When results are published, that pair is copied into the
 * adapter's two parallel lists. Count and GetItem read the string list, and GetCondition returns
 * the Condition at the same index for the caller to keep.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using Web.Service.Mobile.WebSync;
using static Android.Widget.Filter;

namespace BelvoTec
{
    public class ICDAutoCompleteAdapter : ArrayAdapter, IFilterable
    {
        /// <summary>
        /// Display strings, in step with resultConditions: index i in one matches index i in the
        /// other.
        /// </summary>
        private IList<string> resultItems;
        private IList<Condition> resultConditions;

        public class ICDFilter : Android.Widget.Filter
        {
            private string username;
            private string password;
            ICDAutoCompleteAdapter icdAutoCompleteAdapter;
            private ProgressBar progressBar;
            private Activity activity;
            /// <summary>
            /// Written by PerformFiltering and read by PublishResults. The two lists stay paired
            /// because they are replaced together as one tuple.
            /// </summary>
            private Tuple<IList<Condition>, IList<string>> pending;

            public ICDFilter(string username, string password, ICDAutoCompleteAdapter icdAutoCompleteAdapter, ProgressBar progressBar, Activity activity)
            {
                this.username = username;
                this.password = password;
                this.icdAutoCompleteAdapter = icdAutoCompleteAdapter;
                this.progressBar = progressBar;
                this.activity = activity;
            }

            /// <summary>
            /// Android runs this on a worker thread, so the blocking SyncLookup call happens off
            /// the UI thread. The progress bar changes are posted back with RunOnUiThread.
            /// </summary>
            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();

                // A null constraint returns empty results and leaves pending unchanged.
                if (constraint != null)
                {
                    if (activity != null)
                    {
                        activity.RunOnUiThread(() => progressBar.Visibility = ViewStates.Visible);
                    }

                    IList<Condition> conditions = SyncLookup.Diagnosis(constraint.ToString(), username, password);

                    // A null or empty lookup result goes to the branch below, which stages two
                    // empty lists and a count of 0.
                    if (conditions != null && conditions.Count > 0)
                    {
                        IList<string> newConditionList = new List<string>();

                        for (int i = 0; i < conditions.Count; i++)
                        {
                            newConditionList.Add(conditions[i].ToString());
                        }

                        pending = Tuple.Create(conditions, newConditionList);
                        // The Filter machinery takes Java objects, so each display string is
                        // wrapped as a Java.Lang.String.
                        Java.Lang.Object[] newValues = new Java.Lang.Object[conditions.Count];
                        for (int i = 0; i < conditions.Count; i++)
                        {
                            newValues[i] = new Java.Lang.String(newConditionList[i]);
                        }

                        results.Values = newValues;
                        results.Count = conditions.Count;
                    }
                    else //no results
                    {
                        pending = Tuple.Create<IList<Condition>, IList<string>>(new List<Condition>(), new List<string>());
                        results.Values = new Java.Lang.Object[0];
                        results.Count = 0;
                    }

                    if (activity != null)
                    {
                        activity.RunOnUiThread(() => progressBar.Visibility = ViewStates.Gone);
                    }
                }

                return results;
            }

            /// <summary>
            /// Runs on the UI thread after filtering. The staged lists are copied into the adapter
            /// first, so Count and GetItem match the notification that follows.
            /// </summary>
            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                var published = pending;
                if (published != null)
                {
                    icdAutoCompleteAdapter.resultConditions = published.Item1;
                    icdAutoCompleteAdapter.resultItems = published.Item2;
                }
                if (results != null && results.Count > 0)
                {
                    // Results trigger a redraw. Zero results invalidate the data set, so the
                    // dropdown has nothing to show.
                    icdAutoCompleteAdapter.NotifyDataSetChanged();
                }
                else
                {
                    icdAutoCompleteAdapter.NotifyDataSetInvalidated();
                }
            }

            private void show()
            {
                progressBar.Visibility = ViewStates.Visible;
            }

            private void hide()
            {
                progressBar.Visibility = ViewStates.Gone;
            }
        }

        public ICDAutoCompleteAdapter(Activity activity, int textViewResourceId, ProgressBar progressBar) : base(activity, textViewResourceId)
        {
            var app = (HipApplication)activity.ApplicationContext;

            // The credentials are read once here from the application and are used for every
            // lookup this filter makes.
            this.filter = new ICDFilter(app.UserName, app.Password, this, progressBar, activity);
        }

        public Filter filter { get; set; } // Filter to use for this autocomplete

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

        /// <summary>
        /// AutoCompleteTextView asks for this filter to run each search.
        /// </summary>
        public override Filter Filter
        {
            get
            {
                return filter;
            }
        }

        /// <summary>
        /// Returns null when the last search found nothing. Otherwise index is the position of the
        /// suggestion the user clicked.
        /// </summary>
        public Condition GetCondition(int index)
        {
            if (resultConditions.Count > 0)
            {
                return resultConditions[index];
            }
            else
            {
                return null;
            }
        }
    }
}
