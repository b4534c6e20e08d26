// Stand-in for Android.Locations.LocationManager (Mono.Android): one provider, no fix until the phone delivers one (Deliver, from the device's "location LAT LON").
using System.Collections.Generic;

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string NetworkProvider = "network";

        static readonly object gate = new object();
        static readonly List<ILocationListener> listeners = new List<ILocationListener>();

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            return new List<string> { NetworkProvider };
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (gate)
            {
                if (!listeners.Contains(listener))
                {
                    listeners.Add(listener);
                }
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (gate)
            {
                listeners.Remove(listener);
            }
        }

        // The phone's position (last delivered), or null before the first one.
        public static Location Last { get; private set; }

        // Called by the phone (on the UI thread): a new fix goes to every listener that asked for updates.
        public static void Deliver(double lat, double lon)
        {
            var location = new Location(NetworkProvider) { Latitude = lat, Longitude = lon };
            List<ILocationListener> current;
            lock (gate)
            {
                Last = location;
                current = new List<ILocationListener>(listeners);
            }
            foreach (ILocationListener listener in current)
            {
                listener.OnLocationChanged(location);
            }
        }
    }
}
