/*
 * Shows a dialog with a dependant's name and buttons for authorisations, benefits, waiting
 * periods, recent claims, profile and cancel. The authorisations, benefits, waiting period and
 * claims buttons first check connectivity and disable themselves. Then, except for waiting
 * periods, they clear cached local rows through MedaidRepository. Each then starts a sync call and
 * passes one of the Load…Progress methods as its callback. Each callback shows a spinner on START,
 * and on SUCCESS, DENIED or FAILURE it re-enables its button, dismisses the spinner and may open a
 * detail activity. All four callbacks share the progressDialog field and read the entity and
 * dependant fields to build their intents.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SQLite;
using Android.Util;
using Android.Net;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace BelvoTec
{
    public class MemberCardOptionDialogFragment : DialogFragment
    {
        FeedItem feedItem;
        /// <summary>
        /// entity is sent to the authorisation, benefit and exclusion sync calls and becomes the
        /// MemberNumber extra in every intent the callbacks start; reqEntity and reqEntityType are
        /// only stored here.
        /// </summary>
        string entity, entityType, reqEntity, reqEntityType;
        MemberCardFrontFragment  memberCardFrontFragment;
        /// <summary>
        /// Supplies the displayed name and DependantNo; it must be non-null before OnCreateDialog
        /// runs, because the name is read from it there without a check.
        /// </summary>
        Dependant dependant;
        AlertDialog dialog;
        /// <summary>
        /// Shared by all four load callbacks: each START replaces it with a new spinner, and a
        /// terminal status dismisses whichever spinner the field holds at that moment.
        /// </summary>
        ProgressDialog progressDialog;

        /// <summary>
        /// Assigned in OnCreateDialog; the click handlers and callbacks dereference these, so they
        /// assume the dialog has been created.
        /// </summary>
        Button AuthorisationsButton, BenefitsButton, ProfileButton, WaitingPeriodButton, RecentClaimsButton, CancelButton;
        TextView DependantNameTextView;

        /// <summary>
        /// All state arrives through constructor arguments and is held only in fields, not in the
        /// fragment's arguments bundle.
        /// </summary>
        public MemberCardOptionDialogFragment( string entity, string entityType, string reqEntity, 
            string reqEntityType, Dependant dependant, MemberCardFrontFragment memberCardFrontFragment )
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
            this.memberCardFrontFragment = memberCardFrontFragment;
            this.dependant = dependant;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Replaces the identifier used by later clicks and callbacks; a load already in flight
        /// keeps the value it was started with, but its callback reads the new one when building
        /// the intent.
        /// </summary>
        public void SetEntity( string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        /// <summary>
        /// Inflates the option layout, wires every button to its handler and fills in the
        /// dependant's name; any exception here shows a toast, optionally reports the error,
        /// finishes the host activity and returns null.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity);

                var view = Activity.LayoutInflater.Inflate(Resource.Layout.MemberCardOptionDialog, null);
                AuthorisationsButton = view.FindViewById<Button>(Resource.Id.authorisationsButton);
                AuthorisationsButton.Click += AuthorisationsButtonClick;

                BenefitsButton = view.FindViewById<Button>(Resource.Id.benefitsButton);
                BenefitsButton.Click += BenefitsButtonClick;

                ProfileButton = view.FindViewById<Button>(Resource.Id.profileButton);
                ProfileButton.Click += ProfileButtonClick;

                WaitingPeriodButton = view.FindViewById<Button>(Resource.Id.waitingPeriodButton);
                WaitingPeriodButton.Click += WaitingPeriodButtonClick;

                RecentClaimsButton = view.FindViewById<Button>(Resource.Id.recentClaimsButton);
                RecentClaimsButton.Click += RecentClaimsButtonClick;

                CancelButton = view.FindViewById<Button>(Resource.Id.cancelButton);
                CancelButton.Click += CancelButtonClick;

                DependantNameTextView = view.FindViewById<TextView>(Resource.Id.dependantNameTextView);
                // For example, forename "Ann" and surname "Lee" give "Ann Lee"; a null forename
                // concatenates as empty, giving " Lee".
                DependantNameTextView.Text = dependant.Forename + " " + dependant.Surname;

                builder.SetView(view);

                return builder.Create();
            }
            catch (Exception e)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorMemberCardOptionDialogFragment, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorMemberCardOptionDialogFragment, "");
                }
                // Finishing the host activity closes the whole screen, not only this dialog.
                Activity.Finish();
                return null;
            }
        }

        /// <summary>
        /// Disabling the button blocks a second request while the sync runs;
        /// LoadAuthorisationProgress re-enables it on a terminal status.
        /// </summary>
        public void AuthorisationsButtonClick(Object sender, EventArgs e)
        {
            if (HasConnection())
            {
                AuthorisationsButton.Enabled = false;
                HipApplication application = (HipApplication)Application.Context.ApplicationContext;
                // Authorisations, diagnoses and procedures are deleted before the request, so if
                // the load fails the local tables stay empty rather than holding older rows.
                MedaidRepository.DeleteAuthorisations();
                MedaidRepository.DeleteAuthorisationDiagnosesForMember();
                MedaidRepository.DeleteAuthorisationProceduresForMember();

                // The request is keyed by entity and the dependant's number, and it authenticates
                // with the credentials held on the application object.
                SyncAuthorisations.LoadAuthorisations(entity, dependant.DependantNo, LoadAuthorisationProgress, application.UserName, application.Password);
            }
            else
            {
                Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Short).Show();
            }
        }

        public void BenefitsButtonClick(Object sender, EventArgs e)
        {
            if (HasConnection())
            {
                BenefitsButton.Enabled = false;
                HipApplication application = (HipApplication)Application.Context.ApplicationContext;
                // Cached benefits are cleared first, just as for authorisations, so a failed load
                // leaves none behind.
                MedaidRepository.DeleteBenefits();
                SyncBenefits.Load(entity, dependant.DependantNo, LoadBenefitsProgress, application.UserName, application.Password);
            }
            else
            {
                Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Needs no connection check: it opens the profile screen directly, using the member number
        /// from the dependant rather than entity.
        /// </summary>
        public void ProfileButtonClick(Object sender, EventArgs e)
        {
            Intent i = new Intent(Activity, typeof(DependantActivity));
            i.PutExtra("MemberNumber", dependant.MemberNumber);
            i.PutExtra("DependantNo", dependant.DependantNo);
            StartActivity(i);
        }

        public void WaitingPeriodButtonClick(Object sender, EventArgs e)
        {
            if (HasConnection())
            {
                WaitingPeriodButton.Enabled = false;
                HipApplication application = (HipApplication)Application.Context.ApplicationContext;
                // No local rows are deleted here, and only entity is sent; the dependant number is
                // added only when the callback opens the exclusions screen.
                SyncExclusions.ExclusionRequest(entity, LoadExclusionsProgress, application.UserName, application.Password);
            }
            else
            {
                Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Short).Show();
            }
        }

        public void RecentClaimsButtonClick(Object sender, EventArgs e)
        {
            if (HasConnection())
            {
                RecentClaimsButton.Enabled = false;
                // Claims and payments are both cleared before loading.
                MedaidRepository.DeleteClaims();
                MedaidRepository.DeletePayments();
                HipApplication application = (HipApplication)Application.Context.ApplicationContext;
                // Unlike the other loads, this one is keyed by the application's MemberNumber
                // rather than entity; "NEW" and 0 are passed through as they are.
                SyncClaim.LoadClaims(application.MemberNumber, dependant.DependantNo, "NEW", 0, LoadClaimsProgress, application.UserName, application.Password);
            }
            else
            {
                Toast.MakeText(Activity, WebProperties.NoConnnectionMessage, ToastLength.Short).Show();
            }
        }

        public void CancelButtonClick(Object sender, EventArgs e)
        {
            // Closes only this dialog; any sync already started keeps running and still calls back
            // into this fragment.
            Dismiss();
        }

        /// <summary>
        /// Starts FragmentContainerActivity with the destination and title packed by
        /// GetNewFragmentBundle.
        /// </summary>
        public void OpenNewActivity(string destination, string title)
        {
            Intent intent = new Intent(Activity, typeof(FragmentContainerActivity));
            intent.PutExtras(GetNewFragmentBundle(destination, title));
            StartActivity(intent);
        }

        /// <summary>
        /// Entity, ReqEntity and MemberNumber all carry entity, and EntityType and ReqEntityType
        /// are both fixed to "D"; the locals shadow the fields, so the stored reqEntity and
        /// reqEntityType are not read here.
        /// </summary>
        private Bundle GetNewFragmentBundle(string tileDestination, string tileName)
        {
            string reqEntity = entity;
            string reqEntityType = "D";
            Bundle args = new Bundle();

            args.PutString("MemberNumber", entity);
            args.PutString("Entity", entity);
            args.PutString("EntityType", "D");
            args.PutString("ReqEntity", reqEntity);
            args.PutString("ReqEntityType", reqEntityType);
            args.PutString("Destination", tileDestination);
            args.PutString("Title", tileName);
            // DependantNo is stored as a long, so a receiver must read it with a long getter.
            args.PutLong("DependantNo", dependant.DependantNo);

            return args;
        }

        /// <summary>
        /// Progress protocol: START shows a spinner, and SUCCESS, DENIED or FAILURE ends the load;
        /// any other status is only logged here. All view work is posted through RunOnUiThread, so
        /// the callback behaves the same whichever thread invokes it.
        /// </summary>
        public void LoadAuthorisationProgress(string status, string message, Object returnedObject)
        {
            Log.Debug("MemberCardOptionDialog :: LoadAuthorisationProgress", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                // Activity is null once the fragment is detached, and then no spinner is shown;
                // the terminal branch below has no such check.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // Looks up the platform's title divider by name; if it does not exist, the
                        // id is 0, FindViewById returns null and the tint is skipped.
                        int resId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.progress_color));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {

                Activity.RunOnUiThread(() => { AuthorisationsButton.Enabled = true; });
                // The null check covers a START that never ran or was skipped; a spinner left over
                // from an earlier load on this fragment would also be dismissed here.
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                // Only SUCCESS opens the authorisations screen; DENIED and FAILURE stay on the
                // dialog and show the service's message as a toast.
                if (status.Equals("SUCCESS"))
                {
                    Intent i = new Intent(Activity, typeof(AuthorisationsActivity));
                    i.PutExtra("MemberNumber", entity);
                    i.PutExtra("DependantNo", dependant.DependantNo);
                    StartActivity(i);
                }
                else
                {
                    Activity.RunOnUiThread(() =>
                    {
                        AuthorisationsButton.Enabled = true;
                        Toast.MakeText(Activity, message, ToastLength.Long).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Follows the same protocol as LoadAuthorisationProgress, but opens BenefitsActivity on
        /// success and tints the divider with claims_color.
        /// </summary>
        public void LoadBenefitsProgress(string status, string message, Object returnedObject)
        {
            Log.Debug("MemberCardOptionDialog :: LoadBenefitsProgress", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int resId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.claims_color));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {

                Activity.RunOnUiThread(() => { BenefitsButton.Enabled = true; });
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                // For example, a FAILURE status with the message "Timeout" dismisses the spinner,
                // re-enables the button and toasts "Timeout" without leaving the dialog.
                if (status.Equals("SUCCESS"))
                {
                    Intent i = new Intent(Activity, typeof(BenefitsActivity));
                    i.PutExtra("MemberNumber", entity);
                    i.PutExtra("DependantNo", dependant.DependantNo);
                    StartActivity(i);
                }
                else
                {
                    Activity.RunOnUiThread(() =>
                    {
                        BenefitsButton.Enabled = true;
                        Toast.MakeText(Activity, message, ToastLength.Long).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Unlike the authorisation and benefit callbacks, this one opens
        /// UnderwritingExclusionsActivity on every terminal status and shows the message first when
        /// the status is not SUCCESS. Any status other than START or the three terminal ones
        /// re-enables the button and toasts the message instead of being ignored.
        /// </summary>
        public void LoadExclusionsProgress(string status, string message, Object returnedObject)
        {
            Log.Debug("MemberCardOptionDialog :: LoadExclusionsProgress", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int resId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.claims_color));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                Activity.RunOnUiThread(() => { WaitingPeriodButton.Enabled = true; });
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                // With DENIED, the toast is posted and the exclusions screen still starts, so the
                // user sees both.
                if (!status.Equals("SUCCESS"))
                {
                    Activity.RunOnUiThread(() => { Toast.MakeText(Activity, message, ToastLength.Long).Show(); });
                }
                Intent i = new Intent(Activity, typeof(UnderwritingExclusionsActivity));
                i.PutExtra("MemberNumber", entity);
                i.PutExtra("DependantNo", dependant.DependantNo);
                StartActivity(i);
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    WaitingPeriodButton.Enabled = true;
                    Toast.MakeText(Activity, message, ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Mirrors LoadExclusionsProgress: every terminal status opens ClaimsActivity, and
        /// non-success messages are toasted first.
        /// </summary>
        public void LoadClaimsProgress(string status, string message, Object returnedObject)
        {
            Log.Debug("MemberCard :: LoadClaimsProgress", "Status:" + status + " message:" + message);
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int resId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.claims_color));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {

                Activity.RunOnUiThread(() => { RecentClaimsButton.Enabled = true; });
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                // A FAILURE therefore still opens the claims screen, which finds the claim and
                // payment tables already emptied by RecentClaimsButtonClick.
                if (!status.Equals("SUCCESS"))
                {
                    Activity.RunOnUiThread(() => { Toast.MakeText(Activity, message, ToastLength.Long).Show(); });
                }
                Intent i = new Intent(Activity, typeof(ClaimsActivity));
                i.PutExtra("MemberNumber", entity);
                i.PutExtra("DependantNo", dependant.DependantNo);
                StartActivity(i);
            }
            else
            {
                // Reached for any status that is neither START nor terminal, such as an
                // intermediate progress message; the button is re-enabled while the sync may still
                // be running.
                Activity.RunOnUiThread(() =>
                {
                    RecentClaimsButton.Enabled = true;
                    Toast.MakeText(Activity, message, ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Checks Wi-Fi, then mobile, then the active network, and returns true at the first one
        /// reporting IsConnected. For example, with Wi-Fi off and mobile data up, the second check
        /// returns true. Any exception, such as a null Activity, is logged, optionally reported,
        /// and treated as no connection.
        /// </summary>
        private bool HasConnection()
        {
            Log.Debug("Membercard Activity", "Has Connection");
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)Activity.GetSystemService(Context.ConnectivityService);
                var activeConnection = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
                if ((activeConnection != null) && activeConnection.IsConnected)
                {
                    return true;
                }

                activeConnection = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
                if ((activeConnection != null) && activeConnection.IsConnected)
                {
                    return true;
                }

                // The last check covers a connection that is neither Wi-Fi nor mobile.
                activeConnection = connectivityManager.ActiveNetworkInfo;

                if ((activeConnection != null) && activeConnection.IsConnected)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Error("Membercard Activity ::  Has Connection ", e.Message, e);
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorMemberCardOptionDialogFragment2, "");
                }
                return false;
            }
        }
    }
}
