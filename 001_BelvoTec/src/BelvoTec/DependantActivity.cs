/*
 * Shows one dependant of a member, read from SolnozaRepository by member number and dependant
 * number: name, member and dependant number, ID, birth date, relationship, phone, email and a
 * multi-line postal address. EditBankingDetails and EditContactDetails start their editor
 * activities for a result. An Ok result from either editor makes ShowDependant read the dependant
 * again, so the screen shows what was saved. Any failure while loading shows a toast, reports to
 * AppCenter when tracking is on, and closes the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // One dependant's details (extras "MemberNumber", int "DependantNo"); "Edit" shows EditDependantOptionsDialogFragment,
    // whose items open the banking and contact editors here for a result; a saved change is shown on return.
    [Activity(Label = "PROFILE", Icon = "@drawable/action_bar_logo")]
    public class DependantActivity : HipActivity
    {
        /// <summary>
        /// Request codes for the two editors; OnActivityResult does not check them, so an Ok from
        /// either refreshes the screen the same way.
        /// </summary>
        const int EditBankingDetailsRequest = 1;
        const int EditContactDetailsRequest = 2;

        string memberNumber;
        int dependantNo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                SetContentView(Resource.Layout.DependantLayout);

                memberNumber = Intent.GetStringExtra("MemberNumber");
                // Falls back to 0 when the extra is missing.
                dependantNo = Intent.GetIntExtra("DependantNo", 0);
                // Filled in before the Edit button is wired, so a failed lookup closes the screen
                // through the catch below.
                ShowDependant();

                Button editButton = FindViewById<Button>(Resource.Id.editDependantButton);
                editButton.Click += (sender, e) =>
                {
                    var dialog = new EditDependantOptionsDialogFragment();
                    dialog.Show(FragmentManager, "EditDependantOptions");
                };
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorDependantLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorDependantLoadView, "");
                }
                Finish();
            }
        }

        void ShowDependant()
        {
            Dependant dependant = SolnozaRepository.GetDependant(memberNumber, dependantNo);

            FindViewById<TextView>(Resource.Id.dependantNameTextView).Text = dependant.Forename + " " + dependant.Surname;
            // Shown as member number and dependant number separated by a slash, for example "1234
            // / 2".
            FindViewById<TextView>(Resource.Id.dependantMemberNumberTextView).Text = memberNumber + " / " + dependant.DependantNo;
            FindViewById<TextView>(Resource.Id.dependantIDNumberTextView).Text = dependant.IDNumber;
            FindViewById<TextView>(Resource.Id.dependantBirthDateTextView).Text = FormatDate(dependant.BirthDate);
            FindViewById<TextView>(Resource.Id.dependantRelationshipTextView).Text = dependant.Relationship;
            FindViewById<TextView>(Resource.Id.dependantCellPhoneTextView).Text = dependant.CellPhone;
            FindViewById<TextView>(Resource.Id.dependantEmailTextView).Text = dependant.Email;
            FindViewById<TextView>(Resource.Id.dependantPostalAddressTextView).Text = JoinLines(dependant.PostalAddressLine1, dependant.PostalAddressLine2, dependant.PostalAddressLine3, dependant.PostalAddressCode);
        }

        // Banking details are the member's (EditBankingDetailsActivity reads the holder).
        public void EditBankingDetails()
        {
            Intent intent = new Intent(this, typeof(EditBankingDetailsActivity));
            // Only the member number is passed, not the dependant number.
            intent.PutExtra("MemberNumber", memberNumber);
            StartActivityForResult(intent, EditBankingDetailsRequest);
        }

        // The signed-in member asks for the change, as the menu tiles do.
        public void EditContactDetails()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
            Intent intent = new Intent(this, typeof(EditContactDetailsActivity));
            intent.PutExtra("MemberNumber", memberNumber);
            intent.PutExtra("DependantNo", dependantNo);
            // reqEntity comes from the application's session, not from this screen's extras.
            intent.PutExtra("reqEntity", hipApplication.MemberNumber);
            intent.PutExtra("reqEntityType", "D");
            StartActivityForResult(intent, EditContactDetailsRequest);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled or failed edit leaves the screen as it is.
            if (resultCode == Result.Ok)
            {
                ShowDependant();
            }
        }

        // yyyymmdd as yyyy/mm/dd
        static string FormatDate(int date)
        {
            string text = date.ToString();
            // Only an 8-digit value is split, so 12345678 becomes "1234/56/78", while 0 or any
            // other length shows nothing.
            if (text.Length != 8)
            {
                return "";
            }
            return text.Substring(0, 4) + "/" + text.Substring(4, 2) + "/" + text.Substring(6, 2);
        }

        static string JoinLines(params string[] lines)
        {
            string text = "";
            foreach (string line in lines)
            {
                // Null and empty parts are skipped, so ("A", null, "", "B") gives "A\nB" with no
                // blank lines.
                if (!string.IsNullOrEmpty(line))
                {
                    text += (text.Length > 0 ? "\n" : "") + line;
                }
            }
            return text;
        }
    }
}
