// Stand-in for Android.Widget.LinearLayout, RelativeLayout, FrameLayout, ScrollView, HorizontalScrollView and Orientation (Mono.Android): view groups.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Always returns true and never scrolls, whereas Android's fullScroll moves to the top or
        /// bottom and returns whether it handled the request.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction)
        {
            return true;
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The attribute set is ignored here, unlike Android, which applies the attributes from the
        /// layout to the new view.
        /// </summary>
        public HorizontalScrollView(Context context, Android.Util.IAttributeSet attrs) : base(context)
        {
        }
    }
}
