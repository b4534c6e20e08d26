using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Java.IO;
using System;
using System.Collections.Generic;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    /// <summary>
    /// Adapter for the document library grid view.
    /// </summary>
    public class LibraryItemAdapter : BaseAdapter<LibraryItem>
    {
        protected IList<LibraryItem> LibraryItems = new List<LibraryItem>();
        protected Activity context;
        /// <summary>
        /// Holds the most recently bound row, which the error path returns.
        /// </summary>
        private View view;
        private int selectedItemPosition;

        public LibraryItemAdapter(Activity context, IList<LibraryItem> libraryItems)
        {
            this.context = context;
            this.LibraryItems = libraryItems;
        }

        public override LibraryItem this[int position]
        {
            get { return this.LibraryItems[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                if (LibraryItems == null)
                {
                    return 0;
                }

                return this.LibraryItems.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // Rows are recycled, so each visual property below is set in both branches.
                // Otherwise a reused row would keep the previous item's icon, image or visibility.
                var item = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_item_library_item, parent, false);
                this.view = item as LinearLayout;

                LibraryItem libraryItem = LibraryItems[position];

                TextView TheTextView = this.view.FindViewById<TextView>(Resource.Id.Title);
                ImageView TheImageView = this.view.FindViewById<ImageView>(Resource.Id.Image);
                ImageView downloadImageView = this.view.FindViewById<ImageView>(Resource.Id.downloadimage);

                // An empty DocumentFilePath means the document is not on the device. The icon
                // offers a download, otherwise it opens the document. OpenDownloadDocument applies
                // the same test.
                if (String.IsNullOrEmpty(libraryItem.DocumentFilePath))
                {
                    downloadImageView.SetImageResource(Resource.Drawable.cloud_download);
                }
                else
                {
                    downloadImageView.SetImageResource(Resource.Drawable.open_externally);
                }

                // A fresh listener capturing this position replaces the one left by the row's
                // previous item.
                LocalOnclickListener localOnClickListener = new LocalOnclickListener();

                localOnClickListener.HandleOnClick = () =>
                    {
                        selectedItemPosition = position;
                        OpenDownloadDocument(position);
                    };

                downloadImageView.SetOnClickListener(localOnClickListener);

                TheTextView.SetText(libraryItem.Title, TextView.BufferType.Normal);

                Android.Net.Uri coverImageUri = GetCoverImageURI(libraryItem);
                if (coverImageUri != null)
                {
                    TheImageView.SetImageURI(coverImageUri);
                }
                else
                {
                    // Used when no cover URI could be built from CoverFilePath.
                    TheImageView.SetImageResource(Resource.Drawable.missing_image_placeholder);
                }

                //Empty shelf fix
                if (libraryItem.Title.ToUpper().Equals("EMPTYSHELF"))
                {
                    TheTextView.Visibility = ViewStates.Invisible;
                    TheImageView.Visibility = ViewStates.Invisible;
                }
                else
                {
                    TheTextView.Visibility = ViewStates.Visible;
                    TheImageView.Visibility = ViewStates.Visible;
                }

                return this.view;
            }
            catch (Exception ex)
            {
                // Any binding error shows a toast and closes the hosting activity.
                Toast.MakeText((Context)context, "Error - Loading Data " + Errors.ErrorFeedListAdapterLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, (string)Errors.ErrorFeedListAdapterLoadView);
                }
                this.context.Finish();
                return view;
            }
        }

        private void OpenDownloadDocument(int position)
        {
            LibraryItem libraryItem = LibraryItems[position];

            // The context must be a DocumentLibraryActivity, otherwise the cast throws.
            if (String.IsNullOrEmpty(libraryItem.DocumentFilePath))
            {
                ((DocumentLibraryActivity)this.context).DownloadDocument(libraryItem);
            }
            else
            {
                ((DocumentLibraryActivity)this.context).OpenDocument(libraryItem);
            }

        }

        private Android.Net.Uri GetCoverImageURI(LibraryItem libraryItem)
        {
            try
            {
                // A null CoverFilePath makes the File constructor throw. That is caught here and
                // becomes a null URI.
                return Android.Net.Uri.FromFile(new Java.IO.File(libraryItem.CoverFilePath));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                v.Enabled = true;
                this.HandleOnClick();
            }

            /// <summary>
            /// Must be set before the view can be clicked, since OnClick invokes it without a
            /// check.
            /// </summary>
            public Action HandleOnClick { get; set; }

        }
    }
}
