/*
 * Shows the name and description of one FeedItem from MedaidRepository, looked up by feedItemId
 * each time the view is created or RefreshFragment is called. The view field links those paths:
 * OnCreateView sets it and OnDestroyView clears it. ShowFeedItem writes only while the view is set
 * and the item exists.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    // Detail pane of a feed item: its name and remark
    public class DocumentFragment : Fragment
    {
        private View view;
        private String entity, entityType, reqEntity, reqEntityType;
        private long feedItemId;

        public DocumentFragment(String entity, String entityType, String reqEntity, String reqEntityType, long feedItemId)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.reqEntity = reqEntity;
            this.reqEntityType = reqEntityType;
            this.feedItemId = feedItemId;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.DocumentFragment, container, false);
            ShowFeedItem();
            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Cleared so IsViewActive reports false and ShowFeedItem stops writing to a destroyed
            // view.
            view = null;
        }

        public bool IsViewActive()
        {
            return view != null;
        }

        public void RefreshFragment(String entity, String entityType, long feedItemId)
        {
            this.entity = entity;
            this.entityType = entityType;
            this.feedItemId = feedItemId;
            // Without a view, the new id is still kept, so the next OnCreateView shows this item.
            ShowFeedItem();
        }

        void ShowFeedItem()
        {
            FeedItem feedItem = MedaidRepository.GetFeedItem(feedItemId);

            if (view != null && feedItem != null)
            {
                view.FindViewById<TextView>(Resource.Id.feedItemNameTextView).Text = feedItem.ItemName;
                view.FindViewById<TextView>(Resource.Id.feedItemDescriptionTextView).Text = feedItem.ItemDescription;
            }
        }
    }
}
