/*
 * Shows a room-picking dialog with two fixed entries and opens the chosen entry's web address in
 * whatever installed app handles view intents. OnCreateDialog builds the list,
 * popupClickEventHandler maps the tapped index to an address and then dismisses the dialog, and
 * OnStart recolors the title divider once the dialog exists. The constructor and the two setters
 * only store entity and feed values in fields.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    public class DoctorRoomsDialogFragment : DialogFragment
    {
        private FeedItem feedItem;
        private string entity, entityType, reqEntity, reqEntityType;
        private long feedItemId;
        private FeedFragment feedFragment;
        private AlertDialog dialog;
        /// <summary>
        /// The item id is read from feedItem during construction, so passing a null feedItem throws
        /// here rather than later.
        /// </summary>
        public DoctorRoomsDialogFragment(string entity, string entityType, string reqEntity, string reqEntityType, FeedItem feedItem, FeedFragment feedFragment)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
            this.feedItem = feedItem;
            this.feedItemId = feedItem.ItemId;
            this.feedFragment = feedFragment;
        }
        /// <summary>
        /// Android re-creates fragments through a parameterless constructor, so this one must
        /// exist; when it is used, every field keeps its default value.
        /// </summary>
        public DoctorRoomsDialogFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("Please select a room");
            // The list order is what popupClickEventHandler relies on: position 0 and position 1
            // are matched against args.Which there.
            var popUps = new List<string>();
            popUps.Add("Jansen");
            popUps.Add("Unknown");

            builder.SetItems(popUps.ToArray(), popupClickEventHandler);
            this.dialog = builder.Create();
            return dialog;
        }

        /// <summary>
        /// args.Which is the index of the tapped row; any index other than 0 or 1 skips both
        /// branches and only dismisses.
        /// </summary>
        private void popupClickEventHandler(object sender, DialogClickEventArgs args)
        {
            if (args.Which == 0)
            {
                var uri = Android.Net.Uri.Parse("https://doxy.me/nursejansen");
                var intent = new Intent(Intent.ActionView, uri);
                // ResolveActivity returns null when no installed app can handle the view intent;
                // checking first shows a toast instead of letting StartActivity throw.
                if (intent.ResolveActivity(Activity.PackageManager) != null)
                {
                    StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(Activity, "No web browsers available.", ToastLength.Long).Show();
                }
            }
            else if (args.Which == 1)
            {
                var uri = Android.Net.Uri.Parse("https://doxy.me/");
                var intent = new Intent(Intent.ActionView, uri);
                if (intent.ResolveActivity(Activity.PackageManager) != null)
                {
                    StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(Activity, "No web browsers available.", ToastLength.Long).Show();
                }
            }
            // Dismissal runs after either branch, whether or not an app was launched.
            this.Dismiss();

        }

        public override void OnStart()
        {
            base.OnStart();
            // Looks up the platform's title divider by name; GetIdentifier gives 0 when the theme
            // has no such view, so the lookup finds nothing and the recolor is skipped.
            int resourceId = Resources.GetIdentifier("titleDivider", "id", "android");
            // dialog was assigned in OnCreateDialog, which the framework calls before OnStart.
            global::Android.Views.View titleDivider = dialog.FindViewById(resourceId);
            if (titleDivider != null) {
                titleDivider
           .SetBackgroundColor(Resources.GetColor(BelvoTec.Resource.Color.primary_blue));
            }

        }
    }
}
