/*
 * Shows a paginated, swipe-refreshable list of feed items for one entity, reading them from the
 * local store through SolnozaRepository and syncing them with a web service through SyncFeed.
 * OnCreateView wires up the list, a footer (status text, progress bar, retry button) and the swipe
 * refresher. OnResume and RefreshList then build a fresh adapter from the repository. Swipe
 * refresh and scrolling to the end both run the network call on a thread-pool thread, and the
 * results return to the UI through RunOnUiThread. The loadingMore and moreHistory flags control
 * paging. Tapping an item opens a contact-edit screen or an options dialog that receives this
 * fragment. The download, share and URL progress callbacks react to the status strings START,
 * PROGRESS, ALREADY_DOWNLOADED, SUCCESS, DENIED and FAILURE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Webkit;
using Android.Graphics.Drawables;
using Android.Util;

using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile.DataAccess;
using AndroidX.Core.Content;

using Java.IO;
using static Android.Webkit.WebChromeClient;
using AndroidX.SwipeRefreshLayout.Widget;
using Xamarin.Essentials;

namespace BelvoTec
{
    public class FeedFragment : Fragment
    {
        /// <summary>
        /// Replaced by a new instance, with feedItems, each time the list is reloaded from the
        /// repository, so references to an older adapter go stale after a refresh.
        /// </summary>
        protected FeedListAdapter feedListAdapter;
        protected ListView feedListView;
        /// <summary>
        /// Indexed by the clicked row's id in OnListItemClick; OnResume and RefreshList both
        /// replace the whole list with a new repository read.
        /// </summary>
        protected IList<FeedItem> feedItems;

        private View view;

        /// <summary>
        /// The footer row and its children are shared by the scroll, retry and refresh paths, which
        /// switch them between progress, "No Connection" with retry, and hidden.
        /// </summary>
        private View feedFooterView;
        private TextView feedFooterTextView;
        private ProgressBar feedFooterProgressBar;
        private Button retryButton;
        private LinearLayout feedFooterLinearLayout;
        /// <summary>
        /// Holds the file most recently handed to OpenDocument.
        /// </summary>
        private Java.IO.File targetPath;
        /// <summary>
        /// One dialog shared by DocumentLoadProgress, ShareDocumentLoadProgress and ShowProgress:
        /// each START status replaces it, and later statuses dismiss whichever dialog is current.
        /// </summary>
        private ProgressDialog progressDialog;
        private int screenWidth, screenHeight;
        private DocumentFragment documentFragment;
        private SwipeRefreshLayout feedRefresher;
        /// <summary>
        /// loadingMore blocks a second history request while one is pending and is cleared only at
        /// the end of LoadHistoryFeedItems. moreHistory starts true and becomes false for good once
        /// the server reports NO_DATA_LOADED.
        /// </summary>
        private bool loadingMore, moreHistory = true;
        /// <summary>
        /// codeBlock records which step of a document operation is running, so the catch blocks can
        /// add it to the error toast and the tracked error.
        /// </summary>
        private String entity, entityType, reqEntity, reqEntityType, codeBlock;
        /// <summary>
        /// Cached scroll position (first visible row and its pixel offset). OnSaveInstanceState and
        /// LoadHistoryFeedItems write it, and OnResume applies it.
        /// </summary>
        private int listViewTop, listViewIndex;
        private HipApplication hipApplication;

        /// <summary>
        /// With this constructor, entity and the related fields come only from Arguments in
        /// OnCreateView or from the setters.
        /// </summary>
        public FeedFragment() { }

        /// <summary>
        /// Stores the shown entity and the requesting entity. All four are passed on to sync calls,
        /// dialogs, the document fragment and the contact-edit screen.
        /// </summary>
        public FeedFragment(String entity, String entityType, String reqEntity, String reqEntityType)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
        }

        public void SetEntity(String entity) { this.entity = entity; }

        public void SetEntityType(String entityType) { this.entityType = entityType; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Log.Debug("Feed Fragment", "**** OnCreateView() ****");
            try
            {
                // Arguments take priority: when present, all four values are overwritten, and a
                // missing key yields null even if the constructor had set a value.
                if (this.Arguments != null)
                {   // If the activity begins this fragment, then set entity and entity type
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                }

                // The application object holds the logged-in user name and password, which every
                // sync call needs.
                hipApplication = (HipApplication)Application.Context.ApplicationContext;

                // delete any notification of this type
                NotificationManager mNotifyMgr = (NotificationManager)Activity.GetSystemService(Context.NotificationService);
                // Cancels the system notification stored for this user under type "FEED" and
                // deletes its record, so opening the feed clears the pending alert.
                Notif notif = SolnozaRepository.GetNotifForType(hipApplication.UserName, "FEED");
                if (notif != null) {
                    mNotifyMgr.Cancel(notif.NotifNumber);
                    SolnozaRepository.DeleteNotif(notif);
                }

                // Inflated without a parent, so the returned view is not attached here; the
                // fragment manager attaches it.
                view = inflater.Inflate(Resource.Layout.Feed_Fragment, null);
                feedListView = (ListView)view.FindViewById(Resource.Id.feedListView);
                feedListView.ItemClick += OnListItemClick;

                if (savedInstanceState != null)
                {   //// restore previous scroll position
                    // Reads the keys "index" and "top" written by OnSaveInstanceState.
                    int index = savedInstanceState.GetInt("index");
                    int top = savedInstanceState.GetInt("top");
                    feedListView.SetSelectionFromTop(index, top);
                }

                LinearLayout topLayout = view.FindViewById<LinearLayout>(Resource.Id.feed_fragment_top_linear_layout);
                screenWidth = topLayout.Width;
                screenHeight = topLayout.Height;

                // footer listview
                feedFooterView = inflater.Inflate(Resource.Layout.feed_footer, null);
                // The footer is added before OnResume assigns an adapter, so it always sits after
                // the last feed row and counts in the scroll event's TotalItemCount.
                feedListView.AddFooterView(feedFooterView);
                feedListView.Scroll += OnFeedListScroll;

                // The footer's children are found through the list, which works because the footer
                // was just added to it.
                feedFooterTextView = feedListView.FindViewById<TextView>(Resource.Id.feedFooterTextView);
                feedFooterProgressBar = feedListView.FindViewById<ProgressBar>(Resource.Id.feedFooterProgressBar);
                retryButton = feedListView.FindViewById<Button>(Resource.Id.feedFooterRetry);
                feedFooterLinearLayout = feedListView.FindViewById<LinearLayout>(Resource.Id.feedFooterLinearLayout);
                // Retry gives the only way to request history again after an offline scroll,
                // because that path leaves loadingMore set.
                retryButton.Click += (a, b) => RetryLoadHistoryFeedItems();

                Log.Debug("Feed Fragment", "Child count:" + topLayout.ChildCount.ToString());

                // swipe refresher setup
                feedRefresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);

                // color of the spinning icon
                // background color is specified in the feed_fragment_xml
                feedRefresher.SetColorScheme(Android.Resource.Color.HoloOrangeDark, Android.Resource.Color.HoloGreenLight, Android.Resource.Color.HoloBlueLight, Android.Resource.Color.HoloRedLight);
                // The spinner stays visible until LoadNewFeedItems or the offline branch clears
                // Refreshing.
                feedRefresher.Refresh += OnFeedSwipeRefresh;

                return view;

            } catch (Exception ex) {
                // If building the view fails, a toast shows the error code, the host activity is
                // finished and MetroTileActivity is brought to the front. The returned view may
                // then be null or half set up.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorFeeedLoadView, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorFeeedLoadView);

                // go back to main sub activity
                Intent nextScreen = new Intent(Activity, typeof(MetroTileActivity));
                nextScreen.SetFlags(ActivityFlags.ReorderToFront);
                StartActivity(nextScreen);
                this.Activity.Finish();

                return view;
            }
        }

        // OnSwipeRefresh
        public void OnFeedSwipeRefresh(Object sender, EventArgs e)
        {
            Log.Debug("Feed Fragment", "Feed Swipe Refresh");
            try
            {
                if (HasConnection()) // check internet connection
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(o => LoadNewFeedItems());
                }
                else 
                {
                    feedRefresher.Refreshing = false;
                    Toast.MakeText(Activity, "No internet connection", ToastLength.Long).Show();
                }

            } catch (Exception ex) {
                // print stacktrace
                Log.Error("Feed Fragment :: Feed Swipe Refresh", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedSwipeRefresh, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedSwipeRefresh);

                feedRefresher.Refreshing = false;
            }
        }

        // OnListScroll 
        // This is where the history feed is loaded for pagination.
        // Here, if the listView has been scrolled to the end, more items are loaded.
        public void OnFeedListScroll(object sender, AbsListView.ScrollEventArgs e)
        {
            Log.Debug("Feed Fragment", "Feed Scroll");
            try
            {
                int lastInScreen = e.FirstVisibleItem + e.VisibleItemCount;
                // Once history is exhausted, every scroll event tries to remove the footer again.
                if (!moreHistory)
                {   // no more history to load
                    feedListView.RemoveFooterView(feedFooterView);
                }
                else
                {

                    // FirstVisibleItem > 0 stops a load when the whole list fits on screen with
                    // the first row visible, and loadingMore stops a second load while one is
                    // pending.
                    if ((lastInScreen == e.TotalItemCount) && (!(loadingMore)) && (e.FirstVisibleItem > 0))
                    {   // end of list and not already loading more data

                        // Set before the connection check. In the offline branch it stays true, so
                        // further scrolling does nothing until the retry button starts
                        // LoadHistoryFeedItems, which clears it.
                        loadingMore = true;
                        if (HasConnection())
                        {
                            feedFooterTextView.Visibility = ViewStates.Gone;
                            feedFooterProgressBar.Visibility = ViewStates.Visible;
                            retryButton.Visibility = ViewStates.Gone;
                            feedFooterLinearLayout.Visibility = ViewStates.Visible;
                            feedListView.SetFooterDividersEnabled(true);

                            // The footer shows only the progress bar while the worker fetches the
                            // next page.
                            System.Threading.ThreadPool.QueueUserWorkItem(o => LoadHistoryFeedItems());
                        }
                        else
                        {
                            feedFooterTextView.Visibility = ViewStates.Visible;
                            feedFooterProgressBar.Visibility = ViewStates.Gone;
                            retryButton.Visibility = ViewStates.Visible;
                            feedFooterLinearLayout.Visibility = ViewStates.Visible;
                            feedListView.SetFooterDividersEnabled(true);
                            // Offline: the footer shows the status text and retry button instead
                            // of the progress bar.
                            feedFooterTextView.Text = "No Connection";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment ::  Feed Scroll", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedListScroll, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedListScroll);
            }
        }

        // This method loads new items when user swipes to refresh
        public void LoadNewFeedItems()
        {
            try
            {
                hipApplication = (HipApplication)Application.Context.ApplicationContext;
                string resultCode = SyncFeed.UpdateFeed(this.entity, this.entityType, hipApplication.UserName, hipApplication.Password);

                if (resultCode != "DATA_LOADED" &&
                   resultCode != "NO_DATA_LOADED")
                {
                    Activity.RunOnUiThread(() => Toast.MakeText(Activity, "Error calling web.", ToastLength.Long).Show());
                }

                // only show feed if on this active fragment
                if (IsVisible)
                {
                    Activity.RunOnUiThread(() => RefreshList());
                }

                // The refresher is reset only while the fragment is still attached to an activity.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => feedRefresher.Refreshing = false);
                }

            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment :: load new feed items", ex.Message, ex);
                // Activity is copied once, so the null check and the lambda use the same reference
                // even if the fragment detaches in between.
                var activity = Activity;
                activity?.RunOnUiThread(() => Toast.MakeText(activity, "Error - Loading Data " + Errors.ErrorLoadNewFeedItems, ToastLength.Long).Show());

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorLoadNewFeedItems);

                // Also stops the spinner on failure, so it never keeps spinning after an
                // exception.
                activity?.RunOnUiThread(() => feedRefresher.Refreshing = false);
            }
        }

        // This method load items when user scrolls down the listview
        private void LoadHistoryFeedItems()
        {
            hipApplication = (HipApplication)Application.Context.ApplicationContext;
            string resultCode = SyncFeed.LoadHistory(this.entity, this.entityType, AppProperties.FeedFetchCount, hipApplication.UserName, hipApplication.Password);

            Log.Info("FeedFragment", "resultCode:" + resultCode);

            if (resultCode == "FAILURE")
            {
                Activity.RunOnUiThread(() => Toast.MakeText(Activity, "Error calling web.", ToastLength.Long).Show());
            }
            else if (resultCode == "DATA_LOADED")
            {
                // cache list position
                int idx = feedListView.FirstVisiblePosition;
                View v = feedListView.GetChildAt(0);
                int top = (v == null) ? 0 : v.Top;
                listViewIndex = idx;
                listViewTop = top;

                // only show feed if on this active fragment
                if (IsVisible)
                {
                    // Both posts run in order on the UI thread, so the selection is applied to the
                    // new adapter that RefreshList just set and not to the old one.
                    Activity.RunOnUiThread(() => RefreshList());
                    Activity.RunOnUiThread(() => feedListView.SetSelectionFromTop(listViewIndex, listViewTop));
                }
            }
            else if (resultCode == "NO_DATA_LOADED")
            {
                // no more history to load
                moreHistory = false;

                // only change it on this active fragment
                if (IsVisible)
                {
                    Activity.RunOnUiThread(() => feedListView.RemoveFooterView(feedFooterView));
                }
            }

            // Cleared whatever the result code, so the next scroll to the end can ask for another
            // page.
            loadingMore = false;
        }

        private void RetryLoadHistoryFeedItems()
        {
            Log.Debug("Feed Fragment", "Retry Load History Feed ");
            try
            {
                if (HasConnection())
                {
                    feedFooterTextView.Visibility = ViewStates.Gone;
                    feedFooterProgressBar.Visibility = ViewStates.Visible;
                    retryButton.Visibility = ViewStates.Gone;
                    feedFooterLinearLayout.Visibility = ViewStates.Visible;
                    feedListView.SetFooterDividersEnabled(true);

                    System.Threading.ThreadPool.QueueUserWorkItem(o => LoadHistoryFeedItems());
                }
            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment ::  Retry Load History Feed ", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorRetryLoadHistoryFeedItems, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorRetryLoadHistoryFeedItems);

                feedRefresher.Refreshing = false;
            }
        }

        /**
         * This method is used to check the internet connection
         */
        private Boolean HasConnection()
        {
            Log.Debug("Feed Fragment", "Has Connection");
            try
            {
                ConnectivityManager connMager = (ConnectivityManager)Activity.GetSystemService(Context.ConnectivityService);
                NetworkInfo network = connMager.GetNetworkInfo(ConnectivityType.Wifi);
                if ((network != null) && (network.IsConnected))
                {
                    return true;
                }
                network = connMager.GetNetworkInfo(ConnectivityType.Mobile);
                if ((network != null) && (network.IsConnected))
                {
                    return true;
                }
                network = connMager.ActiveNetworkInfo;
                if ((network != null) && (network.IsConnected))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment ::  Has Connection ", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedHasConnection, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedHasConnection);
                return false;
            }
        }

        // Saving the current list position
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // save list position
            int idx = feedListView.FirstVisiblePosition;
            View v = feedListView.GetChildAt(0);
            int top = (v == null) ? 0 : v.Top;
            outState.PutInt("top", top);
            outState.PutInt("index", idx);
            listViewTop = top;
            listViewIndex = idx;
        }

        // OnListItemClick
        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Log.Debug("Feed Fragment", "On List Item Click");
            try
            {
                FeedItem feedItem = feedItems[(int)e.Id];

                // Notification items act by DismissAction: "home_tel_capture" opens the
                // contact-edit screen for the dependant in LinkedValue, "on_click" opens the
                // options dialog, and any other action does nothing.
                if ((feedItem.ItemType == "notif_warn") ||
                   (feedItem.ItemType == "notif_question"))
                {

                    if (feedItem.DismissAction == "home_tel_capture")
                    {
                        Intent nextScreen = new Intent(Activity, typeof(EditContactDetailsActivity));
                        nextScreen.PutExtra("MemberNumber", entity);
                        nextScreen.PutExtra("DependantNo", (int)feedItem.LinkedValue);
                        nextScreen.PutExtra("reqEntity", this.reqEntity);
                        nextScreen.PutExtra("reqEntityType", this.reqEntityType);
                        nextScreen.PutExtra("Activicty", "DependantActivity");
                        nextScreen.PutExtra("Fragment", "Feed");
                        StartActivity(nextScreen);
                    }
                    else if (feedItem.DismissAction == "on_click")
                    {
                        // The dialog gets this fragment along with the entity values and the item.
                        FeedItemOptionsDialogFragment newFragment = new FeedItemOptionsDialogFragment(this.entity, this.entityType, this.reqEntity, this.reqEntityType, feedItem, this);
                        newFragment.Show(FragmentManager, "FeedItemOptions");

                    }
                }
                else if ((feedItem.ItemType == "statement") ||
                       (feedItem.ItemType == "tax") ||
                       (feedItem.ItemType == "card") ||
                       (feedItem.ItemType == "payment") ||
                       (feedItem.ItemType == "claim") ||
                       ((feedItem.ItemType == "enquiry") && (feedItem.DocumentNumber != 0)) ||
                       (feedItem.ItemType == "document") ||
                       ((feedItem.ItemType == "app") && (feedItem.DocumentNumber != 0)))
                {   // display Documnet selected

                    FeedItemOptionsDialogFragment newFragment = new FeedItemOptionsDialogFragment(this.entity, this.entityType, this.reqEntity, this.reqEntityType, feedItem, this);
                    newFragment.Show(FragmentManager, "FeedItemOptions");
                }

                // Read marking runs for every tapped item, whatever its type and even if no screen
                // was opened.
                if ((feedItem.Read != null) && (feedItem.Read == "N"))
                {   // no unread -- update unread and refresh 
                    feedListAdapter.SetToRead(e.Position);
                }

            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment ::  On List Item Click ", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedListItemClick, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedListItemClick);
            }
        }

        /// <summary>
        /// Returns null when the URL has no extension Android can find or when the extension has no
        /// known MIME type.
        /// </summary>
        public static String GetMimeType(String url)
        {
            String type = null;
            String extension = MimeTypeMap.GetFileExtensionFromUrl(url);
            if (extension != null)
            {
                type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return type;
        }

        public override void OnResume()
        {
            // call on resume for the Fragment
            base.OnResume();

            // Registers this fragment on the application object; OnDetach clears it again.
            hipApplication.currentFragment = this;

            try
            {
                if (hipApplication == null)
                {
                    hipApplication = (HipApplication)Application.Context.ApplicationContext;
                }


                if (hipApplication.AppTimedOut)
                {
                    Intent activityIntent = new Intent(Activity, typeof(LoginActivity));
                    activityIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    StartActivity(activityIntent);
                }
                else
                {
                    Log.Debug("Feed Fragment", "On Resume");

                    Log.Debug("Feed Fragment", "**** OnResume ****");

                    // Load the list of feedItems
                    feedItems = SolnozaRepository.GetFeed(this.entity, this.entityType);

                    Log.Debug("Feed Fragment", "Feed item count :" + feedItems.Count.ToString());

                    // Create and set the feed list adapter
                    feedListAdapter = new FeedListAdapter(Activity, feedItems);
                    feedListView.Adapter = feedListAdapter;
                    feedListAdapter.NotifyDataSetChanged();

                    // restore list position
                    feedListView.SetSelectionFromTop(listViewIndex, listViewTop);
                    Log.Debug("Feed Fragment", "feedListView.FirstVisiblePosition : " + feedListView.FirstVisiblePosition.ToString() +
                                              " feedListView.LastVisiblePosition : " + feedListView.LastVisiblePosition.ToString() + " feedListView.Count : " + feedListView.Count.ToString());

                    // At the top of the list the footer and its divider are hidden, so a fresh
                    // open shows no loading row until the user scrolls.
                    if (listViewIndex == 0)
                    {   // make list appear at the top when Loading
                        Log.Debug("Feed Fragment", "Hide Feed Footer");
                        feedFooterTextView.Visibility = ViewStates.Gone;
                        feedFooterProgressBar.Visibility = ViewStates.Gone;
                        retryButton.Visibility = ViewStates.Gone;
                        feedFooterLinearLayout.Visibility = ViewStates.Gone;
                        feedListView.SetFooterDividersEnabled(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment :: On List Item Click ", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedOnResume, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedOnResume);

                // If the reload fails, the host activity is closed instead of showing an empty
                // list.
                Activity.Finish();
            }
        }

        /// <summary>
        /// Must run on the UI thread; the workers post it with RunOnUiThread. A new adapter resets
        /// the scroll position, which is why LoadHistoryFeedItems reapplies the selection
        /// afterwards. The footer is hidden, but its divider setting is left alone.
        /// </summary>
        public void RefreshList()
        {
            Log.Debug("Feed Fragment", "Refresh List");
            try
            {
                // Load the list of feedItems
                feedItems = SolnozaRepository.GetFeed(this.entity, this.entityType);

                // Create and set the feed list adapter
                feedListAdapter = new FeedListAdapter(Activity, feedItems);
                feedListView.Adapter = feedListAdapter;
                feedListAdapter.NotifyDataSetChanged();

                // Hide footer
                feedFooterTextView.Visibility = ViewStates.Gone;
                feedFooterProgressBar.Visibility = ViewStates.Gone;
                retryButton.Visibility = ViewStates.Gone;
                feedFooterLinearLayout.Visibility = ViewStates.Gone;

            }
            catch (Exception ex)
            {
                // print stacktrace
                Log.Error("Feed Fragment :: Refresh List ", ex.Message, ex);
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnFeedRefreshList, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorOnFeedRefreshList);

                feedRefresher.Refreshing = false;
            }
        }


        /*
         * This method shows a separate fragment. Depending on the feeditem, there may be a remark and/or a documentnumber.
         * If a documentnumber then the document is also shown
         */
        public void ShowDocumentFragment(long feedItemId)
        {
            Log.Debug("Feed Fragment", "Show Document Fragment");

            bool first = false;

            // Whatever the frame holds now, which may be another fragment type or nothing.
            Fragment fr = FragmentManager.FindFragmentById(Resource.Id.feed_details_frame);

            if ((documentFragment == null) || (!documentFragment.IsViewActive()))
            {
                documentFragment = new DocumentFragment(entity, entityType, reqEntity, reqEntityType, feedItemId);
                fr = documentFragment;
                first = true;
            }
            else
            {
                documentFragment.RefreshFragment(entity, entityType, feedItemId);
            }

            // Covers the case where the cached fragment was refreshed but the frame currently
            // shows a fragment of a different type.
            if ((fr == null) || (fr.GetType() != typeof(DocumentFragment)))
            {
                fr = documentFragment;
                first = true;
            }

            //  in case first time or fragment has not been added
            if ((first) || (!fr.IsAdded))
            {

                // Execute a transaction, replacing any existing fragment with the new one
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.feed_details_frame, fr);
                ft.SetTransition(FragmentTransit.FragmentFade);
                ft.Commit();
                Log.Debug("Feed Fragment", "Fragment committed");
            }
            else if (!fr.IsVisible)
            {
                //  make frame visible again, for transaction change
                Log.Debug("Feed Fragment", "making frame visible again");
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.SetTransition(FragmentTransit.FragmentFade);
                // Detach followed by attach in one transaction tears down and rebuilds the
                // fragment's view, showing it again with the refreshed item.
                ft.Detach(documentFragment);
                ft.Attach(documentFragment);
                ft.Commit();
            }
        }

        /*
         * This method controls the download of a document
         */
        public void DocumentLoadProgress(String status, String message, Object returnedObject)
        {
            try
            {
                // codeBlock is updated at each stage, so an error message names the step that
                // failed.
                codeBlock = "failed to initialize download.";
                if (Activity != null)
                {
                    if (status == "START") // start loading the page data
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            codeBlock = "unable to download document.";

                            progressDialog = new ProgressDialog(Activity);
                            progressDialog.SetTitle("Download Document");
                            progressDialog.SetMessage("Downloading...");
                            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                            progressDialog.SetCancelable(false);
                            progressDialog.Show();

                            // set the title divider color of new view
                            int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                            View titleDivider = progressDialog.FindViewById(resourceId);
                            if (titleDivider != null)
                            {
                                titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.DialogAccentColor));
                            }

                        });
                    }
                    else if (status == "PROGRESS") // update progress bar
                    {
                        codeBlock = "unable to load the document.";
                        // message carries the progress value as a decimal string.
                        Activity.RunOnUiThread(() => progressDialog.Progress = Convert.ToInt32(message));
                    }
                    else if (status == "ALREADY_DOWNLOADED") // not on 
                    {
                        codeBlock = "unable to open file on device.";
                        // isFileInCache returns true
                        Hashtable files = (Hashtable)returnedObject;
                        String filename = files["filename"].ToString();
                        String mimeType = files["mimeType"].ToString();

                        // The dismiss and the open are posted in this order, so the dialog closes
                        // before the viewer intent starts.
                        Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                        Activity.RunOnUiThread(() => OpenDocument(filename, mimeType));
                    }
                    else if ((status == "SUCCESS") || // data returned
                            (status == "DENIED") || // data returned
                            (status == "FAILURE")) // data returned
                    {

                        // switch to UI thread- as progress dialog, fill in and show model dialog
                        if ((status == "DENIED") || (status == "FAILURE"))
                        {
                            codeBlock = "unable to download file at this moment.";
                            Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                            Activity.RunOnUiThread(() =>
                                Toast.MakeText(Activity, message, ToastLength.Long).Show()
                            );
                        }
                        else if (status == "SUCCESS")
                        {
                            codeBlock = "unable to open the document.";
                            // isFileInCache returns true
                            Hashtable files = (Hashtable)returnedObject;
                            String filename = files["filename"].ToString();
                            String mimeType = files["mimeType"].ToString();

                            Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                            Activity.RunOnUiThread(() => OpenDocument(filename, mimeType));
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failing stage from codeBlock together with the fixed error code.
                Activity.RunOnUiThread(() => Toast.MakeText(Activity, "Error - Loading Data " + codeBlock + " " + Errors.ErrorFeedDocumentLoadProgress, ToastLength.Long).Show());

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorFeedDocumentLoadProgress + " " + codeBlock);

                // Only when a dialog had been created is it dismissed and the host activity
                // finished.
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                    Activity.Finish();
                }
            }
        }

        /*
       *  This method controls the share of a document
       */
        public async void ShareDocumentLoadProgress(String status, String message, Object returnedObject)
        {
            try
            {
            if (Activity != null)
            {
                if (status == "START") // start loading the page data
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Share Document");
                        progressDialog.SetMessage("Downloading...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // set the title divider color of new view
                        int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.DialogAccentColor));
                        }

                    });
                }
                else if (status == "PROGRESS") // update progress bar
                {
                    Activity.RunOnUiThread(() => progressDialog.Progress = Convert.ToInt32(message));
                }
                else if (status == "ALREADY_DOWNLOADED") // not on 
                {
                    // isFileInCache returns true
                    Hashtable files = (Hashtable)returnedObject;
                    String filename = files["filename"].ToString();

                    Activity.RunOnUiThread(() => progressDialog.Dismiss());

                    // Builds the path Downloads/{InsurerName}MemberAppDocuments/{filename}; for
                    // example an InsurerName of "X" and "a.pdf" give
                    // ".../Download/XMemberAppDocuments/a.pdf".
                    string targetPathStr = System.IO.Path.Combine(
                                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path,
                                    WebProperties.InsurerName + "MemberAppDocuments", filename);

                    // ShareFileRequest sits behind this Xamarin.Essentials experimental flag, so
                    // the flag is enabled before the request is built.
                    ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

                    ShareFileRequest request = new ShareFileRequest();
                    request.Title = filename;
                    request.File = new ShareFile(targetPathStr);

                    // Awaiting the share sheet means a failure while sharing lands in the catch
                    // below, which dismisses the dialog and shows a toast.
                    await Share.RequestAsync(request);
                }
                else if ((status == "SUCCESS") || // data returned
                        (status == "DENIED") || // data returned
                        (status == "FAILURE")) // data returned
                {

                    if ((status == "DENIED") || (status == "FAILURE"))
                    {
                        Activity.RunOnUiThread(() => progressDialog.Dismiss());
                        Activity.RunOnUiThread(() =>
                            Toast.MakeText(Activity, message, ToastLength.Long).Show()
                        );

                    }
                    else if (status == "SUCCESS")
                    {
                        // isFileInCache returns true
                        Hashtable files = (Hashtable)returnedObject;
                        String filename = files["filename"].ToString();

                        // Same steps as the ALREADY_DOWNLOADED branch: dismiss the dialog, then
                        // share the file from the Downloads folder.
                        Activity.RunOnUiThread(() => progressDialog.Dismiss());
                        string targetPathStr = System.IO.Path.Combine(
                                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path,
                                    WebProperties.InsurerName + "MemberAppDocuments", filename);

                        ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

                        ShareFileRequest request = new ShareFileRequest();
                        request.Title = filename;
                        request.File = new ShareFile(targetPathStr);

                        await Share.RequestAsync(request);
                    }


                }
            }
            }
            catch (Exception ex)
            {
                Log.Error("Feed Fragment :: Share Document", ex.Message, ex);
                var activity = Activity;
                // Dismissal and toast run together in one post, and only while the fragment still
                // has an activity.
                activity?.RunOnUiThread(() =>
                {
                    if (progressDialog != null)
                        progressDialog.Dismiss();
                    Toast.MakeText(activity, "Unable to open this file.", ToastLength.Long).Show();
                });
            }
        }

        /**
         * post and dialog for allowing user to choose an option to open the file
         */
        public void OpenDocument(String targetPathStr, String mimeType)
        {
            try
            {

                codeBlock = "unable to open document.";
                // Kept in the targetPath field; the FileProvider branch builds its Uri from it.
                targetPath = new Java.IO.File(targetPathStr);

                Intent share = new Intent(Intent.ActionView);
                Log.Debug("DocumentProgress", "filename:" + targetPathStr);
                Log.Debug("DocumentProgress", "mime type:" + mimeType);
                Log.Debug("DocumentProgress", "old mime type:" + GetMimeType("test.pdf"));

                if ((((int)Android.OS.Build.VERSION.SdkInt) < (int)Android.OS.BuildVersionCodes.Lollipop) && (mimeType.Contains("image", StringComparison.OrdinalIgnoreCase)))
                {
                    // required by Jelly bean to upload file
                    codeBlock = "unable to find the document.";
                    // In this branch the Uri points at App._file, not at targetPathStr.
                    targetPath = new Java.IO.File(App._file.AbsolutePath);
                    Android.Net.Uri uri = Android.Net.Uri.FromFile(targetPath);
                    share.SetDataAndType(uri, mimeType);

                }
                else
                {
                    // non jelly bean
                    // see: https://developer.xamarin.com/guides/android/platform_features/intents/opening_a_file_with_external_apps/
                    codeBlock = "unable to find the correct document.";
                    // The authority comes from the file_provider_authority string resource.
                    // FileProvider throws if the file is outside its configured paths, which the
                    // catch reports with this codeBlock.
                    Android.Net.Uri photoURI = FileProvider.GetUriForFile(Activity, GetString(Resource.String.file_provider_authority), targetPath);
                    share.SetDataAndType(photoURI, mimeType);
                    // The grant flags let the receiving app read (and write) the content Uri
                    // without holding storage permission.
                    share.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                }

                // Despite its name, this holds the list of activities that can handle the intent
                // with the default category.
                IList<ResolveInfo> packageManager = Activity.PackageManager.QueryIntentActivities(share, PackageInfoFlags.MatchDefaultOnly);

                if (packageManager != null && packageManager.Count > 0)
                {
                    codeBlock = "unable to open the document at this moment.";
                    Activity.StartActivity(share);
                }
                else
                {
                    codeBlock = "unable to load the document.";
                    if (packageManager == null)
                    {
                        Log.Debug("DocumentProgress", "packageManager is null");
                    }
                    else if (packageManager.Count == 0)
                    {
                        Log.Debug("DocumentProgress", "packageManager.Count == 0");
                    }
                    Toast.MakeText(Activity, "Unable to open this file.", ToastLength.Long).Show();
                    Log.Debug("DocumentProgress", "mime type:" + targetPathStr);
                    Log.Debug("DocumentProgress", "mime type:" + GetMimeType(targetPathStr));
                }
            }
            catch (Exception ex)
            {
                Activity.RunOnUiThread(() => Toast.MakeText(Activity, "Error - Loading Data " + codeBlock + " " + Errors.ErrorFeedOpenDocument, ToastLength.Long).Show());

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorFeedOpenDocument + " " + codeBlock);

                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
            }
        }


        public void ViewDocumentViaBroswer(FeedItem feeditem)
        {
            long docId = feeditem.DocumentNumber;
            // get secure url from webservice
            SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", docId.ToString(), ShowProgress, hipApplication.UserName, hipApplication.Password);
        }

        // navigate to the browser selection
        public void goWeb(String website)
        {
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            {
                website = "http://" + website;
            }

            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            Intent intent = new Intent(Intent.ActionView, uri);
            // ResolveActivity returns null when no installed app handles the URL, and that case
            // shows a toast instead of starting the intent.
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(Activity, "No web browsers available.", ToastLength.Long).Show();
            }
        }


        /// <summary>
        /// Maps a MIME type to its usual extension, or null when Android does not know the type.
        /// </summary>
        public static String GetFileExtension(String mimeType)
        {
            return MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType);
        }

        public override void OnDetach()
        {
            // Clears the reference set in OnResume so the application object stops pointing at a
            // detached fragment.
            hipApplication.currentFragment = null;
            base.OnDetach();
        }

        /// <summary>
        /// Callback for DocumentURLRequest. START opens a "Processing" spinner; SUCCESS expects
        /// returnedObject to be the URL string and opens it through goWeb; DENIED and FAILURE show
        /// message as a toast. Other statuses are ignored, and a null status throws.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status.Equals("START"))
            {
                // Switch to UI thread to update progress bar
                if (this != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // set the title divider color of new view
                        int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.DialogAccentColor));
                        }
                    });
                }
            }
            else if (status.Equals("SUCCESS"))
            {
                // Finish progress dialog
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }

                // Posted after the dismiss, so the dialog closes before the browser intent is
                // started.
                Activity.RunOnUiThread(() => goWeb((string)returnedObject));
            }
            else if (status.Equals("DENIED") || status.Equals("FAILURE"))
            {
                // Finish progress dialog
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }

                Activity.RunOnUiThread(() => Toast.MakeText(Activity, message, ToastLength.Long).Show());
            }
        }
    }
}
