// Stand-in for Android.Animation (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Animation
{
    /// <summary>
    /// Empty here, unlike Android's ValueAnimator, which runs animations.
    /// </summary>
    public class ValueAnimator : Java.Lang.Object
    {
    }
}
