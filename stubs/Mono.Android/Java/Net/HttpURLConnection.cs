// Stand-in for Java.Net (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Java.Net
{
    public class HttpURLConnection : Java.Lang.Object
    {
    }
}
