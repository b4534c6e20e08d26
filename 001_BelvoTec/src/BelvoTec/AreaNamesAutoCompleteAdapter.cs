/*
 * Supplies area and suburb suggestions to an autocomplete view by calling SyncLookup.Localities
 * with the typed text and the application's stored credentials. PerformFiltering runs on the
 * filter's worker thread. It shows the progress bar through the UI thread, does the lookup, and
 * stores the Locality list and its display strings together in pendingResults. PublishResults runs
 * later on the UI thread and copies that pair into the adapter's two lists. Because both lists are
 * copied together, a dropdown position picks both the shown text (GetItem) and the matching
 * Locality (GetLocality).
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections;
using Android.Util;
using Android.App;
using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    public class AreaNamesAutoCompleteAdapter : ArrayAdapter, IFilterable
    {
        /// <summary>
        /// Dropdown text, in the same order as resultLocalities, so one position indexes both
        /// lists; only PublishResults assigns it.
        /// </summary>
        IList<string> resultItems;
        IList<Locality> resultLocalities;
        /// <summary>
        /// Settable from outside; the Filter override below returns whatever this holds.
        /// </summary>
        public Filter filter { get; set; }

        public AreaNamesAutoCompleteAdapter(Activity activity, int textViewResourceId, ProgressBar progressBar) : base(activity, textViewResourceId)
        {
            var hipApplication = (HipApplication)activity.ApplicationContext;
            Android.Util.Log.Debug("AreaNamesAutoCompleteAdapter", "constructing");
            // The filter keeps the user name and password read here and sends them with every
            // lookup.
            filter = new AreaNamesFilter(hipApplication.UserName, hipApplication.Password, this, progressBar, activity);
            if (filter != null)
            {
                Android.Util.Log.Debug("AreaNamesAutoCompleteAdapter", "filter is not null");    
            }
            else
            {
                Android.Util.Log.Debug("AreaNamesAutoCompleteAdapter", "filter is null");
            }           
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

        /// <summary>
        /// Maps a chosen dropdown position back to its Locality; when the last lookup found nothing
        /// the list is empty and null is returned instead.
        /// </summary>
        public Locality GetLocality(int index)
        {
            if (resultLocalities.Count > 0)
            {
                return resultLocalities[index];
            }
            return null;
        }

        public class AreaNamesFilter : Filter
        {
            private string username;
            private string password;
            private AreaNamesAutoCompleteAdapter areaNamesAutoCompleteAdapter;
            private ProgressBar progressBar;
            private Activity activity;
            /// <summary>
            /// Hand-off from the worker thread to PublishResults; holding both lists in one tuple
            /// means a reader always gets a matching pair, and volatile makes the latest write
            /// visible across threads.
            /// </summary>
            private volatile Tuple<IList<Locality>, IList<string>> pendingResults;
            public AreaNamesFilter(string username, string password, AreaNamesAutoCompleteAdapter areaNamesAutoCompleteAdapter, ProgressBar progressBar, Activity activity)
            {
                this.username = username;
                this.password = password;
                this.areaNamesAutoCompleteAdapter = areaNamesAutoCompleteAdapter;
                this.progressBar = progressBar;
                this.activity = activity;
            }
            protected override Filter.FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                Log.Debug("AreaNamesFilter", "In perform filtering");
                if (constraint == null)
                {
                    Log.Debug("AreaNamesFilter", "constraint is null");
                }
                else if (constraint.Length() == 0)
                {
                    Log.Debug("AreaNamesFilter", "constraint is length 0");
                }
                else if (constraint.Length() > 0)
                {
                    Log.Debug("AreaNamesFilter", "constraint is length > 0");
                }

                var filterResults = new Filter.FilterResults();
                // A null constraint skips the lookup and returns empty results with Count 0;
                // pendingResults keeps the previous pair, which PublishResults assigns again
                // before invalidating.
                if (constraint != null)
                {
                    if (activity != null)
                    {
                        // Views may only change on the UI thread, and this method runs on the
                        // filter's worker thread.
                        activity.RunOnUiThread(this.ShowProgressBar);
                    }

                    Log.Debug("AreaNamesFilter", "In perform filtering -2");
                    // Blocking lookup on this worker thread; the progress bar stays visible until
                    // it returns.
                    IList<Locality> localities = SyncLookup.Localities(constraint.ToString(), username, password);
                    if (localities != null && localities.Count > 0)
                    {
                        IList<string> localityNameList = new List<string>();
                        for (int i = 0; i < localities.Count; i++)
                        {
                            Log.Debug("AreaNamesFilter", "item:" + i + " area:" + localities[i].Area + " suburb:" + localities[i].Suburb);
                            // Display text is Locality.ToString; for three localities found, three
                            // strings are added in the same order, so index 2 in either list is
                            // the same place.
                            localityNameList.Add(localities[i].ToString());
                        }
                        // Set before returning so the PublishResults call that follows finds this
                        // run's lists.
                        pendingResults = Tuple.Create(localities, localityNameList);
                        // FilterResults carries Java objects, so each name is wrapped as a Java
                        // string.
                        var formatedResults = new Java.Lang.Object[localities.Count];
                        for (int i = 0; i < localities.Count; i++)
                        {
                            formatedResults[i] = new Java.Lang.String(localityNameList[i]);
                        }
                        filterResults.Values = formatedResults;
                        filterResults.Count = localities.Count;
                    }
                    else
                    {
                        // Empty lists replace the previous results, so Count becomes 0 and
                        // GetLocality returns null.
                        pendingResults = Tuple.Create<IList<Locality>, IList<string>>(new List<Locality>(), new List<string>());
                        filterResults.Values = (Java.Lang.Object)new Java.Lang.Object[0];
                        filterResults.Count = 0;
                    }

                    if (activity != null)
                    {
                        // The bar is hidden on both outcomes, found or empty.
                        activity.RunOnUiThread(this.HideProgressBar);
                    }
                }
                return filterResults;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, Filter.FilterResults results)
            {
                // Read once so both assignments use the same tuple even if another filtering run
                // replaces the field meanwhile.
                var pending = pendingResults;
                if (pending != null)
                {
                    areaNamesAutoCompleteAdapter.resultLocalities = pending.Item1;
                    areaNamesAutoCompleteAdapter.resultItems = pending.Item2;
                }
                // Results present redraw the list; Count 0 invalidates it so the dropdown closes.
                if (results != null && results.Count > 0)
                {
                    areaNamesAutoCompleteAdapter.NotifyDataSetChanged();
                }
                else
                {
                    areaNamesAutoCompleteAdapter.NotifyDataSetInvalidated();
                }
                
            }

            void HideProgressBar()
            {
                progressBar.Visibility = ViewStates.Gone;
            }

            void ShowProgressBar()
            {
                progressBar.Visibility = ViewStates.Visible;
            }
        }
    }
}
