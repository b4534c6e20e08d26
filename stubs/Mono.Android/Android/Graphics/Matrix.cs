// Stand-in for Android.Graphics.Matrix (Mono.Android): keeps the rotation it is given.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal float Degrees;

        public bool PostRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }
    }
}
