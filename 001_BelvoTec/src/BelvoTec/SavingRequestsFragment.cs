/*
 * Lists the member's stored saving requests from SolnozaRepository and keeps that list current. It
 * is read when the view is created, again on every resume, and after a pull-to-refresh download.
 * The download runs on a thread-pool thread through SyncSavingsRequest, and its result is handled
 * back on the UI thread, where the list is reread and the refresh spinner stopped. Tapping a row
 * starts SavingRequestPaymentActivity with the member number and that row's claim line number.
 * Each step catches its own errors, and only a failure while building the view closes the
 * activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Refundable claim lines of the member (SavingRequestListAdapter); pull to refresh fetches newer ones,
    // a tap opens SavingRequestPaymentActivity for that claim line.
    public class SavingRequestsFragment : Fragment
    {
        /// <summary>
        /// Member whose requests are listed. It is given at construction and used for both the
        /// local read and the download.
        /// </summary>
        string memberNumber;
        View view;
        ListView savingRequestsListView;
        SwipeRefreshLayout savingRequestsRefresher;
        /// <summary>
        /// The list behind the current adapter. Row clicks index into it, so it is replaced
        /// together with the adapter.
        /// </summary>
        IList<SavingRequest> savingRequests;

        public SavingRequestsFragment(string memberNumber)
        {
            this.memberNumber = memberNumber;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                view = inflater.Inflate(Resource.Layout.SavingRequestsFragmentView, container, false);

                savingRequestsListView = view.FindViewById<ListView>(Resource.Id.savingRequestsListView);
                // The ListView shows this layout whenever the adapter has no rows.
                savingRequestsListView.EmptyView = view.FindViewById<LinearLayout>(Resource.Id.savingRequestsListEmpty);
                savingRequestsListView.ItemClick += OnListItemClick;

                savingRequestsRefresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.savingRequestsSwipeRefreshLayout);
                savingRequestsRefresher.Refresh += OnSavingRequestsSwipeRefresh;

                // Fills the list from local data before any download. OnResume reads it again as
                // the fragment resumes.
                RefreshList();
            }
            catch (Exception e)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorSavingRequestsFragmentLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorSavingRequestsFragmentLoadView, "");
                }
                Activity.Finish();
            }
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // a refund processed in SavingRequestPaymentActivity changes the list
            RefreshList();
        }

        void RefreshList()
        {
            try
            {
                // A new adapter is built on each call, keeping savingRequests and the displayed
                // rows in step.
                savingRequests = SolnozaRepository.GetSavingRequests(memberNumber);
                savingRequestsListView.Adapter = new SavingRequestListAdapter(Activity, savingRequests);
            }
            catch (Exception e)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnSavingRequestRefreshList, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorOnSavingRequestRefreshList, "");
                }
            }
        }

        void OnSavingRequestsSwipeRefresh(object sender, EventArgs e)
        {
            try
            {
                // Offline, the spinner started by the swipe is stopped at once and the configured
                // no-connection text is shown.
                if (WebUtilities.IsConnectedToInternet())
                {
                    // The network call is kept off the UI thread. The spinner keeps turning until
                    // LoadNewSavingRequests stops it.
                    System.Threading.ThreadPool.QueueUserWorkItem(o => LoadNewSavingRequests());
                }
                else
                {
                    savingRequestsRefresher.Refreshing = false;
                    Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                savingRequestsRefresher.Refreshing = false;
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnSavingRequestsSwipeRefresh, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorOnSavingRequestsSwipeRefresh, "");
                }
            }
        }

        void LoadNewSavingRequests()
        {
            try
            {
                HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
                // Called with null as the second argument and the stored credentials. The returned
                // status string decides the message below.
                string result = SyncSavingsRequest.UpdateSavingRequestWithMsgs(memberNumber, null, hipApplication.UserName, hipApplication.Password);

                // View work has to return to the UI thread because this method runs on a pool
                // thread.
                Activity.RunOnUiThread(() =>
                {
                    // Both "DATA_LOADED" and "NO_DATA_LOADED" count as success. Any other value
                    // shows the server failure text, yet the list is still reread from local data.
                    if (result != "DATA_LOADED" && result != "NO_DATA_LOADED")
                    {
                        Toast.MakeText(Activity, WebProperties.ServerFailureMessage, ToastLength.Long).Show();
                    }
                    RefreshList();
                    savingRequestsRefresher.Refreshing = false;
                });
            }
            catch (Exception e)
            {
                // Errors here are only reported, with no message on screen.
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLoadNewSavingRequestst, "");
                }
            }
        }

        void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(SavingRequestPaymentActivity));
                intent.PutExtra("MemberNumber", memberNumber);
                // The position maps straight into savingRequests because the adapter was built
                // from that same list.
                intent.PutExtra("ClaimLineNumber", savingRequests[e.Position].ClaimLineNumber);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOnSavingRequestOnListItemClick, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorOnSavingRequestOnListItemClick, "");
                }
            }
        }
    }
}
