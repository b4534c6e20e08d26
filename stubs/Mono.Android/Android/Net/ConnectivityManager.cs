// Stand-in for Android.Net.ConnectivityManager, NetworkInfo and ConnectivityType (Mono.Android): the phone is on Wi-Fi, without mobile data.
namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool connected)
        {
            IsConnected = connected;
        }

        public bool IsConnected { get; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
        {
            return new NetworkInfo(networkType == ConnectivityType.Wifi);
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return new NetworkInfo(true); }
        }
    }
}
