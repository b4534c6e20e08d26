// Stand-in for Org.Json (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
    }
}
