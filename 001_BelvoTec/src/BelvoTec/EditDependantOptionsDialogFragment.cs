/*
 * Shows a list dialog of edit options from the MemberDependantEditList array and forwards the
 * chosen index to the hosting activity, which must be a DependantActivity because the handler
 * casts Activity to it.
 */
using System; 
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Java.Lang;

namespace BelvoTec
{
    // Create the fragment and define the overrides
    public class EditDependantOptionsDialogFragment : DialogFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
 
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle ("What would you like to edit?");
            // SetItems reports the tapped row's zero-based index in args.Which, so the case
            // numbers must follow the order of the array resource.
            builder.SetItems (Resource.Array.MemberDependantEditList, new EventHandler<DialogClickEventArgs>(popupClickEventHandler));
            builder.Create();

            return builder.Create(); // Dialog box you want to show with its UI
        }

        private void popupClickEventHandler(object sender, DialogClickEventArgs args)
        {
            // The cast to DependantActivity throws if this fragment is shown from any other
            // activity type.
            switch (args.Which)
            {
                case (0): // Edit Banking Details
                    ((DependantActivity)Activity).EditBankingDetails();
                    break;

                case (1):  // Edit Contact Details
                    ((DependantActivity)Activity).EditContactDetails();
                    break;

                case (2): // Edit Personal Details 
                    break;
            }
        }
    }
}
