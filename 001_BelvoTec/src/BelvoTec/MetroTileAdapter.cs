/*
 * Supplies the main-menu grid. The constructor builds the tile list from the WebProperties
 * switches in a fixed order, and GetView draws each tile's colour, image, name and badge. Only the
 * feed tile carries a count, read from Badge for the member and entity type given at construction.
 * HasDataChanged compares the drawn badges with the current counts and usage state, and Refresh
 * rebuilds the whole list and notifies the grid, so a caller can check the first before calling
 * the second. Tiles can be looked up by position or by destination name.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    public class MetroTileAdapter : BaseAdapter<MetroTile>
    {
        /// <summary>
        /// Menu key passed to UsageTracker together with each tile's function name.
        /// </summary>
        private static readonly string MenuName = "metro_menu";

        protected Activity context;
        protected string memberNumber;
        protected string entityType;
        /// <summary>
        /// Replaced wholesale by Refresh, so positions and tiles taken from it are valid only until
        /// the next refresh.
        /// </summary>
        protected IList<MetroTile> metroTiles;

        public MetroTileAdapter(Activity context, string memberNumber, string entityType)
        {
            this.context = context;
            this.memberNumber = memberNumber;
            this.entityType = entityType;
            metroTiles = GetMetroTiles();
        }

        // The main menu tiles, as switched on in WebProperties
        IList<MetroTile> GetMetroTiles()
        {
            // The order of the Add calls is the order on screen. "Submit Claim" is the only tile
            // added without a switch.
            IList<MetroTile> tiles = new List<MetroTile>();

            if (WebProperties.includeFeed)
            {
                MetroTile feedTile = new MetroTile(context, "Feed", "notification_question", "Feed", "Fragment", Resource.Color.hipBlue, BadgeType.Feed, "feed");
                // The count is read once here, and HasDataChanged reads it again to detect a
                // change.
                feedTile.BadgeCount = GetFeedUnReadCount();
                tiles.Add(feedTile);
            }
            if (WebProperties.includeMemberCard)
                tiles.Add(new MetroTile(context, "Member Card", "card_black", "MemberCard", "Activity", Resource.Color.hipDarkBlue, "member_card"));
            if (WebProperties.includeBenefits)
                tiles.Add(new MetroTile(context, "Benefits", "payment_black", "Benefits", "Fragment", Resource.Color.medGreen, "benefits"));
            if (WebProperties.includeClaim)
                tiles.Add(new MetroTile(context, "Claims", "claim_black", "Claims", "Fragment", Resource.Color.claims_color, "claims"));
            if (WebProperties.includeProviderSearch)
                tiles.Add(new MetroTile(context, "Provider Search", "ss_network_provider_search", "ProviderSearch", "Fragment", Resource.Color.seagreen, "provider_search"));
            if (WebProperties.includeProfile)
                tiles.Add(new MetroTile(context, "Profile", "ic_account_circle_dark_24dp_orange", "Profile", "Fragment", Resource.Color.hipBlueAccentColor, "profile"));
            if (WebProperties.includeSelfService)
                tiles.Add(new MetroTile(context, "Self Service", "ss_chat_to_call_centre_agent", "SelfService", "Fragment", Resource.Color.cerulean_blue, "self_service"));
            if (WebProperties.includeDocumentLibrary)
                tiles.Add(new MetroTile(context, "Document Library", "document", "DocumentLibrary", "Activity", Resource.Color.hipDarker, "document_library"));
            if (WebProperties.includeHealthSaver)
                tiles.Add(new MetroTile(context, "HealthSaver", "ss_savings_refunds", "HealthSaver", "Fragment", Resource.Color.medaidBlue, "health_saver"));
            if (WebProperties.includeWellness)
                tiles.Add(new MetroTile(context, "Wellness", "icon_bmi_rating", "Wellness", "Fragment", Resource.Color.wellnessBackgroundColor, "wellness"));
            if (WebProperties.includeContactUs)
                tiles.Add(new MetroTile(context, "Contact Us", "call_black", "ContactUs", "Activity", Resource.Color.primary_blue, "contact_us"));
            tiles.Add(new MetroTile(context, "Submit Claim", "ss_submit_document", "TakePhoto", "Activity", Resource.Color.hipDarkest, "take_photo"));
            if (WebProperties.includeTariffCalc)
                tiles.Add(new MetroTile(context, "Tariff Calculator", "ss_tariff_calculator", "TariffCalculator", "Fragment", Resource.Color.lightblue, "tariff_calculator"));

            return tiles;
        }

        int GetFeedUnReadCount()
        {
            return Badge.GetBadgeCount(BadgeType.Feed, memberNumber, entityType);
        }

        public MetroTile GetMetroTile(int position)
        {
            return metroTiles[position];
        }

        /// <summary>
        /// Returns null when no tile has that destination, for example when its switch is off.
        /// </summary>
        public MetroTile GetMetroTile(string destinationName)
        {
            return metroTiles.FirstOrDefault(x => x.DestinationName == destinationName);
        }

        // True when a badge no longer shows what it should: the unread feed count moved or a "New" tile has been used
        public bool HasDataChanged()
        {
            // Stops at the first tile whose badge is out of date.
            foreach (MetroTile metroTile in metroTiles)
            {
                // Feed tiles are compared by count only, so 3 drawn against 4 unread now gives
                // true. For any other tile, the drawn "New" state must equal what UsageTracker
                // reports now, and a mismatch in either direction counts as a change.
                if (metroTile.BadgeType == BadgeType.Feed)
                {
                    if (metroTile.BadgeCount != GetFeedUnReadCount())
                        return true;
                }
                else if ((metroTile.BadgeType == BadgeType.New) != UsageTracker.shouldDisplayBadge(metroTile.FunctionName, MenuName, context))
                    return true;
            }
            return false;
        }

        public void Refresh()
        {
            // A fresh list replaces the old one, so badge counts and "New" states are all read
            // again.
            metroTiles = GetMetroTiles();
            NotifyDataSetChanged();
        }

        public override MetroTile this[int position] { get { return metroTiles[position]; } }

        public override long GetItemId(int position)
        {
            // Ids follow positions, so they change whenever Refresh alters the list.
            return position;
        }

        public override int Count
        {
            get { return metroTiles.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is reused when given. Every branch below must therefore set the badge's
            // visibility, or a recycled view would keep another tile's badge.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.MetroTileItem, parent, false);

            MetroTile metroTile = metroTiles[position];

            view.SetBackgroundColor(context.Resources.GetColor(metroTile.TileColor));
            // The image name is resolved to a drawable id at draw time, and GetIdentifier gives 0
            // for an unknown name.
            view.FindViewById<ImageView>(Resource.Id.metroTileImage).SetImageResource(context.Resources.GetIdentifier(metroTile.TileImage, "drawable", context.PackageName));
            view.FindViewById<TextView>(Resource.Id.metroTileName).Text = metroTile.TileName;

            TextView badgeTextView = view.FindViewById<TextView>(Resource.Id.metroTileBadge);
            if (metroTile.BadgeType == BadgeType.New)
            {
                badgeTextView.Text = "New";
                badgeTextView.Visibility = ViewStates.Visible;
            }
            else if (metroTile.BadgeType == BadgeType.Feed && metroTile.BadgeCount > 0)
            {
                // A feed count shows only when above 0, and a count of 0 falls to the else branch
                // and hides the badge.
                badgeTextView.Text = metroTile.BadgeCount.ToString();
                badgeTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                badgeTextView.Visibility = ViewStates.Gone;
            }

            return view;
        }
    }
}
