using Android.App;

namespace BelvoTec
{
    // Progress of a document download, for the given activity (AssessmentHistoryFragment.ViewDocument).
    public class DocumentProgress
    {
        /// <summary>
        /// Set only by the constructor; nothing in this class reassigns it.
        /// </summary>
        Activity activity;

        public DocumentProgress(Activity activity)
        {
            this.activity = activity;
        }
    }
}
