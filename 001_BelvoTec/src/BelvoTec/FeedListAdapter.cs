using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using static Database.SQLite.Mobile.DataAccess.MedaidRepository;

namespace BelvoTec
{
    public class FeedListAdapter : BaseAdapter<FeedItem>
    {
        protected Activity context;
        protected IList<FeedItem> feedItems = new List<FeedItem>();
        private View view;

        public FeedListAdapter(Activity context, IList<FeedItem> feedItems)
        {
            this.context = context;
            this.feedItems = feedItems;
        }

        public override FeedItem this[int position] { get { return feedItems[position]; } }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return feedItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.listview_feed, parent, false)) as LinearLayout;

                FeedItem feedItem = feedItems[position];

                TextView feedItemHeaderTextView = view.FindViewById<TextView>(Resource.Id.txtViewHeader);
                TextView feedItemDateTextView = view.FindViewById<TextView>(Resource.Id.txtViewDateTime);
                TextView feedItemMessageTextView = view.FindViewById<TextView>(Resource.Id.txtViewMessage);
                ImageView feedItemImageView = view.FindViewById<ImageView>(Resource.Id.feedImageView);
                ImageView docImageView = view.FindViewById<ImageView>(Resource.Id.docImageView);
                LinearLayout content = view.FindViewById<LinearLayout>(Resource.Id.content);

                string createDate = "";
                string createDateStr = feedItem.CreateDateTime.ToString();
                Log.Info("FeedListAdapter", "CreateDate:" + createDateStr);
                if (createDateStr != null && !createDateStr.Equals("0"))
                {
                    string year = createDateStr.Substring(0, 4);
                    string month = createDateStr.Substring(4, 2);
                    string day = createDateStr.Substring(6, 2);

                    createDate = year + "/" + month + "/" + day;
                }

                feedItemHeaderTextView.SetText(feedItem.ItemName, TextView.BufferType.Normal);
                if (feedItem.Read == "N")
                {
                    feedItemHeaderTextView.SetTypeface(null, TypefaceStyle.Bold);
                    feedItemDateTextView.SetTypeface(null, TypefaceStyle.Bold);
                    feedItemMessageTextView.SetTypeface(null, TypefaceStyle.Bold);

                    feedItemDateTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hipDarker));
                    feedItemMessageTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hip_black));
                }
                else
                {
                    feedItemHeaderTextView.SetTypeface(null, TypefaceStyle.Bold);
                    feedItemDateTextView.SetTypeface(null, TypefaceStyle.Normal);
                    feedItemMessageTextView.SetTypeface(null, TypefaceStyle.Normal);

                    feedItemDateTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hipDarkest));
                    feedItemMessageTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hip_black));
                }

                feedItemDateTextView.SetText(createDate, TextView.BufferType.Normal);

                string message = feedItem.ItemDescription;
                message = message.Replace("\r\n", " ");
                message = message.Replace("\n\r", " ");
                message = message.Replace("\n", " ");
                message = message.Replace("\r", " ");

                feedItemMessageTextView.SetText(message, TextView.BufferType.Normal);

                if (feedItem.DocumentNumber > 0)
                {
                    docImageView.Visibility = ViewStates.Visible;
                }
                else
                {
                    docImageView.Visibility = ViewStates.Gone;
                }

                if (feedItem.ItemType == "notif_warn" || feedItem.ItemType == "notif_question")
                {
                    content.SetBackgroundDrawable(view.Resources.GetDrawable(Resource.Drawable.feed_background_notif));
                    feedItemDateTextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    content.SetBackgroundDrawable(view.Resources.GetDrawable(Resource.Drawable.feed_background));
                    feedItemDateTextView.Visibility = ViewStates.Visible;
                }

                if (position % 2 == 0)
                {
                    content.SetBackgroundColor(Color.ParseColor("#FFC3D5DD"));
                }
                else
                {
                    content.SetBackgroundColor(Color.ParseColor("#FFE2EEF3"));
                }
                switch (feedItem.ItemType)
                {
                    case "claim":
                        feedItemImageView.SetImageResource(Resource.Drawable.claim_black);
                        break;
                    case "statement":
                        feedItemImageView.SetImageResource(Resource.Drawable.document);
                        break;
                    case "document":
                        feedItemImageView.SetImageResource(Resource.Drawable.document);
                        break;
                    case "payment":
                        feedItemImageView.SetImageResource(Resource.Drawable.payment_black);
                        break;
                    case "auth":
                        feedItemImageView.SetImageResource(Resource.Drawable.authorisation_black);
                        break;
                    case "call":
                        feedItemImageView.SetImageResource(Resource.Drawable.call_black);
                        break;
                    case "card":
                        feedItemImageView.SetImageResource(Resource.Drawable.card_black);
                        break;
                    case "tax":
                        feedItemImageView.SetImageResource(Resource.Drawable.claim);
                        break;
                    case "app":
                        feedItemImageView.SetImageResource(Resource.Drawable.questionmark_blue);
                        break;
                    case "enquiry":
                        feedItemImageView.SetImageResource(Resource.Drawable.questionmark_blue);
                        break;
                    case "notif_warn":
                        feedItemImageView.SetImageResource(Resource.Drawable.warning);
                        break;
                    case "notif_question":
                        feedItemImageView.SetImageResource(Resource.Drawable.notification_question);
                        break;
                }

                if (feedItem.Level == "error")
                {
                    feedItemHeaderTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hiperror));
                }
                else
                {
                    feedItemHeaderTextView.SetTextColor(context.Resources.GetColor(Resource.Color.hipDarkest));
                }
                return view;
            }
            catch (System.Exception uhe)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorFeedListAdapterLoadView, ToastLength.Short).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(uhe, Errors.ErrorFeedListAdapterLoadView);
                }
                context.Finish();
                return view;
            }
        }

        public void SetToRead(int position)
        {
            feedItems[position].Read = "Y";
            MedaidRepository.SaveFeedItem(feedItems[position]);
            NotifyDataSetChanged();
        }
    }
}
