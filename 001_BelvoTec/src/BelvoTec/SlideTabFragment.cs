using Android.Views;

namespace BelvoTec
{
    // A fragment whose pages are shown by SlidingTabPagerAdapter: it builds page "position" into "container" and returns it.
    public abstract class SlideTabFragment : Android.App.Fragment
    {
        public abstract View LoadPageViewer(ViewGroup container, int position);
    }
}
