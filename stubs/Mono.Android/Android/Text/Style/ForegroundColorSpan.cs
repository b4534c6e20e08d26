// Stand-in for Android.Text.Style (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
    }
}
