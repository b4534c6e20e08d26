/*
 * Shows provider locations as markers on a Google map with a custom info window, and supplies an
 * autocomplete adapter that fetches suburb names from a web lookup. On create, the activity reads
 * the discipline description from the intent, inflates the map layout and requests the map
 * asynchronously. OnMapReady then reads provider geolocations from SolnozaRepository, centres the
 * camera on the first one and adds one marker per provider. Each marker title packs name, address
 * and telephone joined by '#', and GetInfoWindow splits them apart again when a marker's window is
 * shown. The suburb adapter delegates to a nested filter that queries SyncLookup with the
 * adapter's AreaName and the typed text, then hands the strings back to the adapter for display.
 */
using System;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms;
using Android.Util;
using Android.Content;
using Android.Widget;
using Android.App;
using System.Collections.Generic;
using System.Globalization;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Android.Views;
using Android.Runtime;

namespace BelvoTec
{
	// Google Maps
	// https://developer.android.com/training/location/display-address.html
	// https://developer.xamarin.com/api/type/Android.Gms.Maps.GoogleMap/
	//
	// Mono.Android documentation
	//
	// Mono.Android - Android.Gms.Maps.GoogleMap.IInfoWindowAdapter.GetInfoContents (Android.Gms.Maps.Model.Marker marker)
	// https://developer.xamarin.com/api/member/Android.Gms.Maps.GoogleMap.IInfoWindowAdapter.GetInfoContents(Android.Gms.Maps.Model.Marker)/p:Android.Gms.Maps.Model.Marker/
	//
	// Mono.Android - Android.Gms.Maps.GoogleMap.IInfoWindowAdapter.GetInfoWindow (Android.Gms.Maps.Model.Marker marker)
	// https://developer.xamarin.com/api/member/Android.Gms.Maps.GoogleMap.IInfoWindowAdapter.GetInfoWindow(Android.Gms.Maps.Model.Marker)/p:Android.Gms.Maps.Model.Marker/

	[Activity(Label = "PROVIDER SEARCH MAP RESULTS", Icon = "@drawable/action_bar_logo")]
	public class ProviderSearchMapActivity : Activity, IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter
	{
		GoogleMap GMap;
		ProgressDialog progressDialog;
		string disciplineDescription;
		/// <summary>
		/// Counts the locations processed so far. It is zero only while the first location is
		/// handled, and that location sets the initial camera position.
		/// </summary>
		int count = 0;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			try {
				base.OnCreate(savedInstanceState);

				// Create your application here
				disciplineDescription = Intent.GetStringExtra ("DisciplineDescription");
				SetContentView (Resource.Layout.ProviderSearchMapLayout);
				SetUpMap();
			} catch (Exception ex) {
				Toast.MakeText (this, "Error - Loading Data " + Errors.ErrorProviderSearchMapActivityLoadView, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking) {
					AppCenterManager.TrackError(ex, Errors.ErrorProviderSearchMapActivityLoadView, "");
				}
				Finish ();
			}
		}

		/// <summary>
		/// Requests the map only when none is held yet; the map arrives later through the
		/// OnMapReady callback on this activity.
		/// </summary>
		void SetUpMap()
		{
			if (GMap == null) {
				var mapFrag = FragmentManager 
					.FindFragmentById<MapFragment> (Resource.Id.mapSearchResult);
				mapFrag.GetMapAsync (this);
			}
		}

		public void OnMapReady (GoogleMap googleMap)
		{
			try {
				GMap = googleMap;
				GMap.UiSettings.ZoomControlsEnabled = true;

				foreach (ProviderGeoLocation providerGeoLocation in SolnozaRepository.GetMapProviderGeoLocations ()) {
					string geoLatitude = providerGeoLocation.Latitude;
					string geoLongitude = providerGeoLocation.Longitude;

					// Coordinates are stored as text and parsed with the invariant culture, so a
					// '.' decimal separator is read correctly whatever the device locale. For
					// example, "12.5" parses to 12.5. A malformed value throws, falls into the
					// catch and closes the activity.
					double latitude = double.Parse (geoLatitude, CultureInfo.InvariantCulture);
					double longitude = double.Parse (geoLongitude, CultureInfo.InvariantCulture);
							  
					LatLng latLng = new LatLng (latitude, longitude);

					// The camera zooms to level 15 around the first location only; later locations
					// add markers without moving the camera.
					if (count == 0) {
						CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom (latLng, 15);

						// Moves the camera to the first provider location
						GMap.MoveCamera(cameraUpdate);

					}

					MarkerOptions markerOptions = new MarkerOptions ();
					markerOptions.SetPosition (latLng);
					// The order is fixed because GetInfoWindow reads these fields back by position
					// 0, 1 and 2 after splitting on '#'.
					string title = providerGeoLocation.Name + "#" + providerGeoLocation.PhysicalAddress + "#" + providerGeoLocation.ContactTelephone;
					markerOptions.SetTitle (title);

					if (GMap != null) {
						GMap.AddMarker (markerOptions);
						GMap.SetInfoWindowAdapter (this);
					}

					count = count + 1;
				}

			} catch (Exception ex) {
				Toast.MakeText (this, "Error - Loading Data " + Errors.ErrorProviderSearchMapActivityOnMapReady, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking) {
					AppCenterManager.TrackError(ex, Errors.ErrorProviderSearchMapActivityOnMapReady, "");
				}
				Finish ();
			}
		}

		// Create the info contents window
		Android.Views.View GoogleMap.IInfoWindowAdapter.GetInfoContents (Marker marker)
		{
			// Google Maps consults this only when GetInfoWindow returns null. GetInfoWindow below
			// builds a full window view, so this content-only variant returns nothing.
			return null;
		}

		// Create the full custom info window
		Android.Views.View GoogleMap.IInfoWindowAdapter.GetInfoWindow (Marker marker)
		{
			// Getting view from the layout file custom_info_window

			Android.Views.View customInfoWindow = LayoutInflater.Inflate (Resource.Layout.custom_info_window, null);

			// Getting references to the provider detail TextViews
			TextView providerTitle = customInfoWindow.FindViewById<TextView>(Resource.Id.providerTitle);
			TextView providerDiscipline = customInfoWindow.FindViewById<TextView>(Resource.Id.providerDiscipline);
			TextView providerAddress = customInfoWindow.FindViewById<TextView>(Resource.Id.providerAddress);
			TextView providerTelephone = customInfoWindow.FindViewById<TextView>(Resource.Id.providerTelephone);

			// Getting the provider details from the marker title
			string[] providerDetails = marker.Title.Split ('#');

			// Setting the provider details
			providerTitle.Text = providerDetails [0];
			// The discipline is not carried in the marker title, so every marker shows the single
			// description passed to this activity.
			providerDiscipline.Text = disciplineDescription;
			providerAddress.Text = providerDetails [1];
			providerTelephone.Text = providerDetails [2];

			// Returning the view containing InfoWindow contents
			return customInfoWindow;
		}
	}

	// Address Search and Autocomplete
	// https://developer.xamarin.com/guides/android/platform_features/autocompletion/
	// https://github.com/xamarin/monodroid-samples/tree/master/Security/SearchWidget

	public class SuburbNamesAutoCompleteAdapter : ArrayAdapter, IFilterable
	{
		/// <summary>
		/// Holds the latest suggestions published by the filter. It stays null until a result with
		/// values is first published, and each later one replaces the whole list.
		/// </summary>
		IList<string> resultItems;
		Filter filter;

		public SuburbNamesAutoCompleteAdapter (Context context, int textViewResourceId)
			: base (context, textViewResourceId)
		{
			// The filter is built with the user name and password held on the application object,
			// and it forwards them with every suburb lookup.
			var app = (HipApplication)context.ApplicationContext;
			filter = new SuburbNamesFilter (app.UserName, app.Password, this);
		}

		/// <summary>
		/// Narrows the suburb lookup. The filter reads it at the time of each query, so a change
		/// affects the next filtering pass.
		/// </summary>
		public string AreaName { get; set; }
		public override int Count
		{
			get
			{
				return resultItems.Count;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return resultItems [position];
		}

		public override Filter Filter
		{
			get { return filter; }
		}

		public class SuburbNamesFilter : Android.Widget.Filter
		{
			readonly string username;
			readonly string password;
			SuburbNamesAutoCompleteAdapter suburbNamesAutoCompleteAdapter;

			public SuburbNamesFilter (string username, string password, SuburbNamesAutoCompleteAdapter suburbNamesAutoCompleteAdapter)
			{
				this.username = username;
				this.password = password;
				this.suburbNamesAutoCompleteAdapter = suburbNamesAutoCompleteAdapter;
			}

			/// <summary>
			/// Android runs this on a background worker thread, so the blocking SyncLookup web call
			/// does not stall the UI. Each name is wrapped as a Java string because FilterResults
			/// carries Java objects. A null constraint returns results with no values and a count
			/// of zero.
			/// </summary>
			protected override FilterResults PerformFiltering (Java.Lang.ICharSequence constraint)
			{
				var filterResults = new FilterResults ();

				if (constraint != null) {
					var results =
						SyncLookup.SuburbNames (suburbNamesAutoCompleteAdapter.AreaName, constraint.ToString (), username, password);
					Log.Debug ("SuburbNamesFilter", "result list count" + results.Count);
					for (var i = 0; i < results.Count; i++) {
						Log.Debug ("SuburbNamesFilter", "item:" + i + " " + results [i]);
					}


					var nsObjects = new Java.Lang.Object [results.Count];

					for (var i = 0; i < results.Count; i++) {
						nsObjects [i] = new Java.Lang.String (results [i]);
					}

					filterResults.Values = nsObjects;
					filterResults.Count = results.Count;
				}

				return filterResults;
			}

			/// <summary>
			/// Runs on the UI thread after PerformFiltering. Items are replaced only when values
			/// came back, so a pass with a null constraint keeps the previous list. A positive
			/// count refreshes the drop-down; otherwise the data set is reported as invalidated.
			/// </summary>
			protected override void PublishResults (Java.Lang.ICharSequence constraint, FilterResults results)
			{
				if (results != null && results.Values != null) {
					var items = new List<string> ();
					foreach (var value in results.Values.ToArray<Java.Lang.Object> ()) {
						items.Add (value.ToString ());
					}
					suburbNamesAutoCompleteAdapter.resultItems = items;
				}
				if (results != null && results.Count > 0) {
					suburbNamesAutoCompleteAdapter.NotifyDataSetChanged ();
				} else {
					suburbNamesAutoCompleteAdapter.NotifyDataSetInvalidated ();
				}
			}
		}
	}
}
