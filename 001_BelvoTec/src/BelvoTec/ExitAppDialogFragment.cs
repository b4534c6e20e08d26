/*
 * Declares a dialog fragment whose creation step constructs an alert dialog builder and sets an
 * exit question as its title.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace BelvoTec
{
    public class ExitAppDialogFragment : DialogFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            new AlertDialog.Builder(Activity)
                .SetTitle("Do you want to Exit ?");
        }
    }
}
