/*
 * Holds the display and navigation data for one tile of a metro-style menu and links the tile to
 * UsageTracker under a fixed menu name. Both constructors register the tile's function with the
 * tracker. Only the overload without a badge type then asks the tracker whether to show a New
 * badge. Track records a use of the function under the same menu key.
 */
using Android.Content;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    public class MetroTile
    {
        /// <summary>
        /// The menu key passed with FunctionName in every UsageTracker call here.
        /// </summary>
        private static readonly string MenuName = "metro_menu";
        /// <summary>
        /// Keeps the caller's badge type as given, because SetupBadge is never called on this path.
        /// </summary>
        public MetroTile(Context context,
            string tileName,
            string tileImage,
            string destinationName,
            string destinationType,
            int tileColor,
            BadgeType badgeType,
            string functionName)
        {
            Context = context;
            TileName = tileName;
            TileImage = tileImage;
            DestinationName = destinationName;
            TileColor = tileColor;
            DestinationType = destinationType;
            BadgeType = badgeType;
            FunctionName = functionName;
            BadgeCount = 0;

            UsageTracker.SetupUsageTrack(functionName, MenuName, context);
        }

        public MetroTile(Context context,
            string tileName,
            string tileImage,
            string destinationName,
            string destinationType,
            int tileColor,
            string functionName)
        {
            Context = context;
            TileName = tileName;
            TileImage = tileImage;
            DestinationName = destinationName;
            TileColor = tileColor;
            DestinationType = destinationType;
            BadgeType = BadgeType.None;
            FunctionName = functionName;
            BadgeCount = 0;

            UsageTracker.SetupUsageTrack(functionName, MenuName, context);
            // Replaces the None assigned above with the tracker's answer.
            SetupBadge();
        }


        public Context Context { get; set; }
        public string TileName { get; set; }
        public string TileImage { get; set; }
        public string DestinationName { get; set; }
        public string DestinationType { get; set; }
        public int TileColor { get; set; }
        public BadgeType BadgeType { get; set; }
        public string FunctionName { get; set; }
        /// <summary>
        /// Starts at zero in both constructors, and nothing here changes it.
        /// </summary>
        public int BadgeCount { get; set; }

        /// <summary>
        /// Any earlier badge is overwritten, with None when the tracker declines.
        /// </summary>
        public void SetupBadge()
        {
            if (UsageTracker.shouldDisplayBadge(FunctionName, MenuName, Context))
            {
                BadgeType = BadgeType.New;
            }
            else
            {

                BadgeType = BadgeType.None;
            }
        }

        public void Track()
        {
            UsageTracker.Track(FunctionName, MenuName, Context);
        }
    }
}
