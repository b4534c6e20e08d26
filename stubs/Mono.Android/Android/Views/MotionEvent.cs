// Stand-in for Android.Views.MotionEvent (Mono.Android): an action at a point.
namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x;
        readonly float y;

        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // Only the action and the point are kept; the times and meta state passed in are
            // dropped.
            return new MotionEvent(action, x, y);
        }

        public MotionEventActions Action { get; }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }
}
