// Stand-in for Java.Security (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Java.Security
{
    public class KeyStore : Java.Lang.Object
    {
    }
}
