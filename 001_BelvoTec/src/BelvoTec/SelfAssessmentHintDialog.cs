/*
 * Shows a notice dialog with a given message and an OK button; either NewAssessmentFragment or
 * SelfAssessmentReviewActivity opens it through separate constructors. The Source string chooses
 * the behaviour: the fragment source adds a Cancel button and makes OK start the self assessment,
 * while the review source hides Cancel and makes OK finish that activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Android.Text.Method;

namespace BelvoTec
{
    public class SelfAssessmentHintDialog : DialogFragment
    {
        public View view;

        private Button cancelButton;
        private Button okButton;

        private NewAssessmentFragment newAssessmentFragment;
        private SelfAssessmentReviewActivity selfAssessmentReviewActivity;

        private string Source;
        private string Message;

        TextView MessageTextView;
        /// <summary>
        /// Source must be exactly "NewAssesssmentFragment" or "SelfAssessmentReviewActivity" for
        /// the buttons to act; any other value leaves only OK, which just dismisses the dialog.
        /// </summary>
        public SelfAssessmentHintDialog(NewAssessmentFragment newAssessmentFragment, string Source, string Message) : base()
        {
            this.newAssessmentFragment = newAssessmentFragment;
            this.Source = Source;
            this.Message = Message;
        }

        public SelfAssessmentHintDialog(SelfAssessmentReviewActivity selfAssessmentReviewActivity, string Source, string Message) : base()
        {
            this.selfAssessmentReviewActivity = selfAssessmentReviewActivity;
            this.Source = Source;
            this.Message = Message;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);

            // Get the layout inflater
            LayoutInflater inflater = Activity.LayoutInflater;

            var app = (HipApplication)Android.App.Application.Context.ApplicationContext;
            

            view = inflater.Inflate(Resource.Layout.SelfAssessmentHintDialog, null);

            MessageTextView = view.FindViewById<TextView>(Resource.Id.message);
            MessageTextView.Text = Message;

            cancelButton = view.FindViewById<Button>(Resource.Id.buttonCancel);

            // Cancel is wired and shown only for the fragment source and is hidden otherwise.
            if (Source.Equals("NewAssesssmentFragment"))
            {
                cancelButton.Click += cancelButtonClick;
                cancelButton.Visibility = ViewStates.Visible;
            } else
            {
                cancelButton.Visibility = ViewStates.Gone;
            }

            okButton = view.FindViewById<Button>(Resource.Id.buttonAccept);
            okButton.Click += okButtonClick;

            builder.SetView(view);

            return builder.Create();
        }

        private void cancelButtonClick(object sender, EventArgs e)
        {
            Dismiss();
        }
        private void okButtonClick(object sender, EventArgs e)
        {

            // OK is disabled before the callback runs, so a second tap cannot start a second load
            // while this dialog is still open.
            okButton.Enabled = false;

            if (Source.Equals("NewAssesssmentFragment") && (newAssessmentFragment != null))
            {
                newAssessmentFragment.LoadSelfAssessment();
            }

            if (Source.Equals("SelfAssessmentReviewActivity"))
            {
                selfAssessmentReviewActivity.Finish();
            }

            

            Dismiss();


        }
    }
}
