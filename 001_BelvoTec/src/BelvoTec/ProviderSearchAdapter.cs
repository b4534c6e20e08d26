/*
 * Feeds an Android expandable list with provider locations taken from the repository. Each
 * provider is one group row showing its name, address and distance, and each group has exactly one
 * child row holding contact buttons. The list is loaded in the constructor and replaced by
 * RefreshData, and every position-based lookup indexes that list directly, so group positions must
 * stay below GroupCount. Child rows hide the buttons whose field is blank, and tapping a shown
 * button opens the phone, email or address app.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;


namespace BelvoTec
{
#pragma warning disable CS0612 // Type or member is obsolete
	public class ProviderSearchAdapter : BaseExpandableListAdapter
#pragma warning restore CS0612 // Type or member is obsolete
	{
		public Activity context;
		/// <summary>
		/// Read by every getter below and replaced as a whole by RefreshData.
		/// </summary>
		private IList<ProviderGeoLocation> providerGeoLocations;
		LayoutInflater layoutInflater; 

		public ProviderSearchAdapter(Activity context)
		{
			this.providerGeoLocations = SolnozaRepository.GetProviderGeoLocations();
			this.context = context;
			this.layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			this.providerGeoLocations = SolnozaRepository.GetProviderGeoLocations();
		}

		/// <summary>
		/// Returns the constant 1 whatever the positions are; child rows read their data from the
		/// group's provider instead.
		/// </summary>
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
			try
			{
				// Captured before inflating, so the click handlers are attached only once per
				// view; on reuse, a row keeps its existing handlers.
				bool isNewView = convertView == null;
				if (convertView == null)
				{
					convertView = ((LayoutInflater)context.
						GetSystemService(Context.LayoutInflaterService)).
						Inflate(Resource.Layout.ProviderSearchAdapterChild, null);
				}
				var providerItem = providerGeoLocations[groupPosition];
				var contactTelephoneButton = convertView.FindViewById<Button>(Resource.Id.buttonTelephone);
				var cellPhoneButton = convertView.FindViewById<Button>(Resource.Id.buttonCellPhone);
				var emailButton = convertView.FindViewById<Button>(Resource.Id.buttonEmail);
				var addressButton = convertView.FindViewById<Button>(Resource.Id.buttonAddress);

				// Each field follows the same rule: non-empty shows the button with the text,
				// while null or "" sets Gone so the button takes no space. Visible is set
				// explicitly because a reused view may still carry Gone from the previous
				// provider.
				if (providerItem.ContactTelephone != null && providerItem.ContactTelephone.Length > 0)
				{
					contactTelephoneButton.Visibility = ViewStates.Visible;
					contactTelephoneButton.Text = providerItem.ContactTelephone;
				}
				else
				{
					contactTelephoneButton.Visibility = ViewStates.Gone;
				}
				if (providerItem.CellPhone != null && providerItem.CellPhone.Length > 0)
				{
					cellPhoneButton.Visibility = ViewStates.Visible;
					cellPhoneButton.Text = providerItem.CellPhone;
				}
				else
				{
					cellPhoneButton.Visibility = ViewStates.Gone;
				}
				if (providerItem.Email != null && providerItem.Email.Length > 0)
				{
					emailButton.Visibility = ViewStates.Visible;
					emailButton.Text = providerItem.Email;
				}
				else
				{
					emailButton.Visibility = ViewStates.Gone;
				}
				if (providerItem.PhysicalAddress != null && providerItem.PhysicalAddress.Length > 0)
				{
					addressButton.Visibility = ViewStates.Visible;
					addressButton.Text = providerItem.PhysicalAddress;
				}
				else
				{
					addressButton.Visibility = ViewStates.Gone;
				}

				// The handlers read the button's Text at click time, so a reused row acts on the
				// value it currently shows, not on the one it showed when the handler was
				// attached.
				if (isNewView)
				{
					contactTelephoneButton.Click += (sender, e) => {
						AppUtilities.OpenTelephoneApp(context, contactTelephoneButton.Text);

					};
					cellPhoneButton.Click += (sender, e) => {
						AppUtilities.OpenTelephoneApp(context, cellPhoneButton.Text);
					};
					emailButton.Click += (sender, e) => {
						AppUtilities.OpenEmailApp(context, emailButton.Text, "");
					};
					addressButton.Click += (sender, e) => {
						AppUtilities.OpenAddressApp(context, addressButton.Text);
					};
				}

				return convertView;
			}
			catch (Exception ex)
			{
				Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorProviderSearchAdapter, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorProviderSearchAdapter, "");
				}
				context.Finish();
				return convertView;
			}
		}

		/// <summary>
		/// One child per group, which matches GetChildView reading only groupPosition.
		/// </summary>
		public override int GetChildrenCount(int groupPosition)
		{
			return 1;
		}

		public override Java.Lang.Object GetGroup(int groupPosition)
		{
			// The group object is the provider number, not the provider itself.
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

		public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
		{
			if (convertView == null)
			{
				convertView = layoutInflater.Inflate(Resource.Layout.ProviderListHeader, null);
			}

			var providerItem = providerGeoLocations[groupPosition];
			var alertFrom = convertView.FindViewById<TextView>(Resource.Id.providerName);
			var dateOfAlert = convertView.FindViewById<TextView>(Resource.Id.physicalAddress);
			var distance = convertView.FindViewById<TextView>(Resource.Id.distance);

			alertFrom.Text = providerItem.Name;
			dateOfAlert.Text = providerItem.PhysicalAddress;
			// A distance starting with '.' gets a leading zero, so ".8" shows as "0.8KM" and
			// "12.5" as "12.5KM". When Distance is null or empty, the text is not set.
			if (!String.IsNullOrEmpty(providerItem.Distance))
			{
				if (providerItem.Distance[0] == '.')
				{
					distance.Text = "0" + providerItem.Distance + "KM";
                }
				else
				{
					distance.Text = providerItem.Distance + "KM";
                }
				
			}
			// Rows alternate by position: even positions (0, 2, …) use the first colour and odd
			// positions use the second.
			if (groupPosition % 2 == 0)
			{
				convertView.SetBackgroundColor(Color.ParseColor("#FFC3D5DD"));
			}
			else
			{
				convertView.SetBackgroundColor(Color.ParseColor("#FFE2EEF3"));
			}
			return convertView;
		}

		public override bool IsChildSelectable(int groupPosition, int childPosition)
		{
			return true;
		}

		public override bool HasStableIds
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Reloads the list from the repository and notifies the view so that it rebuilds its rows
		/// from the new data.
		/// </summary>
		public void RefreshData()
		{
			this.providerGeoLocations = SolnozaRepository.GetProviderGeoLocations();
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Assumes at least one provider; with an empty list the index is -1.
		/// </summary>
		public ProviderGeoLocation lastProvider()
		{
			return providerGeoLocations[providerGeoLocations.Count - 1];
		}
	}
}
