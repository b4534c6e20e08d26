/*
 * Feeds provider search rows to the expandable list. Each group is one provider that the
 * constructor or RefreshData reads from the repository under the "Associated Provider Search" key.
 * Group views show the provider's name, address and distance, and a tap on the row calls
 * OpenProviderProfile on the owning activity. The child methods return fixed values, and the child
 * view passes convertView straight through. The activity reads lastProvider to build its paging
 * cursor.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

using Database.SQLite.Mobile.DataAccess;
using Android.Util;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	//Adapter for listview to institution results in
    public class AssociatedProviderSearchAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Must be an AssociatedProviderSearchActivity, because the row click handler casts it to
        /// that type.
        /// </summary>
        public Activity context;

		private IList<ProviderGeoLocation> providerGeoLocations;

		private LayoutInflater layoutInflater;

		private HipApplication hipApplication;

		//constructor

		public AssociatedProviderSearchAdapter(Activity context)
        {
			// The rows are a snapshot taken at construction. Newly synced rows appear only after
			// RefreshData or after a new adapter is built.
			providerGeoLocations = MedaidRepository.GetProviderGeoLocations ("Associated Provider Search");
			this.context = context;
			layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

		public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
		{
			return 1;
		}

		public override long GetChildId(int groupPosition, int childPosition)
		{
			return childPosition;
		}

		public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
		{
			return convertView;
		}

		public override int GetChildrenCount(int groupPosition)
		{
			return 1;
		}

		public override Java.Lang.Object GetGroup(int groupPosition)
		{
			return providerGeoLocations[groupPosition].ProviderNumber;
		}

		public override int GroupCount
		{
			get { return providerGeoLocations.Count; }
		}

		public override void OnGroupCollapsed(int groupPosition)
		{
			base.OnGroupCollapsed(groupPosition);
		}

		public override void OnGroupExpanded(int groupPosition)
		{
			base.OnGroupExpanded(groupPosition);
			Log.Info("EntityAlertListAdapter", "Clicked groupPosition:" + groupPosition);
		}

		public override long GetGroupId(int groupPosition)
		{
			return groupPosition;
		}

		public void RefreshData()
		{
			providerGeoLocations = MedaidRepository.GetProviderGeoLocations ("Associated Provider Search");
			//notify adapter that data has changed
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Returns the row at Count - 1, so an empty list gives index -1 and fails.
		/// </summary>
		public ProviderGeoLocation lastProvider()
		{
            ProviderGeoLocation pro = providerGeoLocations[providerGeoLocations.Count - 1];
			return pro;
		}

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {

			ProviderGeoLocation providerGeoLocation;

			try
            {
				// A layout is inflated only when there is no recycled view. A recycled view gets
				// all of its fields rebound below.
				if (convertView == null)
				{
					convertView = layoutInflater.Inflate(Resource.Layout.ListRowLayoutProviderSearchResults, null);
				}
				providerGeoLocation = providerGeoLocations[groupPosition];
				LinearLayout linearLayoutListRow = convertView.FindViewById<LinearLayout>(Resource.Id.linearLayoutListRow);
				TextView providerName = convertView.FindViewById<TextView>(Resource.Id.textViewProviderName);
				TextView providerLocation = convertView.FindViewById<TextView>(Resource.Id.textViewProviderLocation);
				TextView distanceTextView = convertView.FindViewById<TextView>(Resource.Id.textViewDistance);
				ImageView arrowImageView = convertView.FindViewById<ImageView>(Resource.Id.imageViewArrow);
				arrowImageView.Visibility = ViewStates.Gone;

				providerName.Text = providerGeoLocation.Name;
				providerLocation.Text = providerGeoLocation.PhysicalAddress;
				// A new listener is made on every bind and captures this row's provider, so a
				// recycled view opens the provider it currently shows.
				LocalOnclickListener localOnclickListener = new LocalOnclickListener();
				localOnclickListener.HandleOnClick = () =>
				{
					AssociatedProviderSearchActivity myActivity = (AssociatedProviderSearchActivity)context;
					myActivity.OpenProviderProfile(providerGeoLocation);
				};
				linearLayoutListRow.SetOnClickListener(localOnclickListener);

				// A leading '.' gets a zero in front, so ".8" becomes "0.8KM" and "12.5" becomes
				// "12.5KM". A null or empty distance leaves the text view unchanged.
				if(!string.IsNullOrEmpty(providerGeoLocation.Distance))
				{
					if(providerGeoLocation.Distance[0] == '.')
					{
						distanceTextView.Text = "0" + providerGeoLocation.Distance + "KM";
					}
					else
					{
						distanceTextView.Text = providerGeoLocation.Distance + "KM";
					}

				}

				return convertView;
            }
            catch (Exception ex)
            {
				// A failure while binding a row shows an error code, reports it when tracking is
				// enabled, and closes the owning activity.
				Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchAdapterGetGroupView, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchAdapterGetGroupView, "");
				}
				context.Finish();
				return convertView;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
			return true;
        }

		public override bool HasStableIds
		{
			get { return true; }
		}

		/// <summary>
		/// Turns the Java click listener interface into a settable C# Action. It derives from
		/// Java.Lang.Object so it can be passed to SetOnClickListener.
		/// </summary>
		private class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
		{
			public void OnClick(View v)
			{
				HandleOnClick();
			}
			public Action HandleOnClick { get; set; }
		}
    }
}
