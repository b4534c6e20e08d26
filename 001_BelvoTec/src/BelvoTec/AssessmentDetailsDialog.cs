/*
 * Shows a read-only popup with one wellness assessment's name, date, provider name, provider
 * number and description, built by inflating a layout into an AlertDialog. The assessment comes in
 * through the two-argument constructor; the parameterless one leaves it null, and OnCreateDialog
 * then dismisses at once. An image button closes the dialog. Any failure while building it shows a
 * toast, reports the error when tracking is switched on, and finishes the hosting activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    public class AssessmentDetailsDialog: DialogFragment
	{
        /// <summary>
        /// Set only by the two-argument constructor; when it is null, OnCreateDialog dismisses
        /// instead of showing details.
        /// </summary>
        private WellnessAssessment wellnessAssessment;
        private AssessmentHistoryFragment assessmentHistoryFragment;
        public View view;
        public ImageButton cancelButton;

		/// <summary>
		/// Leaves both fields null, so a dialog created this way dismisses itself as soon as
		/// OnCreateDialog runs.
		/// </summary>
		public AssessmentDetailsDialog ()
		{

		}

        public AssessmentDetailsDialog(WellnessAssessment wellnessAssessment, AssessmentHistoryFragment assessmentHistoryFragment)
		{
            this.wellnessAssessment = wellnessAssessment;
            this.assessmentHistoryFragment = assessmentHistoryFragment;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{

			// With no assessment there is nothing to show, but the framework still needs a Dialog,
			// so the base one is returned while Dismiss removes it.
			if (wellnessAssessment == null)
			{
				Dismiss();
				return base.OnCreateDialog(savedInstanceState);
			}

			try
			{
				var confirmationDialog = new AlertDialog.Builder(Activity);
				var inflater = Activity.LayoutInflater;
				var myApp = (HipApplication)HipApplication.Context.ApplicationContext;

				// Inflated with no parent because SetView on the builder supplies the container.
				view = inflater.Inflate(Resource.Layout.assessment_details, null);

				TextView assessmentNameText = view.FindViewById<TextView>(Resource.Id.assessment_name);

				TextView assessmentDateText = view.FindViewById<TextView>(Resource.Id.assessment_date);
				TextView providerNameText = view.FindViewById<TextView>(Resource.Id.provider_name);
				TextView providerNumberText = view.FindViewById<TextView>(Resource.Id.provider_nr);
				TextView assessmentStatusText = view.FindViewById<TextView>(Resource.Id.described_as);

                assessmentNameText.SetText(wellnessAssessment.AssessmentName, TextView.BufferType.Normal);
                
                string displayDate = "";
                // AssessmentDate is a number whose digits 1–4 are the year, 5–6 the month and 7–8
                // the day, and they are reordered as day-month-year with dashes. A value of zero
                // or below leaves the text empty. A positive value with fewer than eight digits
                // makes Substring throw, which lands in the catch block.
                if( wellnessAssessment.AssessmentDate > 0) 
                {
                    String assessmentDateString = wellnessAssessment.AssessmentDate.ToString();
                    String assessmentDateYear = assessmentDateString.Substring(0, 4);
                    String assessmentDateMonth = assessmentDateString.Substring(4, 2);
                    String assessmentDateDay = assessmentDateString.Substring(6, 2);
                    displayDate = assessmentDateDay + "-" + assessmentDateMonth + "-" + assessmentDateYear;
                }
				assessmentDateText.SetText(displayDate, TextView.BufferType.Normal);

				providerNameText.SetText(wellnessAssessment.ProviderName, TextView.BufferType.Normal);
                // The provider number is shown with a leading '#'.
                providerNumberText.SetText("#" + wellnessAssessment.ExternalProviderNumber.ToString(), TextView.BufferType.Normal);
                assessmentStatusText.SetText(wellnessAssessment.AssessmentDescription, TextView.BufferType.Normal);

                cancelButton = view.FindViewById<ImageButton>(Resource.Id.cancelButton);
                cancelButton.Click += cancelButtonClick;

                confirmationDialog.SetView(view);
				return confirmationDialog.Create();

			}
			catch (Exception ex)
			{
				// The error constant is both shown in the toast and sent to tracking. Finishing
				// the activity closes the screen behind the dialog as well.
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorAssessmentDetailsDialog, ToastLength.Long).Show();
				if(WebProperties.AppCenterErrorTracking)
					AppCenterManager.TrackError(ex, Errors.ErrorAssessmentDetailsDialog);
				Activity.Finish();
				return base.OnCreateDialog(savedInstanceState);
			}
		}

        private void cancelButtonClick(object sender, EventArgs e)
        {
            Dismiss();
        }
	}
}
