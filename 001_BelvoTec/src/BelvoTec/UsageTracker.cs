using Android.Content;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    // Keeps one UsageTrack row per function and menu: it is new until the function is first opened.
    public static class UsageTracker
    {
        /// <summary>
        /// Creates the row only when it is missing, so calling this on every launch never resets a
        /// track that was already opened.
        /// </summary>
        public static void SetupUsageTrack(string functionName, string menuName, Context context)
        {
            if (MedaidRepository.GetUsageTrack(functionName, menuName) == null)
            {
                UsageTrack usageTrack = new UsageTrack(functionName, menuName);
                usageTrack.IsNew = "true";
                usageTrack.TotalOpened = 0;
                MedaidRepository.SaveUsageTrack(usageTrack);
            }
        }

        public static bool shouldDisplayBadge(string functionName, string menuName, Context context)
        {
            UsageTrack usageTrack = MedaidRepository.GetUsageTrack(functionName, menuName);
            // IsNew is stored as the text "true" or "false". A missing row shows no badge.
            return usageTrack != null && usageTrack.IsNew == "true";
        }

        public static void Track(string functionName, string menuName, Context context)
        {
            UsageTrack usageTrack = MedaidRepository.GetUsageTrack(functionName, menuName);
            // Works without a prior SetupUsageTrack: a missing row is created, marked opened, and
            // its count increased by one.
            if (usageTrack == null)
            {
                usageTrack = new UsageTrack(functionName, menuName);
            }
            usageTrack.IsNew = "false";
            usageTrack.TotalOpened = usageTrack.TotalOpened + 1;
            MedaidRepository.SaveUsageTrack(usageTrack);
        }
    }
}
