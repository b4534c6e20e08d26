/*
 * Shows the questions and answers of one open self-assessment for review and lets the user either
 * submit it or reopen it for editing. OnCreate reads the member, dependant, assessment type and
 * open-assessment number from the intent. It then loads all stored review rows from the local
 * repository into a list adapter and wires the two buttons. Submit and Edit each start a
 * background sync call that reports back through a progress callback with START, then SUCCESS,
 * DENIED or FAILURE. Both callbacks share one progress dialog field, run their UI work on the UI
 * thread, and re-enable their button when the call ends.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	[Activity(
		Label = "Self Assessment Review",
		MainLauncher = false,
		Icon = "@drawable/action_bar_logo",
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class SelfAssessmentReviewActivity : HipActivity
	{
		View view;
		/// <summary>
		/// Identity values copied from the launching intent in OnCreate. entity is also used as the
		/// member number and the requested entity when the questions screen is opened.
		/// </summary>
		string entity;
		string entityType;
		string reqEntity;
		string reqEntityType;
		string AssessmentType;
		string AssessmentName;
		/// <summary>
		/// Dependant number for the assessment; the intent extra defaults to 0 when it is absent.
		/// </summary>
		long selectedDep;
	    /// <summary>
	    /// Open-assessment number passed to both sync calls; it is 0 when the extra is missing.
	    /// </summary>
	    long OpenWellnessAssessmentNo;
		private Button SERSButton;
		private Button NextButton;
		private Button PreviousButton;
		private TextView pageOfTotalPagesTextView;
	    private TextView AssessmentNameTextView;

	    /// <summary>
	    /// Open-assessment record looked up in OnCreate by OpenWellnessAssessmentNo.
	    /// </summary>
	    WellnessOpenAssessment WellnessOpenAssessment;

        IList<WellnessAssessmentReview> WellnessAssessmentReviews;
        private ListView WellnessAssessmentReviewListView;
        private SelfAssessmentReviewReviewListAdaptor SelfAssessmentReviewReviewListAdaptor;
        private Button EditButton;
        private Button SubmitButton;

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
            try
            {
                // All extras are read before any repository call, because the open-assessment
                // lookup below depends on OpenWellnessAssessmentNo.
                entity = Intent.GetStringExtra("Entity");
                entityType = Intent.GetStringExtra("EntityType");
                reqEntity = Intent.GetStringExtra("ReqEntity");
                reqEntityType = Intent.GetStringExtra("ReqEntityType");
                selectedDep = Intent.GetLongExtra("SelectedDep", 0);
                AssessmentType = Intent.GetStringExtra("AssessmentType");
                AssessmentName = Intent.GetStringExtra("AssessmentName");
                OpenWellnessAssessmentNo = Intent.GetLongExtra("OpenWellnessAssessmentNo", 0);

                WellnessOpenAssessment =
                    SolnozaRepository.GetWellnessOpenAssessment(OpenWellnessAssessmentNo);

                SetContentView(Resource.Layout.self_assessment_review_layout);

                WellnessAssessmentReviewListView = FindViewById<ListView>(Resource.Id.WellnessAssessmentReviewListView);

                // The review list is taken from the repository without a filter, so it shows
                // whatever review rows are stored locally.
                WellnessAssessmentReviews = SolnozaRepository.GetWellnessAssessmentReviews();
                this.SelfAssessmentReviewReviewListAdaptor =
                    new SelfAssessmentReviewReviewListAdaptor(this, WellnessAssessmentReviews);
                WellnessAssessmentReviewListView.Adapter = this.SelfAssessmentReviewReviewListAdaptor;

                EditButton = (Button)FindViewById(Resource.Id.editButton);
                SubmitButton = (Button)FindViewById(Resource.Id.submitButton);

                // Handlers are attached only after both buttons are found; a missing view throws
                // into the catch below.
                EditButton.Click += EditButton_Click;
                SubmitButton.Click += SubmitButton_Click;

                AssessmentNameTextView = FindViewById<TextView>(Resource.Id.assessmentNameTextView);
                AssessmentNameTextView.Text = AssessmentName;
            }
            catch (Exception ex)
            {
                // Any failure while building the screen shows a toast and reports the error when
                // AppCenterErrorTracking is on. It then closes the activity with Finish.
                if (SubmitButton != null) SubmitButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSelfAssessmentReviewActivityLoadView,
                    ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSelfAssessmentReviewActivityLoadView, "");
                }
                Finish();
            }
		}

        private void SubmitButton_Click(object sender, EventArgs e)
        {
            // Submit stays disabled until SubmitSelfAssessmentProgress receives a final status, so
            // a second tap cannot start another submission while one is running.
            SubmitButton.Enabled = false;
            // The user name and password come from the application object and are passed straight
            // to the sync call.
            HipApplication hipApplication = (HipApplication) Application.Context.ApplicationContext;
            SyncNewWellnesAssessment.SubmitSelfAssessment(entity, selectedDep, AssessmentType, OpenWellnessAssessmentNo, SubmitSelfAssessmentProgress, hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// Shared by the submit and edit callbacks. Each START replaces it, and the final status
        /// dismisses whichever dialog was created last.
        /// </summary>
        private ProgressDialog progressDialog;
        /// <summary>
        /// Progress callback for submission. START shows a non-cancelable spinner; SUCCESS, DENIED
        /// and FAILURE dismiss it and re-enable Submit. Any other status value is ignored.
        /// </summary>
        public void SubmitSelfAssessmentProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    // RunOnUiThread queues the dialog work on the UI thread, so this callback can
                    // be raised from a background thread.
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Loading Assessment Review");
                        progressDialog.SetMessage("Loading Assessment Review");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // GetIdentifier looks up the platform's title divider by name; when no
                        // such view is found, the null check skips recolouring it.
                        int resID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resID);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.app_red));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        SubmitButton.Enabled = true;
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            // DENIED and FAILURE only show the message text supplied by the sync
                            // call.
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        }
                        if (status == "SUCCESS")
                        {
                            WellnessOpenAssessment progress = SolnozaRepository.GetWellnessOpenAssessmentByDependantNo(selectedDep);

                            Assessment assessment = SolnozaRepository.GetSelfAssessmentForDependant(AssessmentType, selectedDep);

                            // Setting the open-assessment number to 0 and saving detaches the
                            // dependant's self-assessment of this type from the open assessment
                            // that was just submitted.
                            assessment.OpenWellnessAssessmentNo = 0;
                            SolnozaRepository.SaveAssessment(assessment);

                            // The longer message, which points to the provider search, is used
                            // only when includeProviderSearch is on.
                            string submittedMessage = (WebProperties.includeProviderSearch) ? 
                                        "Self-Assessment Submitted Successfully, under Provider Assessments " +
                                        "select ‘Find Providers’ to search for a Wellness Service Provider in " +
                                        "an area of your choice, who can assist with completing this " +
                                        "assessment for you." : 
                                        "Self-Assessment Submitted Successfully.";

                            SelfAssessmentHintDialog hintDialog = new SelfAssessmentHintDialog(this, "SelfAssessmentReviewActivity", submittedMessage);
                            hintDialog.Show(FragmentManager, "selfAssessmentHintDialog");
                        }
                    });
                }
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            // Edit stays disabled until LoadOpenAssessmentProgress receives a final status, which
            // blocks repeated load requests.
            EditButton.Enabled = false;

            LoadSelfAssessment();
        }

        public void LoadSelfAssessment()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

            // Fetches the open assessment through the sync layer; its result arrives through
            // LoadOpenAssessmentProgress.
            SyncNewWellnesAssessment.LoadOpenAssessment(entity, selectedDep, AssessmentType, OpenWellnessAssessmentNo, 1, LoadOpenAssessmentProgress, hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// Works like SubmitSelfAssessmentProgress, but on SUCCESS it closes this review screen and
        /// opens the questions screen for the same assessment.
        /// </summary>
        public void LoadOpenAssessmentProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Loading Assessment");
                        progressDialog.SetMessage("Loading Assessment");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int resID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(resID);
                        if (titleDivider != null)
                        {
                            titleDivider.SetBackgroundColor(Resources.GetColor(Resource.Color.app_red));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() => { progressDialog.Dismiss(); });
                }
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        EditButton.Enabled = true;
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        }
                        if (status == "SUCCESS")
                        {
                            // Finish only marks this activity to close, so the intent below is
                            // still built and started from it, and the review screen does not stay
                            // underneath the questions screen.
                            Finish();
                            Intent intent = new Intent(this, typeof(SelfAssessmentQuestionsActivity));
                            intent.PutExtra("MemberNumber", entity);
                            intent.PutExtra("Entity", entity);
                            // EntityType and ReqEntityType are fixed to "D", and ReqEntity is set
                            // to entity, whatever values this activity received.
                            intent.PutExtra("EntityType", "D");
                            intent.PutExtra("ReqEntity", entity);
                            intent.PutExtra("ReqEntityType", "D");
                            intent.PutExtra("SelectedDep", (int)selectedDep);
                            intent.PutExtra("AssessmentType", AssessmentType);
                            intent.PutExtra("AssessmentName", AssessmentName);
                            intent.PutExtra("OpenWellnessAssessmentNo", OpenWellnessAssessmentNo);

                            StartActivity(intent);
                        }
                    });
                }
            }
        }
    }
}
