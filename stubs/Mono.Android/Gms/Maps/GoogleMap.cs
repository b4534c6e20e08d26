// Stand-in for Android.Gms.Maps (Mono.Android): GoogleMap keeps its markers and camera and opens a tapped marker's info window; MapFragment/MapView hand it to IOnMapReadyCallback and show it on the screen.
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        internal LatLng Target { get; }
        internal float Zoom { get; }
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        CameraUpdateFactory()
        {
        }

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate(latLng, zoom);
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings()
        {
        }

        public bool ZoomControlsEnabled { get; set; }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public interface IInfoWindowAdapter
        {
            Android.Views.View GetInfoContents(Marker marker);

            Android.Views.View GetInfoWindow(Marker marker);
        }

        readonly List<Marker> markers = new List<Marker>();

        internal GoogleMap()
        {
        }

        public UiSettings UiSettings { get; } = new UiSettings();

        public IList<Marker> Markers
        {
            get { return markers; }
        }

        public LatLng CameraTarget { get; private set; }

        public float CameraZoom { get; private set; }

        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public void MoveCamera(CameraUpdate update)
        {
            CameraTarget = update.Target;
            CameraZoom = update.Zoom;
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options);
            markers.Add(marker);
            return marker;
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
            InfoWindowAdapter = adapter;
        }

        // The info window of the tapped marker, from the adapter (its own window, else its contents).
        Android.Views.View infoWindow;

        // A tap on marker N (the device's `item ID N` on a map) opens its info window.
        internal void TapMarker(int index)
        {
            Marker marker = markers[index];
            infoWindow = InfoWindowAdapter == null ? null : InfoWindowAdapter.GetInfoWindow(marker) ?? InfoWindowAdapter.GetInfoContents(marker);
            InfoWindowText = infoWindow == null ? marker.Title : InfoWindowTexts();
        }

        internal string InfoWindowText { get; private set; }

        string InfoWindowTexts()
        {
            var texts = new List<string>();
            infoWindow.CollectTexts(texts);
            return string.Join(" | ", texts);
        }

        internal string Describe()
        {
            string camera = CameraTarget == null ? "no camera" : "camera " + CameraTarget + " zoom " + CameraZoom;
            return "map: " + camera + "; " + markers.Count + " markers" + (markers.Count == 0 ? "" : ": " + string.Join(" | ", markers.Select(m => m.Title)))
                + (InfoWindowText == null ? "" : "; info window: " + InfoWindowText);
        }
    }

    public class MapView : Android.Views.View
    {
        public MapView(Android.Content.Context context) : base(context)
        {
        }

        public GoogleMap Map { get; } = new GoogleMap();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            // Calls the callback at once, before returning, whereas Android's getMapAsync calls it
            // later on the main thread.
            callback.OnMapReady(Map);
        }

        public override string DescribeText
        {
            get { return Map.Describe(); }
        }
    }

    public class MapFragment : Android.App.Fragment
    {
        MapView view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return MapViewOf(Activity);
        }

        MapView MapViewOf(Android.Content.Context context)
        {
            if (view == null)
            {
                view = new MapView(context);
            }
            return view;
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            MapViewOf(Activity).GetMapAsync(callback);
        }
    }
}
