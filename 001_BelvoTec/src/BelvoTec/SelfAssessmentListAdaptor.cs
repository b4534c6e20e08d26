/*
 * Feeds an Android expandable list with one group row per assessment, each showing the
 * assessment's name, its description and a left-arrow icon. A child row shows the description of
 * one discipline, which it looks up in the repository from one entry of the assessment's
 * comma-separated DisciplineCode string. The adapter keeps the caller's list by reference, so
 * GetAssessment and SetAssessmentNo read and change the same Assessment objects the caller holds.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Web.Service.Mobile.WebSync;
using static Web.Service.Mobile.WebSync.WebProperties;
using static Web.Service.Mobile.WebSync.Errors;
using Database.SQLite.Mobile.DataAccess;
using Android.Telephony;
using static Database.SQLite.Mobile.DataAccess.SolnozaRepository;

namespace BelvoTec
{
    public class SelfAssessmentListAdaptor: BaseExpandableListAdapter
    {
        /// <summary>
        /// Used to show error toasts and to finish the activity when a child row fails to build.
        /// </summary>
        protected Activity context = null;
        int selectedIndex;
        LayoutInflater layoutInflater;
        /// <summary>
        /// Kept as a field so the catch block in GetChildView can return the most recently built
        /// row.
        /// </summary>
        View view;
        protected IList<Assessment> assessments = new List<Assessment>();

        public SelfAssessmentListAdaptor()
        {
        }

        public SelfAssessmentListAdaptor(Activity context, IList<Assessment> assessments)
        {
            this.context = context;
            this.assessments = assessments;
            layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // -1 stands for no selection until setSelectedIndex is called.
            selectedIndex = -1;
        }

        public void setSelectedIndex(int ind)
        {
            selectedIndex = ind;
            // Makes the list rebind its visible rows after the index changes.
            this.NotifyDataSetChanged();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Returns the whole comma-separated code string, not the single code for
            // childPosition.
            return assessments[groupPosition].DisciplineCode;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // The id is the child's position, so it is unique only within its group.
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                var assessment = assessments[groupPosition];

                // Reuses a recycled row when one is given; otherwise it inflates against the
                // parent without attaching to it.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.self_assessment_type_details, parent, false)) as LinearLayout;

                var textViewTypeCode = view.FindViewById<TextView>(Resource.Id.self_assessment_type_details_textview_type_code);

                // Picks the code at the child's position, so "A,B,C" with childPosition 1 gives
                // "B"; a position past the last entry throws and goes to the catch block.
                var disciplineCode = assessment.DisciplineCode.Split(',')[childPosition];

                var discipline = SolnozaRepository.GetDiscipline(disciplineCode);

                textViewTypeCode.SetText(discipline.Description, TextView.BufferType.Normal);

                var deleteButton = view.FindViewById<ImageView>(Resource.Id.self_assessment_type_details_button_delete);

                deleteButton.Visibility = ViewStates.Gone;

                return view;
            }
            catch (Exception e)
            {
                // On any failure the user sees a toast with the error code, the error is reported
                // to App Center when tracking is on, and the hosting activity is closed.
                Toast.MakeText(context, "Error - Loading Data " + ErrorSelfAssessmentListAdaptor, ToastLength.Long).Show();
                if (AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, ErrorSelfAssessmentListAdaptor, "");
                }
                context.Finish();
                // Returns whatever row was last stored in the field, which can be null if no row
                // was ever built.
                return view;
            }   
        }


        public override int GetChildrenCount(int groupPosition)
        {
            return 0;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return "";
        }

        public override int GroupCount
        {
            // There is one group per assessment, so an empty list shows no rows.
            get { return assessments.Count; }
        }

        public override void OnGroupCollapsed(int groupPosition)
        {
            base.OnGroupCollapsed(groupPosition);
        }

        public override void OnGroupExpanded(int groupPosition)
        {
            base.OnGroupExpanded(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = convertView;

            if (view == null)
            {
                // Inflated with no parent root, and later reused through convertView.
                view = layoutInflater.Inflate(Resource.Layout.self_assessment_group, null);
            }

            var assessment = assessments[groupPosition];

            var textViewAssessmentNAme = view.FindViewById<TextView>(Resource.Id.self_assessment_group_textview_name);

            textViewAssessmentNAme.SetText(assessment.AssessmentName, TextView.BufferType.Normal);

            var textViewAssessmentCode = view.FindViewById<TextView>(Resource.Id.self_assessment_group_textview_code);

            textViewAssessmentCode.SetText(assessment.AssessmentDescription, TextView.BufferType.Normal);

            var imageView = view.FindViewById<ImageView>(Resource.Id.self_assessment_type_details_imageview_icon);

            // The same arrow is set whether or not the group is expanded.
            imageView.SetImageResource(Resource.Drawable.icon_arrow_left);

            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override bool HasStableIds
        {
            // This holds because group ids are simply their positions.
            get { return true; }
        }

        public Assessment GetAssessment(int groupPosition)
        {
            return assessments[groupPosition];
        }

        public void SetAssessmentNo(int groupPosition, long WellnessAssessmentNo)
        {
            // Writes onto the shared Assessment object, so the caller's list sees the new number.
            assessments[groupPosition].OpenWellnessAssessmentNo = WellnessAssessmentNo;
        }
    }
}
