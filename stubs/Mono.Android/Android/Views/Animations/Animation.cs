// Stand-in for Android.Views.Animations.Animation and AnimationUtils (Mono.Android): animations are not played.
namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Android.Content.Context context, int id)
        {
            return new Animation();
        }
    }
}
