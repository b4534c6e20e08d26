// Stand-in for Com.Google.Android.Gms.Maps.Model (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Com.Google.Android.Gms.Maps.Model
{
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
    }
}
