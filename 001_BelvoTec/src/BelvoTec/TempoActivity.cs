/*
 * Shows the emotional wellbeing information screen for the member in the MemberNumber extra and,
 * on a button tap, asks SyncEmotionalWellbeing for a link for that member. ShowProgress receives
 * the request's status: it shows a spinner, and on SUCCESS treats the returned object as a URL and
 * opens it in a browser through OpenWebsite. OnListItemClick makes the same request for a
 * dependant picked from dependantListAdapter, using the entity and destination set by the
 * two-argument constructor. OnResume sends the user back to login once the application reports a
 * timeout.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;

using Database.SQLite.Mobile.DataAccess;

using Android.Text.Method;
using Android.Text;
using Android.Graphics;
using Java.IO;

using System.Net.Http;
using System.Runtime.CompilerServices;

using Refractored.Fab;
using Android.Content.Res;
using Xamarin.Essentials;
using Java.Lang;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    [Activity(Label = "Emotional Wellbeing", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TempoActivity : HipActivity
    {
        ArrayAdapter<ICharSequence> adapter;
        ImageView photoImageView;
        ImageView tempoImageView;
        Button sykedButton;
        ProgressDialog progressDialog;
        string memberNumber;

        LinearLayout buttonLinearLayout;
        LinearLayout contentLinearLayout;
        LinearLayout instructionlinearLayout;

        TextView footerHeading;
        TextView TermsandConds;
        ImageButton facebookImageButton;
        ImageButton twitterImageButton;

        HipApplication hipApplication;
        TextView instructionLineNew10;
        TextView instructionLineNew11;
        File targetPath;

        static readonly int CAMERA_PERMISSION_CHECK;

        string entity;
        long dependantNo;
        /// <summary>
        /// Compared case-insensitively in OnListItemClick, where only "emotional wellbeing"
        /// triggers a request.
        /// </summary>
        string destination;

        protected DependantListAdaptor dependantListAdapter;
        protected ListView dependantListView;

        public TempoActivity()
        {

        }

        /// <summary>
        /// Sets entity and destination for OnListItemClick; an activity made with the parameterless
        /// constructor leaves both null.
        /// </summary>
        public TempoActivity(string memberNumber, string destination)
        {
            entity = memberNumber;
            this.destination = destination;
        }

        /// <summary>
        /// Reads the member number, fills the instruction texts and footer, and wires up the
        /// request button. Any exception shows a toast and finishes the activity.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestedOrientation = ScreenOrientation.Portrait;

                memberNumber = Intent.GetStringExtra("MemberNumber");

                SetContentView(Resource.Layout.tempo_layout);

                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

                sykedButton = FindViewById<Button>(Resource.Id.sykedButton);
                sykedButton.Enabled = true;

                tempoImageView = FindViewById<ImageView>(Resource.Id.tempoImageView);

                instructionlinearLayout = FindViewById<LinearLayout>(Resource.Id.instructionlinearLayout);
                instructionlinearLayout.Visibility = ViewStates.Visible;

                buttonLinearLayout = FindViewById<LinearLayout>(Resource.Id.buttonLinearLayout);
                contentLinearLayout = FindViewById<LinearLayout>(Resource.Id.contentLinearLayout);


                instructionLineNew10 = FindViewById<TextView>(Resource.Id.instructionLineNew10);
                instructionLineNew10.TextFormatted = Android.Text.Html.FromHtml("Two questionnaires that assess whether the participant experiences symptoms of depression and/or anxiety <b >(for beneficiaries 21 years and older). </b>");

                instructionLineNew11 = FindViewById<TextView>(Resource.Id.instructionLineNew11);
                instructionLineNew11.TextFormatted = Android.Text.Html.FromHtml("Access to the educational information, challenges, recordings, videos, and support group details <b >(for beneficiaries 16 years and older). </b>Click on the button below and let us be your partner on your journey to emotional wellbeing.");

                // The footer is attached before the footer views below are looked up, since they
                // only exist in this activity's view tree afterwards.
                LayoutInflater layoutInflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                View view = layoutInflater.Inflate(Resource.Layout.footer_layout, null);

                LinearLayout layout = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
                layout.AddView(view);

                footerHeading = FindViewById<TextView>(Resource.Id.footerTextView1);
                footerHeading.Text = "Miratix " + System.DateTime.Now.Year.ToString() + " | Disclaimer";

                TermsandConds = FindViewById<TextView>(Resource.Id.termsandCondsTextView);
                TermsandConds.TextFormatted = Android.Text.Html.FromHtml("By using this App, you agree to the <a href=\"https://www.scheme.example/Content/Mobile-Terms-and-Conditions\">Mobile App Terms and Conditions</a> ");
                TermsandConds.SetLinkTextColor(Color.DarkBlue);
                TermsandConds.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

                facebookImageButton = FindViewById<ImageButton>(Resource.Id.facebookImageButton);
                twitterImageButton = FindViewById<ImageButton>(Resource.Id.twitterImageButton);

                facebookImageButton.Click += (a, b) =>
                {
                    goWebSite(AppProperties.footerFacebookLink);
                };
                twitterImageButton.Click += (a, b) =>
                {
                    goWebSite(AppProperties.footerTwitterLink);
                };

                // A WebProperties.DependantNo of -1 blocks the request with a toast; any other
                // value sends it, with memberNumber as both member and requester.
                sykedButton.Click += delegate
                {
                    HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                    if (WebProperties.DependantNo != -1)
                    {
                        SyncEmotionalWellbeing.SykedUrlRequest(memberNumber, WebProperties.DependantNo, "M", memberNumber, "M", ShowProgress, hipApplication.UserName, hipApplication.Password);
                    }
                    else
                    {
                        Toast.MakeText(this, "Dependant does not have access to this.", ToastLength.Long).Show();
                    }
                };

            }
            catch (System.Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTempoViewControllerViewDidLoad, "");
                }
                this.Finish();
            }
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Takes the tapped row's dependant; the request uses the constructor's entity as both
            // member and requester.
            Dependant dependant = dependantListAdapter.GetDependant(e.Position);

            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

            var destinationLower = destination.ToLower();

            if (destinationLower == "emotional wellbeing")
            {
                SyncEmotionalWellbeing.SykedUrlRequest(entity, dependant.DependantNo, "M", entity, "M", ShowProgress, hipApplication.UserName, hipApplication.Password);
            }

        }

        /// <summary>
        /// START shows a spinner that cannot be cancelled. SUCCESS, DENIED and FAILURE dismiss it;
        /// then SUCCESS opens the returned URL and the other two show the message. Any other status
        /// is ignored.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Same titleDivider lookup as elsewhere: an id of 0 leads to a null view
                        // and no recolour.
                        int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.transparent));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (status.Equals("SUCCESS"))
                {
                    RunOnUiThread(() =>
                    {
                        // On SUCCESS, returnedObject is cast to string and opened as the URL on
                        // the UI thread.
                        OpenWebsite((string)returnedObject);
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    });
                }
            }
        }

        public void OpenWebsite(string website)
        {
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
                website = "http://" + website;

            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            Intent intent = new Intent(Intent.ActionView, uri);
            // ResolveActivity returns null when no installed app can view the URI, so the user
            // gets a toast instead of a StartActivity call with no handler.
            if (intent.ResolveActivity(PackageManager) != null)
            {
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(this, "No web browsers available.", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Checked on every return to the screen, not only at creation, so a session that timed out
        /// in the background leads back to login.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Set in OnCreate, but read again here in case setup stopped before that assignment.
            if (hipApplication == null)
            {
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            }

            if (hipApplication.AppTimedOut)
            {
                // ClearTask with NewTask removes this activity and the rest of its task, so Back
                // from login cannot return here.
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask));
            }
        }
    }
}
