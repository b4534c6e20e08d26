// Stand-in for Android.Widget.ProgressBar (Mono.Android): keeps progress and max.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }
}
