/*
 * Shows a dialog listing a member's dependants and, when one is tapped, either asks
 * SyncSelfService for a web address or starts chronic registration, depending on the destination
 * string given at construction. OnCreateDialog sets the instruction text for that destination and
 * binds the list adapter. OnListItemClick disables the list and dispatches the request.
 * ShowProgress is the callback handed to the sync calls: it shows a spinner on START, and on a
 * final status re-enables the list, closes the spinner and either opens the result or shows the
 * message.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile.DataAccess;
using System.Linq;
using Android.Views;
using Android.Net;
using Android.Util;

namespace BelvoTec
{
    public class DependantSelectionDialogFragment : DialogFragment
    {
        /// <summary>
        /// The member number from the constructor; it is passed as the member, the requesting
        /// entity and the adapter's key.
        /// </summary>
        private string entity;
        private long dependantNo;
        private string destination;

        private AlertDialog dialog;
        /// <summary>
        /// Created on a START status and dismissed on any final status, both on the UI thread.
        /// </summary>
        private ProgressDialog progressDialog;

        private TextView InstructionTextView;
        private Button CancelButton;

        protected DependantListAdaptor dependantListAdapter;
        protected ListView dependantListView;

        public DependantSelectionDialogFragment(string memberNumber, string destination)
        {
            entity = memberNumber;
            this.destination = destination;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            try
            {
                var builder = new AlertDialog.Builder(Activity);

                var view = Activity.LayoutInflater.Inflate(Resource.Layout.FragmentDependantSelect, null);

                InstructionTextView = view.FindViewById<TextView>(Resource.Id.textViewDependantSelectTitle);

                // ToLower makes the match case-insensitive; a null destination throws here and
                // ends in the catch block below.
                switch (destination.ToLower())
                {
                    case "brandmed":
                        InstructionTextView.Text = "Who would like to chat to a call centre agent ?";
                        break;
                    case "medipost":
                        InstructionTextView.Text = "Who would like to purchase medication?";
                        break;
                    default:
                        InstructionTextView.Text = "Please make a selection";
                        break;
                }

                dependantListView = (ListView)view.FindViewById(Resource.Id.DependantListSelect);
                dependantListView.ItemClick += OnListItemClick;
                // The adapter is built from the member number, and GetDependant later maps a
                // tapped position back to a Dependant.
                dependantListAdapter = new DependantListAdaptor(Activity, entity);
                dependantListView.Adapter = dependantListAdapter;

                CancelButton = view.FindViewById<Button>(Resource.Id.buttonFindingOutCancel);
                CancelButton.Click += CancelButtonClick;

                builder.SetView(view);

                return builder.Create();

            }
            catch (System.Exception ex)
            {
                // Any failure while building the view shows the error code, optionally reports it
                // to App Center, and finishes the host activity, so no dialog is created.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorMemberCardOptionDialogFragment, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMemberCardOptionDialogFragment, "");
                }

                Activity.Finish();
            }

            // Reached only after the catch block, so the dialog is null.
            return null;
        }

        public void CancelButtonClick(object sender, System.EventArgs e)
        {
            Dismiss();
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // The list is disabled so a second tap cannot start another request while one is
            // running. It is enabled again by a final status in ShowProgress, by OpenWebsite when
            // no browser exists, or by OnResume.
            dependantListView.Enabled = false;

            Dependant userSelected = dependantListAdapter.GetDependant(e.Position);

            // The user name and password stored on the application object are passed with each
            // sync request.
            var applicationContext = ((HipApplication)Android.App.Application.Context.ApplicationContext);

            switch (destination.ToLower())
            {
                //open brandmed website
                case "brandmed":
                    // The member number is sent as both entity and requesting entity, each with
                    // type "D". ShowProgress receives the progress and the resulting address.
                    SyncSelfService.BrandMedUrlRequest(entity,userSelected.DependantNo,"D",entity,"D",ShowProgress, applicationContext.UserName, applicationContext.Password);
                    break;
                case "medipost":
                    SyncSelfService.GetMediPostURL(entity, userSelected.DependantNo, ShowProgress, applicationContext.UserName, applicationContext.Password);
                    break;
                // Chronic registration starts an activity directly, without ShowProgress, so the
                // list stays disabled until OnResume runs on return.
                case "chronic":

                    Intent registration = new Intent(Activity, typeof(ChronicRegistrationActivity));
                    registration.PutExtra("MemberNumber", entity);
                    registration.PutExtra("DependantNo", userSelected.DependantNo);
                    registration.PutExtra("reqEntity", entity);
                    registration.PutExtra("reqEntityType", "D");
                    StartActivity(registration);

                    break;
            }

        }


        /// <summary>
        /// Packs the bundle from GetNewFragmentBundle into an intent for FragmentContainerActivity.
        /// </summary>
        public void OpenNewActivity(string destination, string title)  //This will take us away from this type and open a new activity
        {
            Intent myIntent = new Intent(Activity, typeof(FragmentContainerActivity));
            myIntent.PutExtras(GetNewFragmentBundle(destination, title));
            StartActivity(myIntent);
        }

        /// <summary>
        /// Entity and ReqEntity are both the member number with type "D". DependantNo comes from
        /// the field, not from a tapped row.
        /// </summary>
        private Bundle GetNewFragmentBundle(string tileDestination, string tileName)
        {
            //By default, brandmed image components are under the member's name
            //Usually, brandmed tile is accessed by member
            //However, appointments for dependants can be booked under the member's name
            //That's why we need a primary and a secondary entity
            string primaryEntityMemberNumber = entity;
            string primaryEntityType = "D";

            Bundle fragmentBundle = new Bundle();
            fragmentBundle.PutString("MemberNumber", entity);

            fragmentBundle.PutString("Entity", entity);
            fragmentBundle.PutString("EntityType", "D");

            fragmentBundle.PutString("ReqEntity", primaryEntityMemberNumber);
            fragmentBundle.PutString("ReqEntityType", primaryEntityType);

            fragmentBundle.PutString("Destination", tileDestination);
            fragmentBundle.PutString("Title", tileName);
            fragmentBundle.PutLong("DependantNo", dependantNo);

            return fragmentBundle;
        }

        /// <summary>
        /// Recognised statuses are START, SUCCESS, DENIED and FAILURE. All UI work goes through
        /// RunOnUiThread, so the sync layer can call this from its own thread.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)  //Progress updated whist we are getting URL
        {
            if (status == "START")
            {
                // If the fragment is detached, Activity is null and no spinner is shown.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // Looks up the platform's title divider by name at run time. If the theme
                        // has none, FindViewById returns null and the colouring is skipped.
                        int titleDividerID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerID);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.dividerColor));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // A detached fragment cannot touch the UI or start activities, so a final status
                // is dropped.
                if (Activity == null)
                {
                    return;
                }

                // enable the list view
                Activity.RunOnUiThread(() =>
                {
                    dependantListView.Enabled = true;
                });

                // Guards against a final status arriving without a START having created the
                // spinner.
                if (progressDialog != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                // Only SUCCESS opens the destination. DENIED and FAILURE show the message text in
                // a toast.
                if (status.Equals("SUCCESS"))
                {
                    switch (destination.ToLower())
                    {
                        //open brandmed website
                        case "brandmed":
                            Activity.RunOnUiThread(() =>
                            {
                                // For SUCCESS, returnedObject is expected to be the address string
                                // produced by the sync call.
                                OpenWebsite((string)returnedObject);
                            });
                            break;
                        // The MediPost address is opened inside MediPostActivity instead of an
                        // external browser.
                        case "medipost":
                            Activity.RunOnUiThread(() =>
                            {
                                Intent registration = new Intent(Activity, typeof(MediPostActivity));
                                registration.PutExtra("medipostURL", (string)returnedObject);
                                StartActivity(registration);
                            });
                            break;
                    }
                }
                else
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, message, ToastLength.Long).Show();
                    });
                }
            }
        }

        public void OpenWebsite(string website)
        {
            // Add http:// if not present.
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            {
                website = "http://" + website;
            }

            var uri = Uri.Parse(website);
            var intent = new Intent(Intent.ActionView, uri);

            // ResolveActivity returns null when no installed app handles ACTION_VIEW for this
            // address. Starting the intent then would fail, so a toast is shown instead.
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
			else
			{
				// No activity is started here, so OnResume will not run to re-enable the list; it
				// is re-enabled directly.
				dependantListView.Enabled = true;
                Toast.MakeText(Activity, "No web browsers available.", ToastLength.Long).Show();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Returning from the browser, MediPost or registration screen lets another dependant
            // be picked.
            dependantListView.Enabled = true;
        }

    }
}
