// Stand-in for Android.Widget.ImageView and ImageButton (Mono.Android): keeps the image it is given.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Keeps the last argument as given, whereas Android loads each kind into a drawable.
        /// </summary>
        public object Image { get; private set; }

        public void SetImageResource(int resId)
        {
            Image = resId;
        }

        public void SetImageBitmap(Android.Graphics.Bitmap bm)
        {
            Image = bm;
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            Image = uri;
        }

        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            Image = drawable;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }
}
