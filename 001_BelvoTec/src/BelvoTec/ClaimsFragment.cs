/*
 * Shows a member's claims in a list that a dependant drop-down filters, reading rows from the
 * local SolnozaRepository store and refreshing that store through SyncClaim. Network work runs on
 * thread-pool threads, and every view change is posted back with RunOnUiThread. A pull-to-refresh
 * fetches newer claims. Scrolling to the bottom fetches older history pages, with a footer row
 * showing progress or a retry button. Changing the drop-down selection clears the local claims and
 * payments and reloads them, and SyncClaim reports back through ShowProgress. The handlers share
 * dependantName, loadingMore, moreHistory and the saved scroll position.
 */
using Database.SQLite.Mobile.DataAccess;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using BelvoTec;
using Android.Util;
using Web.Service.Mobile.WebSync;
using static Web.Service.Mobile.WebSync.HipService;
using AndroidX.SwipeRefreshLayout.Widget;
using static Android.Widget.ListView;
using Xamarin.Essentials;

namespace BelvoTec
{
    [Activity(Label = "CLAIMS", Icon = "@drawable/action_bar_logo")]
    public class ClaimsFragment : Fragment
    { 
        /// <summary>
        /// Root view inflated in OnCreateView and returned to the host; null is returned instead if
        /// setup throws.
        /// </summary>
        View view;

        /// <summary>
        /// Set true when the scroll handler starts a history request and cleared at the end of
        /// LoadHistoryClaims whatever the result, so scroll events in between start no second
        /// request.
        /// </summary>
        bool loadingMore;
        /// <summary>
        /// False until the spinner raises its first ItemSelected event; that event only records the
        /// selection, and only later selections clear and reload data.
        /// </summary>
        bool firstLoad;
        bool firstLoadHistory;
        /// <summary>
        /// Starts true and goes false when the server answers NO_DATA_LOADED; each spinner
        /// selection sets it true again so paging restarts for the new dependant.
        /// </summary>
        bool moreHistory = true;
        /// <summary>
        /// Previous and current spinner positions, kept so a selection can be rolled back when
        /// there is no connection or the sync answers DENIED or FAILURE.
        /// </summary>
        int spinnerBeforeSelection;
        int spinnerAfterSelection;

        /// <summary>
        /// Pixel offset of the first visible row, captured before a history refresh rebuilds the
        /// adapter and used to put the list back where it was.
        /// </summary>
        int listViewTop;

        /// <summary>
        /// Adapter index of the first visible row, paired with listViewTop; both reset to 0 on each
        /// spinner selection.
        /// </summary>
        int listViewIndex;
        int screenWidth;
        int screenHeight;

        protected ClaimListAdaptor claimListAdaptor;
        protected ListView claimsListView;
        protected IList<Claims> claims;

        Spinner dependantsSpinner;
        IList<Dependant> dependants;
        ArrayAdapter<DependantName> adapter;

        View claimsFooterView;
        TextView claimsFooterTextView;
        ProgressBar claimsFooterProgressBar;
        Button retryButton;
        LinearLayout claimsFooterLinearLayout;

        /// <summary>
        /// Set only by constructors and SetEntity; RefreshList uses it as the member number when
        /// one dependant is selected.
        /// </summary>
        string entity;
        string memberNumber = "";
        string entityType;
        string reqEntity;
        string reqEntityType;
        /// <summary>
        /// Names the step LoadNewClaims is in, so its catch block can add the failing step to the
        /// toast and the tracked error.
        /// </summary>
        string codeBlock;

        SwipeRefreshLayout claimRefresher;

        /// <summary>
        /// Created on the UI thread when ShowProgress receives START and dismissed when an end
        /// status arrives.
        /// </summary>
        private ProgressDialog progressDialog;
        /// <summary>
        /// Current spinner item, where DependantNo -1 stands for all dependants. It stays null
        /// until the first ItemSelected event, and LoadNewClaims, LoadHistoryClaims, RefreshList
        /// and ShowProgress all read its DependantNo.
        /// </summary>
        private DependantName dependantName;
        /// <summary>
        /// -999 means no single dependant was requested, so the spinner lists every dependant after
        /// an "ALL DEPENDANTS" entry.
        /// </summary>
        private int DependantNo = -999;
        /// <summary>
        /// Supplies MemberNumber, UserName and Password to every repository and sync call.
        /// </summary>
        private HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

        /// <summary>
        /// Leaves every entity field unset and DependantNo at -999, so the spinner offers all
        /// dependants.
        /// </summary>
        public ClaimsFragment() 
        {
        }

        /// <summary>
        /// entity is also copied into memberNumber, which GetNewFragmentBundle reads.
        /// </summary>
        public ClaimsFragment(string entity, string entityType, string reqEntity, string reqEntityType)
        {
            this.entity = entity;
            this.memberNumber = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
        }

        /// <summary>
        /// Same as the four-argument constructor, but dependantNo limits the spinner to that one
        /// dependant.
        /// </summary>
        public ClaimsFragment(string entity, string entityType, string reqEntity, string reqEntityType, int dependantNo)
        {
            this.entity = entity;
            this.memberNumber = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
            this.DependantNo = dependantNo;
        }

        /// <summary>
        /// Sets only entity; memberNumber stays empty and the entity types stay null.
        /// </summary>
        public ClaimsFragment(string entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// Changes the member number RefreshList uses for single-dependant queries.
        /// </summary>
        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Builds the spinner, list, footer and swipe refresher. Any exception is logged, shown as
        /// a toast, tracked when AppCenter tracking is on, and then finishes the host activity and
        /// returns null.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Log.Debug("Claims Fragment", "** OnCreate **");

            view = inflater.Inflate(Resource.Layout.ClaimsView, container, false);

            try
            {
                IList<Dependant> dependants;

                // In all-dependants mode the member's full dependant list is loaded; otherwise the
                // requested dependant is wrapped in a one-item list. The int is turned into a long
                // by way of its text, for example 3 to "3" to 3L.
                if (DependantNo == -999)
                    dependants = SolnozaRepository.GetDependants(hipApplication.MemberNumber);
                else
                {
                    dependants = new List<Dependant>();
                    dependants.Add(SolnozaRepository.GetDependant(hipApplication.MemberNumber, long.Parse(DependantNo.ToString())));
                }

                // Populate the dependants drop-down
                dependantsSpinner = view.FindViewById<Spinner>(Resource.Id.dependantsSpinner);
                IList<DependantName> dependantList = new List<DependantName>();
                // The -1 entry is only added in all-dependants mode, where it sits at position 0
                // and so is the first selection; -1 is the value RefreshList and ShowProgress test
                // for.
                if (DependantNo == -999)
                    dependantList.Add(new DependantName(-1, "ALL DEPENDANTS"));
                // Each dependant becomes an entry holding its DependantNo and the text "Forename
                // Surname".
                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantList.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                }
                adapter = new ArrayAdapter<DependantName>(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, dependantList);
                dependantsSpinner.Adapter = adapter;
                dependantsSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ItemSelectedHandler);



                //Populate the list view
                claimsListView = view.FindViewById<ListView>(Resource.Id.claimsListView);
                // Shown by the ListView in place of the rows whenever the adapter is empty.
                claimsListView.EmptyView = view.FindViewById<LinearLayout>(Resource.Id.claimsListEmpty);
                claimsListView.ItemClick += OnListItemClick;

                // The first list always holds every claim for the member, whatever DependantNo was
                // passed.
                claims = SolnozaRepository.GetClaims(hipApplication.MemberNumber);

                claimListAdaptor = new ClaimListAdaptor(Activity, claims);

                //footer
                claimsFooterView = inflater.Inflate(Resource.Layout.ClaimsFooter, null);
                // The footer is added before the adapter is assigned, the order older ListView
                // versions require.
                claimsListView.AddFooterView(claimsFooterView);
                claimsListView.Scroll += OnClaimsListScroll;

                //adaptor
                claimsListView.Adapter = claimListAdaptor;

                // The footer widgets are found through the list view because the footer row now
                // belongs to it.
                claimsFooterTextView = claimsListView.FindViewById<TextView>(Resource.Id.claimsFooterTextView1);
                claimsFooterProgressBar = claimsListView.FindViewById<ProgressBar>(Resource.Id.claimsFooterProgressBar1);
                retryButton = claimsListView.FindViewById<Button>(Resource.Id.claimsFooterRetryButton);
                claimsFooterLinearLayout = claimsListView.FindViewById<LinearLayout>(Resource.Id.claimsFooterLinearLayout1);
                retryButton.Click += (a, b) =>
                {
                    RetryLoadHistoryClaims();
                };


                claimRefresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.claimsSwipeRefreshLayout);
                claimRefresher.SetColorScheme(Android.Resource.Color.HoloOrangeDark, Android.Resource.Color.HoloGreenLight, Android.Resource.Color.HoloBlueLight, Android.Resource.Color.HoloRedLight);
                claimRefresher.Refresh += OnClaimsSwipeRefresh;

                // The footer starts fully hidden and is only shown by the scroll and retry paths.
                claimsFooterTextView.Visibility = ViewStates.Gone;
                claimsFooterProgressBar.Visibility = ViewStates.Gone;
                retryButton.Visibility = ViewStates.Gone;
                claimsFooterLinearLayout.Visibility = ViewStates.Gone;
                claimsListView.SetFooterDividersEnabled(false);

                return view;
            }
            catch (Exception e)
            {
                Log.Error("Claims Fragment :: On Create", e.Message, e);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorClaimsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorClaimsLoadView, "");
                }
                this.Activity.Finish();
                return null;
            }
        }

        /// <summary>
        /// Starts a history page load when the bottom row comes into view. For example,
        /// FirstVisibleItem 10 and VisibleItemCount 5 give 15; with TotalItemCount 15 the last row,
        /// the footer included, is on screen.
        /// </summary>
        public void OnClaimsListScroll(object sender, AbsListView.ScrollEventArgs e)
        {
            Log.Debug("Claims Fragment", "Claims Scroll");
            try
            {
                var lastItem = e.FirstVisibleItem + e.VisibleItemCount;
                // Once history is exhausted, every later scroll event removes the footer again.
                if (moreHistory == false)
                {
                    claimsListView.RemoveFooterView(claimsFooterView);
                }
                else if (lastItem == e.TotalItemCount && loadingMore == false && e.FirstVisibleItem > 0) // last item on screen; if first visible item = 0 then there is no scroll to count
                {
                    loadingMore = true;
                    // With a connection the footer shows a progress bar and the load is queued on
                    // the thread pool, so the UI thread is not blocked.
                    if (HasConnection())
                    {
                        claimsFooterTextView.Visibility = ViewStates.Gone;
                        claimsFooterProgressBar.Visibility = ViewStates.Visible;
                        retryButton.Visibility = ViewStates.Gone;
                        claimsFooterLinearLayout.Visibility = ViewStates.Visible;
                        claimsListView.SetFooterDividersEnabled(true);
                        System.Console.WriteLine("Loading new claims, progress visible.");
                        System.Threading.ThreadPool.QueueUserWorkItem(o => LoadHistoryClaims());
                    }
                    else
                    {
                        claimsFooterTextView.Visibility = ViewStates.Visible;
                        claimsFooterProgressBar.Visibility = ViewStates.Gone;
                        retryButton.Visibility = ViewStates.Visible;
                        claimsFooterLinearLayout.Visibility = ViewStates.Visible;
                        claimsListView.SetFooterDividersEnabled(true);
                        claimsFooterTextView.Text = "No Connection";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Claims Fragment ::  Claims Scroll", ex.Message, ex);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorOnClaimsListScroll, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorOnClaimsListScroll, "");
                }
                this.Activity.Finish();
            }
        }

        /// <summary>
        /// Runs on the UI thread. With a connection, LoadNewClaims runs on the thread pool and
        /// clears the refresh spinner itself; without one, the spinner is cleared here and a toast
        /// is shown.
        /// </summary>
        public void OnClaimsSwipeRefresh(object sender, EventArgs e)
        {
            Log.Debug("Claims Fragment", "Claims Swipe Refresh");
            try
            {
                if (WebUtilities.IsConnectedToInternet())
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(o => LoadNewClaims());
                }
                else
                {
                    claimRefresher.Refreshing = false;
                    Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Claims Activity :: Claim Swipe Refresh", ex.Message, ex);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorOnClaimsSwipeRefreshw, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorOnClaimsSwipeRefreshw, "");
                }
                claimRefresher.Refreshing = false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It asks the server for new claims for the selected
        /// dependant, reloads the list from the local store if the fragment is visible, then stops
        /// the refresh spinner. Any answer other than DATA_LOADED or NO_DATA_LOADED gives a
        /// server-failure toast, but the list is still refreshed.
        /// </summary>
        private void LoadNewClaims()
        {
            try
            {
                codeBlock = "unable to receive data from the server.";
                string result = SyncClaim.UpdateClaimsWithMsgs(hipApplication.MemberNumber, dependantName.DependantNo,hipApplication.UserName, hipApplication.Password);
                if (result != "DATA_LOADED" && result != "NO_DATA_LOADED")
                {
                    this.Activity?.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, WebProperties.ServerFailureMessage, ToastLength.Long).Show();
                    });
                }

                // Skips the rebuild when the fragment is not shown, since the list views would not
                // be on screen.
                if (this.IsVisible)
                {
                    codeBlock = "unable to refresh data at this time.";
                    this.Activity.RunOnUiThread(() =>
                    {
                        RefreshList();
                    });
                }

                // The fragment may be detached by the time the server answers, leaving Activity
                // null.
                if (this.Activity != null)
                {
                    codeBlock = "unable to hide the spinner.";
                    this.Activity.RunOnUiThread(() =>
                    {
                        claimRefresher.Refreshing = false;
                    });
                }


            }
            catch (Exception e)
            {
                Log.Error("Claims Activity :: Load new claims", e.Message, e);
                // The activity is read once, so the null check and the posted toast use the same
                // reference.
                var activity = this.Activity;
                activity?.RunOnUiThread(() =>
                {
                    Toast.MakeText(activity, "Error - Loading Data " + codeBlock + Errors.ErrorOnLoadNewClaims, ToastLength.Long).Show();
                    claimRefresher.Refreshing = false;
                });
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorOnLoadNewClaims + " " + codeBlock, "");
                }
            }
        }


        /// <summary>
        /// Used by the footer retry button. It repeats the online branch of the scroll handler; if
        /// there is still no connection, the footer keeps showing "No Connection".
        /// </summary>
        private void RetryLoadHistoryClaims()
        {
            Log.Debug("Claims Fragment", "Retry Load History Claims ");
            try
            {
                if (HasConnection())
                {
                    claimsFooterTextView.Visibility = ViewStates.Gone;
                    claimsFooterProgressBar.Visibility = ViewStates.Visible;
                    retryButton.Visibility = ViewStates.Gone;
                    claimsFooterLinearLayout.Visibility = ViewStates.Visible;
                    claimsListView.SetFooterDividersEnabled(true);
                    System.Threading.ThreadPool.QueueUserWorkItem(o => LoadHistoryClaims());
                }
            }
            catch (Exception e)
            {
                Log.Error("Claims Fragment ::  Retry Load History Claims ", e.Message, e);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorRetryLoadHistoryClaims, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorRetryLoadHistoryClaims, "");
                }
                this.Activity.Finish();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It asks SyncClaim for older claims with ShowProgress as
        /// callback. FAILURE gives a toast, DATA_LOADED rebuilds the list and keeps the scroll
        /// position, and NO_DATA_LOADED stops paging. Exceptions are only logged, and loadingMore
        /// is always cleared at the end.
        /// </summary>
        private void LoadHistoryClaims()
        {
            string result = "";

            try
            {
                result = SyncClaim.LoadHistoryClaimsWithMsgs(hipApplication.MemberNumber, dependantName.DependantNo, new ShowProgress(ShowProgress),hipApplication.UserName, hipApplication.Password);
                firstLoadHistory = true;
                if (result == "FAILURE")
                {
                    this.Activity?.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, WebProperties.ServerFailureMessage, ToastLength.Long).Show();
                    });
                }
                else if (result == "DATA_LOADED")
                {
                    // Records the first visible row and its pixel offset. For example, index 12
                    // with top -40 later gives SetSelectionFromTop(12, -40), which puts that row
                    // back 40 pixels above the list top after the new adapter resets scrolling.
                    int index = claimsListView.FirstVisiblePosition;
                    View v = claimsListView.GetChildAt(0);
                    int top = (v == null) ? 0 : v.Top;

                    listViewIndex = index;
                    listViewTop = top;

                    if (this.IsVisible && this.Activity != null)
                    {
                        // Two posts queue in order on the UI thread, so the position is restored
                        // only after RefreshList has replaced the adapter.
                        this.Activity.RunOnUiThread(() =>
                        {
                            RefreshList();
                        });

                        this.Activity.RunOnUiThread(() =>
                        {
                            claimsListView.SetSelectionFromTop(listViewIndex, listViewTop);
                        });
                    }
                }
                else if (result == "NO_DATA_LOADED")
                {
                    // With moreHistory false, later scroll events remove the footer too, so no
                    // further history requests start.
                    moreHistory = false;
                    if (this.IsVisible)
                    {
                        this.Activity?.RunOnUiThread(() =>
                        {
                            claimsListView.RemoveFooterView(claimsFooterView);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Claims Fragment :: Load History Claims ", e.Message, e);
            }
            loadingMore = false;
        }

        /// <summary>
        /// Must run on the UI thread, and the background callers post it there. It re-reads claims
        /// from the local store for the current selection (-1 gives all claims under the
        /// application's member number, otherwise that entity and dependant) and attaches a new
        /// adapter. It then hides the footer widgets. On error it shows a toast and stops the
        /// refresh spinner.
        /// </summary>
        public void RefreshList()
        {
            Log.Debug("Claims Activity", "Refresh List");
            try
            {
                HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;


                if (dependantName.DependantNo == -1)
                {
                    claims = SolnozaRepository.GetClaims(hipApplication.MemberNumber);
                }
                else
                    claims = SolnozaRepository.GetClaims(entity, dependantName.DependantNo);
                claimListAdaptor = new ClaimListAdaptor(Activity, claims);
                claimsListView.Adapter = claimListAdaptor;

                claimListAdaptor.NotifyDataSetChanged();

                claimsFooterTextView.Visibility = ViewStates.Gone;
                claimsFooterProgressBar.Visibility = ViewStates.Gone;
                retryButton.Visibility = ViewStates.Gone;
                claimsFooterLinearLayout.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                Log.Error("Claims Fragment :: Refresh List ", e.Message, e);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorRefreshList, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorRefreshList, "");
                }
                claimRefresher.Refreshing = false;
            }
        }

        /// <summary>
        /// Returns true if Wi-Fi, mobile data or the active network reports connected, checked in
        /// that order. If the check throws, it shows a toast, finishes the activity and returns
        /// false.
        /// </summary>
        private bool HasConnection()
        {
            Log.Debug("Claims Activity", "Has Connection");
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)this.Activity.GetSystemService(Context.ConnectivityService);
                NetworkInfo wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
                if (wifiInfo != null && wifiInfo.IsConnected)
                {
                    return true;
                }
                else
                {
                    NetworkInfo mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
                    if (mobileInfo != null && mobileInfo.IsConnected)
                    {
                        return true;
                    }
                    else
                    {
                        NetworkInfo activeInfo = connectivityManager.ActiveNetworkInfo;
                        if (activeInfo != null && activeInfo.IsConnected)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Claim Activity ::  Has Connection ", e.Message, e);
                Toast.MakeText(this.Activity, "Error - Loading Data " + Errors.ErrorHasConnection, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorHasConnection, "");
                }
                this.Activity.Finish();
                return false;
            }
        }

        /// <summary>
        /// Handles spinner selections. The previous position is shifted into spinnerBeforeSelection
        /// before the new one is stored. On selections after the first, with a connection, the
        /// spinner is disabled, local claims and payments are deleted, and a fresh "NEW" load from
        /// offset 0 starts. ShowProgress re-enables the spinner when that load finishes. Without a
        /// connection the selection is rolled back.
        /// </summary>
        private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            if (args != null)
            {
                spinnerBeforeSelection = spinnerAfterSelection;
                spinnerAfterSelection = args.Position;
                if (firstLoad == true)
                {
                    if (WebUtilities.IsConnectedToInternet())
                    {
                        dependantsSpinner.Enabled = false;
                        dependantName = adapter.GetItem(args.Position);                      
                        SolnozaRepository.DeleteClaims();
                        SolnozaRepository.DeletePayments();
                        SyncClaim.LoadClaims(hipApplication.MemberNumber, dependantName.DependantNo, "NEW", 0, new ShowProgress(ShowProgress),hipApplication.UserName, hipApplication.Password);
                    }
                    else
                    {
                        dependantsSpinner.Enabled = true;
                        Toast.MakeText(this.Activity, WebProperties.NoConnnectionMessage, ToastLength.Long).Show();
                        spinnerAfterSelection = spinnerBeforeSelection;
                        dependantsSpinner.SetSelection(spinnerAfterSelection);
                    }
                }
                // After either branch the spinner is enabled, dependantName is taken from the
                // event's position, and the scroll state and paging flag are reset.
                dependantsSpinner.Enabled = true;
                dependantName = adapter.GetItem(args.Position);
                firstLoad = true;
                listViewIndex = 0;
                listViewTop = 0;
                moreHistory = true;
            }

        }

        /// <summary>
        /// Callback given to SyncClaim. START opens a non-cancelable spinner dialog. SUCCESS,
        /// DENIED and FAILURE re-enable the drop-down and dismiss the dialog. SUCCESS also reloads
        /// the list from the local store, while DENIED and FAILURE show the message and roll the
        /// spinner back to its previous position. Other statuses are only logged.
        /// </summary>
        public void ShowProgress(string status, String message, Object returnedObject)
        {
            Log.Debug("ClaimsActivity :: ShowProgress", "Status:" + status + " message:" + message);
            if (status == "START")
            {

                if (this != null)
                {

                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this.Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // titleDivider is looked up by name in the platform package and only
                        // tinted when the dialog's theme has one.
                        int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resourceId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.background_dark_red));
                    });

                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                this.Activity.RunOnUiThread(() =>
                {
                    dependantsSpinner.Enabled = true;
                });

                if (progressDialog != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status.Equals("SUCCESS"))
                {
                    IList<Claims> newClaims;
                    // -1 reads every claim in the local store, since it was just cleared and
                    // refilled for this member; otherwise only the chosen dependant's claims are
                    // read.
                    if (dependantName.DependantNo == -1)
                    {
                        newClaims = SolnozaRepository.GetClaims();
                    }
                    else
                        newClaims = SolnozaRepository.GetClaims(hipApplication.MemberNumber, dependantName.DependantNo);

                    this.Activity.RunOnUiThread(() =>
                    {
                        // Detaching the adapter lets the footer be re-added before the adapter
                        // returns, in the order ListView needs. This also restores a footer that
                        // an earlier NO_DATA_LOADED removed.
                        claimsListView.RemoveFooterView(claimsFooterView);
                        claimsListView.Adapter = null;

                        claimListAdaptor.updateList(newClaims);

                        claimsListView.AddFooterView(claimsFooterView);

                        claimsListView.Adapter = claimListAdaptor;

                        claimsFooterTextView.Visibility = ViewStates.Gone;
                        claimsFooterProgressBar.Visibility = ViewStates.Gone;
                        retryButton.Visibility = ViewStates.Gone;
                        claimsFooterLinearLayout.Visibility = ViewStates.Gone;
                        claimsListView.SetFooterDividersEnabled(false);
                    });
                }
                else
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
                        spinnerAfterSelection = spinnerBeforeSelection;
                        dependantsSpinner.SetSelection(spinnerAfterSelection);
                    });
                }
            }
        }

        /// <summary>
        /// Looks up the tapped row's member, dependant and claim number through the adapter indexer
        /// and opens its detail screen.
        /// </summary>
        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            Log.Debug("Claims Activity", "On List Item Click");
            e.View.Selected = true;
            OpenSelectedClaim(claimListAdaptor[e.Position].MemberNumber, claimListAdaptor[e.Position].DependantNo, claimListAdaptor[e.Position].ClaimNumber);
        }

        /// <summary>
        /// Starts SelectedClaimActivity, passing DependantNo and ClaimNumber as long extras under
        /// the keys that activity reads.
        /// </summary>
        public void OpenSelectedClaim(string memberNumber, long DependantNo, long claimNumber)
        {

            Intent intent = new Intent(this.Activity, typeof(SelectedClaimActivity));
            intent.PutExtra("MemberNumber", memberNumber);
            intent.PutExtra("DependantNo", DependantNo);
            intent.PutExtra("ClaimNumber", claimNumber);
            StartActivity(intent);
        }

        /// <summary>
        /// Builds arguments for a tile fragment with memberNumber as both Entity and ReqEntity and
        /// "D" as both entity types; the local entity and entityType hide the fields of the same
        /// names.
        /// </summary>
        private Bundle GetNewFragmentBundle(String tileDestination, String tileName)
        {
            String entity = memberNumber;
            String entityType = "D";
            Bundle arguments = new Bundle();
            arguments.PutString("MemberNumber", memberNumber);
            arguments.PutString("Entity", memberNumber);
            arguments.PutString("EntityType", "D");
            arguments.PutString("ReqEntity", entity);
            arguments.PutString("ReqEntityType", entityType);
            arguments.PutString("Destination", tileDestination);
            arguments.PutString("Title", tileName);

            return arguments;
        }
    }
}
