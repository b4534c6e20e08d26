/*
 * Shows provider search results in an ExpandableListView, with a footer that fetches the next page
 * once the user scrolls to the end. The search parameters arrive as Intent extras. OnCreate builds
 * a ProviderSearchAdapter and records the last provider's distance and number as the paging
 * cursor. When the bottom is reached, OnProviderListScroll queues LoadMoreProviders on the thread
 * pool, which asks SyncSelfService for the next 20 providers after that cursor. On DATA_LOADED,
 * RefreshList rebuilds the adapter and moves the cursor forward; on NO_DATA_LOADED paging stops
 * and the footer is removed. loadingMore keeps requests from overlapping, and the map button opens
 * ProviderSearchMapActivity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Util;

using Web.Service.Mobile.WebSync;
using System.Threading;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    [Activity(Label = "PROVIDER SEARCH RESULTS", Icon = "@drawable/action_bar_logo")]
    public class ProviderSearchActivity : HipActivity
    {
        private ExpandableListView providerSearchListView;
        /// <summary>
        /// True until a page request returns NO_DATA_LOADED; after that, scrolling only removes the
        /// footer and never requests again.
        /// </summary>
        private bool moreHistory = true;
        private ProviderSearchAdapter providerSearchAdapter;
        private LinearLayout providerFooterLinearLayout;
        private TextView providerFooterTextView;
        private Button providerFooterRetryButton;
        private ProgressBar providerFooterProgressBar;
        private View providerSearchFooter;
        IList<ProviderGeoLocation> providerGeoLocations;
        /// <summary>
        /// Set when a load is triggered and cleared when LoadMoreProviders ends on any path, so at
        /// most one page request is in flight.
        /// </summary>
        bool loadingMore;
        /// <summary>
        /// listViewTop and listViewIndex hold the scroll position captured before the list is
        /// rebuilt, so the same row can be shown again afterwards.
        /// </summary>
        int listViewTop;
        int listViewIndex;
        private HipApplication hipApplication;
        private ProgressDialog progressDialog;
        /// <summary>
        /// lastProvider, lastDistance and lastProviderNumber form the cursor sent with each page
        /// request; RefreshList moves them to the newest last row.
        /// </summary>
        private ProviderGeoLocation lastProvider;
        private LayoutInflater layoutInflater;
        private string disciplineCode;
        private string searchDistance;
        private string practiceNumber;
        private string surnameInstituition;
        double lastDistance;
        string lastProviderNumber;
        /// <summary>
        /// Records that the footer was shown for the current load; refreshes and footer removal in
        /// the load paths only happen while it is true.
        /// </summary>
        bool IsVisible = false;
        private Button mapSearchButton;
        String disciplineDescription;
        protected override void OnCreate(Bundle bundle)
        {

            try
            {
                // A copy of the installed UI culture's number format with '.' as the decimal
                // separator, used to parse the last provider's distance.
                var nfi = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";

                base.OnCreate(bundle);
                // These extras are read once and reused in every page request.
                disciplineDescription = Intent.GetStringExtra("DisciplineDescription");
                this.disciplineCode = Intent.GetStringExtra("DisciplineCode");
                this.surnameInstituition = Intent.GetStringExtra("SurnameInstitution");
                this.practiceNumber = Intent.GetStringExtra("PracticeNumber");
                this.searchDistance = Intent.GetStringExtra("SearchDistance");
                SetContentView(Resource.Layout.providerSearchResultLayout);


                mapSearchButton = this.FindViewById<Button>(Resource.Id.MapSearchButton);
                mapSearchButton.Enabled = true;
                mapSearchButton.Click += mapSearchButtonClicked;

                providerSearchListView = this.FindViewById<ExpandableListView>(Resource.Id.ProviderSearchExpandableListView);
                providerSearchAdapter = new ProviderSearchAdapter(this);

                // The loading layout is shown in place of the list while the adapter has no rows.
                providerSearchListView.EmptyView = this.FindViewById<LinearLayout>(Resource.Id.ProviderSearchLoadingLayout);

                //Footer of LsitView
                layoutInflater = (LayoutInflater)this.GetSystemService(Context.LayoutInflaterService);
                // The footer is added before SetAdapter, an order older Android list views
                // require.
                providerSearchFooter = layoutInflater.Inflate(Resource.Layout.ProviderSearchFooterLayout, null);
                providerSearchListView.AddFooterView(providerSearchFooter);
                providerSearchListView.SetAdapter(providerSearchAdapter);
                providerSearchListView.SetFooterDividersEnabled(false);
                providerFooterLinearLayout = providerSearchFooter.FindViewById<LinearLayout>(Resource.Id.ProviderSearchFooterLayout);
                providerFooterTextView = providerSearchFooter.FindViewById<TextView>(Resource.Id.ProviderSearchFooterTextView);
                providerFooterRetryButton = providerSearchFooter.FindViewById<Button>(Resource.Id.ProviderSearchFooterRetryButton);
                providerFooterProgressBar = providerSearchFooter.FindViewById<ProgressBar>(Resource.Id.ProviderLoadingMoreFooterProgressBar);

                // Every footer part stays hidden until a load-more starts.
                providerFooterLinearLayout.Visibility = ViewStates.Gone;
                providerFooterTextView.Visibility = ViewStates.Gone;
                providerFooterRetryButton.Visibility = ViewStates.Gone;
                providerFooterProgressBar.Visibility = ViewStates.Gone;

                // Any exception while reading the cursor, including a parse failure, reaches the
                // catch, which shows a toast and finishes the activity.
                lastProvider = providerSearchAdapter.lastProvider();
                lastDistance = double.Parse(lastProvider.Distance.ToString(), nfi);
                lastProviderNumber = lastProvider.ProviderNumber.ToString();

                providerFooterRetryButton.Click += (object sender, EventArgs e) => RetryLoadMore();
                providerSearchListView.Scroll += OnProviderListScroll;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderSearchActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorProviderSearchActivityLoadView);
                }
                Finish();

            }
        }

        /// <summary>
        /// The button is disabled first so repeated taps start one map screen; OnResume enables it
        /// again when the user comes back.
        /// </summary>
        private void mapSearchButtonClicked(object sender, EventArgs e)
        {
            mapSearchButton.Enabled = false;
            try
            {
                // The map screen opens only when the repository reports map providers; otherwise
                // the button is enabled again and a message is shown.
                if (SolnozaRepository.MapProvidersExist())
                {
                    Intent intent = new Intent(this, typeof(ProviderSearchMapActivity));
                    intent.PutExtra("DisciplineDescription", disciplineDescription);
                    StartActivity(intent);
                }
                else
                {
                    RunOnUiThread(() => { mapSearchButton.Enabled = true; Toast.MakeText(this, "No Providers Found.", ToastLength.Long).Show(); });
                }
            }
            catch (Exception ex)
            {
                mapSearchButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorMapSearchButtonClicked, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMapSearchButtonClicked);
                }
            }
        }

        public void OnProviderListScroll(object sender, AbsListView.ScrollEventArgs e)
        {
            try
            {
                var currentFirstVisibleItem = e.FirstVisibleItem;
                var currentVisibleItemCount = e.VisibleItemCount;
                // The first visible index plus the visible count equals the list's total only when
                // the last row, footer included, is on screen; for example 15 + 6 = 21 of 21 rows
                // triggers a load.
                var totalItemCount = currentFirstVisibleItem + currentVisibleItemCount;

                if (!this.moreHistory)
                {
                    // Once paging has ended, each scroll event removes the footer.
                    providerSearchListView.RemoveFooterView(providerSearchFooter);
                }
                else
                {
                    //Use this code to set what to do when the last item in the ListView is visible
                    if (totalItemCount == e.TotalItemCount && !loadingMore && e.FirstVisibleItem > 0)
                    {
                        loadingMore = true;
                        // With no connection the footer shows "No Connection" and a retry button;
                        // loadingMore stays true, so further scrolling does nothing until a
                        // retry's load finishes.
                        if (this.HasConnection())
                        {
                            providerFooterTextView.Visibility = ViewStates.Gone;
                            providerFooterProgressBar.Visibility = ViewStates.Visible;
                            providerFooterRetryButton.Visibility = ViewStates.Gone;
                            providerFooterLinearLayout.Visibility = ViewStates.Visible;
                            providerSearchListView.SetFooterDividersEnabled(true);
                            IsVisible = true;
                            // The request runs on a pool thread so the network call does not block
                            // the UI thread.
                            ThreadPool.QueueUserWorkItem(
                                                        o => { LoadMoreProviders(); });
                        }
                        else
                        {
                            providerFooterTextView.Visibility = ViewStates.Visible;
                            providerFooterProgressBar.Visibility = ViewStates.Gone;
                            providerFooterRetryButton.Visibility = ViewStates.Visible;
                            providerFooterLinearLayout.Visibility = ViewStates.Visible;
                            providerSearchListView.SetFooterDividersEnabled(true);
                            providerFooterTextView.Text = "No Connection";
                            IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ecx)
            {
                Log.Error("Feed Fragment ::  Feed Scroll", ecx.Message, ecx);
                mapSearchButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorOnProviderListScroll, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ecx, Errors.ErrorOnProviderListScroll);
                }

            }
        }

        private void LoadMoreProviders()
        {
            try
            {
                Console.WriteLine("lastDistance =" + lastDistance.ToString());
                Console.WriteLine("lastProviderNumber =" + lastProviderNumber);


                // If searchType matches none of the three values, result stays empty, no status
                // branch runs, and only loadingMore is cleared.
                string result = "";
                hipApplication = (HipApplication)(Android.App.Application.Context.ApplicationContext);
                if (Intent.GetStringExtra("searchType") == "home")
                {
                    // Asks for 20 more rows after the cursor; the distance is formatted by the
                    // current culture and commas become '.', so "12,5" is sent as "12.5".
                    result = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'),
                                                      lastProviderNumber, this.searchDistance, null,
                                                      this.surnameInstituition, this.practiceNumber, "home", 999, 999,
                                                      null, null, hipApplication.MemberNumber, this.disciplineCode,
                                                      hipApplication.UserName, hipApplication.Password);
                }
                else if (Intent.GetStringExtra("searchType") == "gps")
                {
                    // A GPS search adds the providerLat and providerLong extras, each defaulting
                    // to 999 when missing.
                    result = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'),
                                                      lastProviderNumber, this.searchDistance, null,
                                                      this.surnameInstituition, this.practiceNumber, "gps", Intent.GetDoubleExtra("providerLat", 999), Intent.GetDoubleExtra("providerLong", 999),
                                                      null, null, hipApplication.MemberNumber, this.disciplineCode,
                                                      hipApplication.UserName, hipApplication.Password);
                }
                else if (Intent.GetStringExtra("searchType") == "area")
                {
                    // An area search adds the providerArea and providerSuburb extras instead of
                    // coordinates.
                    result = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'),
                                                      lastProviderNumber, this.searchDistance, null,
                                                      this.surnameInstituition, this.practiceNumber, "area", 999, 999,
                                                      Intent.GetStringExtra("providerArea"), Intent.GetStringExtra("providerSuburb"), hipApplication.MemberNumber, this.disciplineCode,
                                                      hipApplication.UserName, hipApplication.Password);
                }

                if (result == "FAILURE")
                {
                    RunOnUiThread(() => Toast.MakeText(this, "Error calling web.", ToastLength.Long).Show());
                    this.RunOnUiThread(() =>
                    {
                        providerSearchListView.SetFooterDividersEnabled(false);
                    });
                }
                else if (result == "DATA_LOADED")
                {
                    // The position is captured before RefreshList swaps in a new adapter, then
                    // restored with SetSelectionFromTop so the view does not jump back to the top.
                    int index = providerSearchListView.FirstVisiblePosition;
                    View v = providerSearchListView.GetChildAt(0);
                    int top = (v == null) ? 0 : v.Top;

                    listViewIndex = index;
                    listViewTop = top;
                    // The refresh and restore run only while the footer is marked visible, and the
                    // flag is cleared afterwards.
                    if (IsVisible)
                    {
                        RunOnUiThread(() => RefreshList());
                        this.RunOnUiThread(() =>
                        {
                            providerSearchListView.SetSelectionFromTop(listViewIndex, listViewTop);
                        });
                        IsVisible = false;
                    }

                }
                else if (result == "NO_DATA_LOADED")
                {
                    // NO_DATA_LOADED ends paging for this screen: later scrolls take the
                    // footer-removal path.
                    moreHistory = false;
                    if (IsVisible)
                    {
                        RunOnUiThread(() => providerSearchListView.RemoveFooterView(providerSearchFooter));
                        IsVisible = false;
                    }
                }
                // Cleared after every status, including an unrecognised one, so the next scroll to
                // the bottom can trigger again.
                loadingMore = false;
            }
            catch (Exception ecx)
            {
                // Also cleared on an exception so paging is not stuck; the footer spinner is
                // hidden through the UI thread.
                loadingMore = false;
                RunOnUiThread(() =>
                {
                    mapSearchButton.Enabled = true;
                    providerFooterProgressBar.Visibility = ViewStates.Gone;
                    Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderSearchActivityLoadMoreProviders, ToastLength.Long).Show();
                });
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ecx, Errors.ErrorProviderSearchActivityLoadMoreProviders);
                }

            }
        }

        /// <summary>
        /// Refreshes the existing adapter in place, unlike RefreshList, which replaces it.
        /// </summary>
        public void RefreshData()
        {
            if (providerSearchAdapter != null)
            {
                providerSearchAdapter.RefreshData();
            }

        }

        /// <summary>
        /// Builds a fresh adapter, moves the cursor to its last provider so the next request
        /// continues after it, and hides the footer; the load path calls it through RunOnUiThread
        /// because it changes views.
        /// </summary>
        public void RefreshList()
        {
            try
            {
                var nfi = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";
                providerSearchAdapter = new ProviderSearchAdapter(this);
                lastProvider = providerSearchAdapter.lastProvider();
                lastDistance = double.Parse(lastProvider.Distance.ToString(), nfi);
                lastProviderNumber = lastProvider.ProviderNumber.ToString();
                providerSearchListView.SetAdapter(providerSearchAdapter);
                providerSearchAdapter.NotifyDataSetChanged();
                providerFooterTextView.Visibility = ViewStates.Gone;
                providerFooterProgressBar.Visibility = ViewStates.Gone;
                providerFooterRetryButton.Visibility = ViewStates.Gone;
                providerFooterLinearLayout.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                mapSearchButton.Enabled = true;
                Android.Util.Log.Error("Provider Search Fragment :: Refresh List ", ex.Message, ex);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderSearchActivityRefreshList, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorProviderSearchActivityRefreshList);
                }
            }

        }

        /// <summary>
        /// Handles the same three status strings as LoadMoreProviders, but refreshes through
        /// RefreshData rather than a new adapter, and always clears loadingMore and IsVisible at
        /// the end.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {

            if (status == "FAILURE")
            {
                RunOnUiThread(() => Toast.MakeText(this, "Error calling web.", ToastLength.Long).Show());
            }
            else if (status == "DATA_LOADED")
            {
                int index = providerSearchListView.FirstVisiblePosition;
                View v = providerSearchListView.GetChildAt(0);
                int top = (v == null) ? 0 : v.Top;

                listViewIndex = index;
                listViewTop = top;
                RunOnUiThread(() => RefreshData());
                if (IsVisible)
                {
                    RunOnUiThread(() => RefreshData());
                    this.RunOnUiThread(() =>
                    {
                        providerSearchListView.SetSelectionFromTop(listViewIndex, listViewTop);
                    });
                }

            }
            else if (status == "NO_DATA_LOADED")
            {
                moreHistory = false;
                if (IsVisible)
                {
                    RunOnUiThread(() => providerSearchListView.RemoveFooterView(providerSearchFooter));
                }
            }
            loadingMore = false;
            IsVisible = false;
        }

        /// <summary>
        /// Called by the footer's retry button; with no connection it does nothing and the retry
        /// button stays shown, and loadingMore is left set from the scroll that showed it.
        /// </summary>
        private void RetryLoadMore()
        {
            try
            {
                if (this.HasConnection())
                {
                    providerFooterTextView.Visibility = ViewStates.Gone;
                    providerFooterProgressBar.Visibility = ViewStates.Visible;
                    providerFooterRetryButton.Visibility = ViewStates.Gone;
                    providerFooterLinearLayout.Visibility = ViewStates.Visible;
                    providerSearchListView.SetFooterDividersEnabled(true);
                    ThreadPool.QueueUserWorkItem(
                                            o => { LoadMoreProviders(); });
                }
            }
            catch (Exception ecx)
            {
                Log.Error("Claims Fragment ::  Retry Load History Claims ", ecx.Message, ecx);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderSearchActivityRetryLoadMore, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ecx, Errors.ErrorProviderSearchActivityRetryLoadMore);
                }

            }
        }

        /// <summary>
        /// Enables the map button again when returning, for example from the map screen opened by
        /// mapSearchButtonClicked.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            mapSearchButton.Enabled = true;
        }

        /// <summary>
        /// Checks Wi-Fi, then mobile, then the active network, and returns true at the first
        /// connected one; an exception shows a toast and returns false.
        /// </summary>
        private bool HasConnection()
        {
            Log.Debug("Claims Activity", "Has Connection");
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)this.GetSystemService(Context.ConnectivityService);
                NetworkInfo wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
                if (wifiInfo != null && wifiInfo.IsConnected)
                {
                    return true;
                }
                NetworkInfo mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
                if (mobileInfo != null && mobileInfo.IsConnected)
                {
                    return true;
                }

                NetworkInfo activeNetwork = connectivityManager.ActiveNetworkInfo;
                if (activeNetwork != null && activeNetwork.IsConnected)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ecx)
            {
                Log.Error("Claim Activity ::  Has Connection ", ecx.Message, ecx);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderSearchActivityHasConnection, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ecx, Errors.ErrorProviderSearchActivityHasConnection);
                }
                return false;
            }
        }
    }
}
