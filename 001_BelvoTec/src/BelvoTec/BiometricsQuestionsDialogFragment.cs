/*
 * Builds the fingerprint-login question as a dialog the user cannot dismiss without choosing a
 * button. NewInstance makes the fragment, and Init must then run before it is shown, because
 * OnCreateDialog reads offerDontAskAgain when it adds the buttons.
 */
using Android.App;
using Android.OS;

namespace BelvoTec
{
    // Asks after a login whether to log in with a fingerprint from now on; the answer goes to LoginActivity.dialogReturn
    public class BiometricsQuestionsDialogFragment : DialogFragment
    {
        bool offerDontAskAgain;

        public static BiometricsQuestionsDialogFragment NewInstance()
        {
            return new BiometricsQuestionsDialogFragment();
        }

        public void Init(bool offerDontAskAgain)
        {
            this.offerDontAskAgain = offerDontAskAgain;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Cancelable = false;

            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("Fingerprint Login");
            builder.SetMessage("Would you like to use your fingerprint to log in next time?");
            // Each button casts the host to LoginActivity, so a tap throws if the dialog is shown
            // from another activity. "Not now" and "Don't ask again" both answer "N" and differ
            // only in the flag, true against false.
            builder.SetPositiveButton("Yes", (sender, args) => ((LoginActivity)Activity).dialogReturn("Y", false));
            builder.SetNegativeButton("Not now", (sender, args) => ((LoginActivity)Activity).dialogReturn("N", true));
            if (offerDontAskAgain)
                builder.SetNeutralButton("Don't ask again", (sender, args) => ((LoginActivity)Activity).dialogReturn("N", false));
            return builder.Create();
        }
    }
}
