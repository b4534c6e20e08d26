/*
 * Feeds an expandable list in which each assessment is a group and each comma-separated code in
 * its DisciplineCode is a child. Group rows show the assessment name and description; child rows
 * look the code up with SolnozaRepository.GetDiscipline and show that discipline's description.
 * Child values and counts are found by splitting DisciplineCode again on every call, so they
 * follow whatever the string holds at that moment.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Android.App;
using Android.Content;
using Web.Service.Mobile.WebSync;

namespace BelvoTec {
    public class AssessmentListAdaptor : BaseExpandableListAdapter {
        protected Activity context;
        protected IList<Assessment> assessments = new List<Assessment>();
        /// <summary>
        /// Set to -1 by the main constructor and changed through setSelectedIndex, which also
        /// refreshes the list.
        /// </summary>
        int selectedIndex;
        LayoutInflater layoutInflater;
        View view;

        /// <summary>
        /// Leaves context and layoutInflater unset, and both view methods use them, so rows can
        /// only be built by an instance made with the other constructor.
        /// </summary>
        public AssessmentListAdaptor()
        {

        }

        public AssessmentListAdaptor(Activity context, IList<Assessment> assessments)
        {
            this.context = context;
            this.assessments = assessments;
            // The system inflater is used for group rows, while child rows use the activity's own
            // inflater.
            this.layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            this.selectedIndex = -1;
        }

        public void setSelectedIndex(int ind) {
            selectedIndex = ind;
            NotifyDataSetChanged();
        }
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition) {
            // The child value is the code at that index, so for a DisciplineCode of "X,Y,Z" child
            // 1 is "Y".
            return assessments[groupPosition].DisciplineCode.Split(',')[childPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition) {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) {
            try {
                Assessment assessment = assessments[groupPosition];

                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.assessment_list_item, parent, false)) as LinearLayout;

                // Each child row fetches its discipline from the repository by code to get the
                // description it shows.
                Discipline discipline = SolnozaRepository.GetDiscipline(assessments[groupPosition].DisciplineCode.Split(',')[childPosition]);

                TextView nameView = view.FindViewById<TextView>(Resource.Id.textView2);
                nameView.SetText(discipline.Description, TextView.BufferType.Normal);

                ImageView actionView = view.FindViewById<ImageView>(Resource.Id.actionView);
                // The action icon is hidden on every child row.
                actionView.Visibility = ViewStates.Gone;

                return view;
            } catch (Exception e) {
                // A failed child row shows an error code, is reported when tracking is on, closes
                // the activity and returns the view last stored in the field.
                Toast.MakeText(this.context, "Error - Loading Data " + Errors.ErrorAssessmentListAdaptor , ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                    AppCenterManager.TrackError(e, Errors.ErrorAssessmentListAdaptor);

                context.Finish();
                return view;
            }
        }

        public override int GetChildrenCount(int groupPosition) {
            // Count of codes after splitting; an empty DisciplineCode still splits into one empty
            // entry, giving one child.
            return assessments[groupPosition].DisciplineCode.Split(',').Length;
        }

        public override Java.Lang.Object GetGroup(int groupPosition) {
            // The group's value is its description string, passed as a Java object.
            return assessments[groupPosition].AssessmentDescription;
        }

        public override int GroupCount {
            get { return assessments.Count; }
        }

        public override void OnGroupCollapsed(int groupPosition) {
            base.OnGroupCollapsed(groupPosition);
        }

        public override void OnGroupExpanded(int groupPosition) {
            base.OnGroupExpanded(groupPosition);
        }

        public override long GetGroupId(int groupPosition) {
            // Group ids, like child ids, are positions.
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) {
            if (convertView == null) {
                // Inflates a new group row only when no recycled one is offered; the row is
                // inflated without a parent.
                convertView = this.layoutInflater.Inflate(Resource.Layout.assessment_list_item_parent, null);
            }
            Assessment assessment = this.assessments[groupPosition];

            TextView nameView1 = convertView.FindViewById<TextView>(Resource.Id.textView1);
            nameView1.SetText(assessment.AssessmentName, TextView.BufferType.Normal);

            TextView nameView = convertView.FindViewById<TextView>(Resource.Id.textView2);
            nameView.SetText(assessment.AssessmentDescription, TextView.BufferType.Normal);

            convertView.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.quick_guide_icon32px);

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition) {
            // Every child row can be selected.
            return true;
        }

        public override bool HasStableIds {
            get { return true; }
        }

        public Assessment GetAssessment(int groupPosition) {
            // Returns the assessment behind a group position, so callers can act on a group click.
            return assessments[groupPosition];
        }
    }
}
