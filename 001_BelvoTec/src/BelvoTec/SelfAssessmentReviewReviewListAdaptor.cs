/*
 * Supplies one row per stored review entry to the self-assessment review list. Each row shows the
 * question, the answer or an UNANSWERED marker, an optional note and a risk rating label. Rows are
 * bound by position from the list the activity passes in. Recycled rows are reset field by field,
 * so values from an earlier item do not carry over. An error while binding a row shows a toast,
 * reports the error when tracking is on, and closes the hosting activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	public class SelfAssessmentReviewReviewListAdaptor : BaseAdapter<WellnessAssessmentReview> {
        protected Activity context;
        /// <summary>
        /// Replaced by the constructor argument; the empty list only applies until then.
        /// </summary>
        protected IList<WellnessAssessmentReview> WellnessAssessmentReviews = new List<WellnessAssessmentReview>();
        /// <summary>
        /// Holds the row bound most recently; the catch block returns it when binding fails.
        /// </summary>
        View view;
        HipApplication hipApplication;

		public SelfAssessmentReviewReviewListAdaptor(Activity context, IList<WellnessAssessmentReview> WellnessAssessmentReviews)
			: base()
		{
            this.context = context;
            this.WellnessAssessmentReviews = WellnessAssessmentReviews;

		}

		public override WellnessAssessmentReview this[int position]
		{
            get { return WellnessAssessmentReviews[position]; }
		}

		/// <summary>
		/// Item ids are simply positions, so an item's id changes if the list is reordered.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count
		{
			get { return WellnessAssessmentReviews.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent) {
		    try
		    {
		        WellnessAssessmentReview item = WellnessAssessmentReviews[position];
		        // convertView is reused when Android offers a recycled row; otherwise a new row is
		        // inflated without being attached to parent.
		        view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.self_assessment_review_item_layout,
		                   parent, false)) as LinearLayout;

		        TextView questionTextView = view.FindViewById<TextView>(Resource.Id.questionTextView);
		        questionTextView.SetText(item.QuestionText, TextView.BufferType.Normal);

		        TextView riskRating = view.FindViewById<TextView>(Resource.Id.riskRatingTextView);
		        // Only the exact strings "HIGH (3)", "MED (2)" and "LOW (1)" get a coloured label,
		        // prefixed with "RISK" on its own line. Any other value, including null, clears
		        // the text and sets black on white.
		        switch (item.RiskRating)
		        {
		            case "HIGH (3)":
		                riskRating.SetText("RISK\n\r" + item.RiskRating, TextView.BufferType.Normal);
		                riskRating.SetTextColor(Color.White);
		                riskRating.SetBackgroundColor(Color.ParseColor("#ff0000"));
		                break;
		            case "MED (2)":
		                riskRating.SetText("RISK\n\r" + item.RiskRating, TextView.BufferType.Normal);
		                riskRating.SetTextColor(Color.Black);
		                riskRating.SetBackgroundColor(Color.ParseColor("#ffff00"));
		                break;
		            case "LOW (1)":
		                riskRating.SetText("RISK\n\r" + item.RiskRating, TextView.BufferType.Normal);
		                riskRating.SetTextColor(Color.Black);
		                riskRating.SetBackgroundColor(Color.ParseColor("#00ff00"));
		                break;
		            default:
		                riskRating.SetText("", TextView.BufferType.Normal);
		                riskRating.SetTextColor(Color.Black);
		                riskRating.SetBackgroundColor(Color.White);
		                break;
		        }
		        // The label is hidden for every row after it is styled, so the rating does not
		        // appear on screen.
		        riskRating.Visibility = ViewStates.Gone;

		        TextView answerDescription = view.FindViewById<TextView>(Resource.Id.answerDescriptionTextView);
		        // A null or empty answer is shown as UNANSWERED in an orange tone instead of in
		        // black.
		        if (!string.IsNullOrEmpty(item.AnswerDescription))
		        {
		            answerDescription.SetText(item.AnswerDescription, TextView.BufferType.Normal);
		            answerDescription.SetTextColor(Color.Black);
		        }
		        else
		        {
		            answerDescription.SetText("UNANSWERED", TextView.BufferType.Normal);
		            answerDescription.SetTextColor(Color.ParseColor("#ff7755"));
		        }

		        TextView noteTextView = view.FindViewById<TextView>(Resource.Id.noteTextView);
		        if (!string.IsNullOrEmpty(item.Note))
		        {
		            // Visibility is set in both branches because a recycled row may still carry
		            // the state of a previous item.
		            noteTextView.Visibility = ViewStates.Visible;
		            noteTextView.SetText("Note: " + item.Note, TextView.BufferType.Normal);
		        }
		        else
		        {
		            noteTextView.Visibility = ViewStates.Gone;
		        }

		        return view;
		    }
		    catch (System.Exception e)
		    {
		        // On failure the hosting activity is closed, and the last bound row, which may be
		        // null, is returned.
		        Toast.MakeText(this.context, "Error - Loading Data " + Errors.ErrorSelfAssessmentReviewReviewListAdaptor, ToastLength.Long).Show();
		        if (WebProperties.AppCenterErrorTracking == true)
		        {
		            AppCenterManager.TrackError(e, Errors.ErrorSelfAssessmentReviewReviewListAdaptor, "");
		        }
		        this.context.Finish();
		        return view;
		    }
		}
	}
}
