// Stand-in for Android.Gms.Common.GoogleApiAvailability and ConnectionResult (Mono.Android): Google Play services are available on the phone.
namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        static readonly GoogleApiAvailability instance = new GoogleApiAvailability();

        GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance
        {
            get { return instance; }
        }

        public int IsGooglePlayServicesAvailable(Android.Content.Context context)
        {
            return ConnectionResult.Success;
        }

        public bool IsUserResolvableError(int errorCode)
        {
            // Always false here, whereas Android's returns true for errors the user can fix, such
            // as outdated Play services.
            return false;
        }

        public string GetErrorString(int errorCode)
        {
            return errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE";
        }
    }
}
