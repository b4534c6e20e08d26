/*
 * Hosts one fragment per launch. OnCreate reads the "Destination" extra, builds the matching
 * fragment through GetFragment, and hands it all intent extras as its Arguments. Most destinations
 * are placed into the container at once by ShowFragment. For the claims list, the stored claims
 * and payments are cleared first and a claim download is started. ClaimsProgress receives its
 * status reports, shows a blocking progress dialog on "START", and places the fragment once a
 * final status arrives. Permission results are passed on to the hosted fragment.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Shows the fragment named by the "Destination" extra; the extras are handed to it as its Arguments
    [Activity(Label = "", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FragmentContainerActivity : HipActivity
    {
        /// <summary>
        /// The fragment chosen in OnCreate. It is kept so that ShowFragment can place it later and
        /// permission results can reach it.
        /// </summary>
        Fragment fragment;
        /// <summary>
        /// Created on "START" and dismissed on a final status. It stays null until the first
        /// "START" report, hence the null-conditional dismiss.
        /// </summary>
        ProgressDialog progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FragmentContainerView);
            Title = Intent.GetStringExtra("Title");

            fragment = GetFragment(Intent.GetStringExtra("Destination"));
            // Arguments are set here, before ShowFragment commits the fragment into the container.
            fragment.Arguments = Intent.Extras;

            // The claims list shows the stored claims: load the member's newest first, as the other claims routes do
            if (fragment is ClaimsFragment)
            {
                HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
                // The local claims and payments tables are emptied before LoadClaims runs, so the
                // list revealed later holds no rows left from before this load.
                SolnozaRepository.DeleteClaims();
                SolnozaRepository.DeletePayments();
                // Uses the stored credentials. Progress comes back through ClaimsProgress, and the
                // fragment is not shown until a final status arrives.
                SyncClaim.LoadClaims(Intent.GetStringExtra("Entity"), -1, "NEW", 0, ClaimsProgress, hipApplication.UserName, hipApplication.Password);
            }
            else
                ShowFragment();
        }

        void ShowFragment()
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.fragmentContainer, fragment);
            transaction.Commit();
        }

        /// <summary>
        /// Callback for LoadClaims. All view work is marshalled through RunOnUiThread because the
        /// report may come from another thread. Statuses other than these four are ignored.
        /// </summary>
        void ClaimsProgress(string status, string message, object returnedObject)
        {
            RunOnUiThread(() =>
            {
                if (status == "START")
                {
                    progressDialog = new ProgressDialog(this);
                    progressDialog.SetMessage("Loading claims...");
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                }
                else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
                {
                    progressDialog?.Dismiss();
                    // On "DENIED" or "FAILURE" the loader's message is shown, but the fragment is
                    // still placed and shows whatever the tables hold.
                    if (status != "SUCCESS")
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    ShowFragment();
                }
            });
        }

        /// <summary>
        /// Maps the destination name to a new fragment, and an unknown name gives null. "Claims"
        /// receives the identity extras through its constructor.
        /// </summary>
        Fragment GetFragment(string destination)
        {
            switch (destination)
            {
                case "Feed":
                    return new FeedFragment();
                case "Profile":
                    return new ProfileFragment();
                case "HealthSaver":
                    // HealthSaver takes its data from a static field on MetroTileActivity rather
                    // than from the extras.
                    return new HealthSaverFragment(MetroTileActivity.healthSaverObj);
                case "Benefits":
                    return new BenefitsMenuFragment();
                case "SelfService":
                    return new SelfServiceFragment();
                case "ProviderSearch":
                    return new ProviderSearchFragment();
                case "TariffCalculator":
                    return new TariffCalculatorFragment();
                case "Assessment":
                    return new NewAssessmentFragment();
                case "AssessmentHistory":
                    return new AssessmentHistoryFragment();
                case "Claims":
                    return new ClaimsFragment(Intent.GetStringExtra("Entity"), Intent.GetStringExtra("EntityType"), Intent.GetStringExtra("ReqEntity"), Intent.GetStringExtra("ReqEntityType"));
                case "Wellness":
                    return new WellnessFragment();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Forwards the result to the hosted fragment, which made the request. Base is not called.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            fragment.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
