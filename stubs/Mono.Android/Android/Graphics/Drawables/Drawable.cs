// Stand-in for Android.Graphics.Drawables.Drawable and BitmapDrawable (Mono.Android): a picture a view shows.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, string filepath)
        {
            Bitmap = BitmapFactory.DecodeFile(filepath, null);
        }

        public Bitmap Bitmap { get; }
    }
}
