// Stand-in for Android.Views.GestureDetector (Mono.Android): turns down/up touches into OnDown, OnSingleTapUp or OnFling.
namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        const float TouchSlop = 8;

        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = e;
                    return listener.OnDown(e);
                case MotionEventActions.Up:
                    if (down == null)
                    {
                        return false;
                    }
                    MotionEvent start = down;
                    down = null;
                    float dx = e.GetX() - start.GetX();
                    float dy = e.GetY() - start.GetY();
                    if (dx * dx + dy * dy <= TouchSlop * TouchSlop)
                    {
                        return listener.OnSingleTapUp(e);
                    }
                    // Android also reports scrolls, long presses and show presses and passes
                    // pixels per second; here any move past 8 px is a fling, given pixel
                    // distances.
                    return listener.OnFling(start, e, dx, dy);
            }
            return false;
        }
    }
}
