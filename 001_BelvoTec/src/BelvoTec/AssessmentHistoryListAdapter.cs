/*
 * Supplies one row per wellness assessment to the history ListView. Each row shows the assessment
 * name, its date rewritten as day-month-year, a download icon when the assessment has a document
 * number, and a risk-rating icon. The fragment reads the tapped assessment back through the
 * indexer.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec {
    public class AssessmentHistoryListAdapter : BaseAdapter<WellnessAssessment> {
        protected Activity context = null;
        protected IList<WellnessAssessment> WellnessAssessments = new List<WellnessAssessment>();
        View view;
        HipApplication hipApplication;
        public AssessmentHistoryListAdapter(Activity context, IList<WellnessAssessment> WellnessAssessments)
            : base() {
            this.context = context;
            // The list is kept as given, and the indexer and Count read it directly, so a new list
            // means a new adapter.
            this.WellnessAssessments = WellnessAssessments;
        }

        public override WellnessAssessment this[int position] {
            get { return WellnessAssessments[position]; }
        }
        public override long GetItemId(int position) {
            // Row ids are simply positions.
            return position;
        }
        public override int Count {
            get { return WellnessAssessments.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent) {
            try {
                WellnessAssessment SelectedWellnessAssessment = WellnessAssessments[position];

                // Reuses the recycled row when the ListView offers one, inflating a new row only
                // when convertView is null.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.assessment_history_list_item, parent, false)) as LinearLayout;

                TextView nameView = view.FindViewById<TextView>(Resource.Id.textView1);
                nameView.SetText(SelectedWellnessAssessment.AssessmentName, TextView.BufferType.Normal);

                TextView assessmentDateTextView = view.FindViewById<TextView>(Resource.Id.assessmentDateTextView);
                // The date's text form is read as eight digits YYYYMMDD: characters 0-3 year, 4-5
                // month, 6-7 day, rebuilt as DD-MM-YYYY; a shorter value makes Substring throw and
                // falls to the catch.
                String assessmentDate = SelectedWellnessAssessment.AssessmentDate.ToString();
                String startDateYears = assessmentDate.Substring(0, 4);
                String startDateMonth = assessmentDate.Substring(4, 2);
                String startDateDay = assessmentDate.Substring(6, 2);
                String start_date_str = startDateDay + "-" + startDateMonth + "-" + startDateYears;
                assessmentDateTextView.SetText(start_date_str, TextView.BufferType.Normal);

                ImageView downloadView = view.FindViewById<ImageView>(Resource.Id.downloadView);

                // Matches the fragment's rule: only a positive document number can be downloaded,
                // so only those rows show the icon.
                if (SelectedWellnessAssessment.DocumentNumber > 0)
                {
                    downloadView.Visibility = ViewStates.Visible;
                }
                else
                {
                    downloadView.Visibility = ViewStates.Gone;
                }

                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.quick_guide_icon32px);
                ImageView riskRatingView = view.FindViewById<ImageView>(Resource.Id.riskRatingView);
                // Ratings "3", "2" and "1" each get their own icon; any other value leaves the
                // icon untouched.
                switch (SelectedWellnessAssessment.RiskRating)
                {
                    case "3":
                        riskRatingView.SetImageResource(Resource.Drawable.baseline_error_outline_black_36);
                        break;
                    case "2":
                        riskRatingView.SetImageResource(Resource.Drawable.baseline_report_black_36);
                        break;
                    case "1":
                        riskRatingView.SetImageResource(Resource.Drawable.baseline_report_problem_black_36);
                        break;
                }
                return view;
            } catch (Exception e) {
                // A row that cannot be built shows an error code, is reported when tracking is on,
                // closes the activity and returns the view last stored in the field.
                Toast.MakeText(this.context, "Error - Loading Data " + Errors.ErrorSelfAssessmentListAdaptor , ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                    AppCenterManager.TrackError(e, Errors.ErrorSelfAssessmentListAdaptor);

                context.Finish();
                return view;
            }
        }
    }
}
