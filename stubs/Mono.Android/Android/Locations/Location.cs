// Stand-in for Android.Locations.Location, ILocationListener, Criteria, Accuracy and Availability (Mono.Android): a position fix and who waits for one.
namespace Android.Locations
{
    /// <summary>
    /// Location here keeps only provider, latitude and longitude, without Android's time, accuracy
    /// or altitude.
    /// </summary>
    public enum Accuracy
    {
        Fine = 1,
        Coarse = 2
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }
}
