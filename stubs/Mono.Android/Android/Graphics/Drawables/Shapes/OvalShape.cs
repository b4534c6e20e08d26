// Stand-in for Android.Graphics.Drawables.Shapes (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Graphics.Drawables.Shapes
{
    public class OvalShape : Java.Lang.Object
    {
    }
}
