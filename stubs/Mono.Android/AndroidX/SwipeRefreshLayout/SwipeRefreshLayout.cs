// Stand-in for AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout (Mono.Android): a container with a pull-to-refresh spinner; raises Refresh.
using System;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : Android.Views.ViewGroup
    {
        public SwipeRefreshLayout(Android.Content.Context context) : base(context)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        public void SetColorScheme(params int[] colorResIds)
        {
        }

        // What a person's pull-down does.
        public void PullToRefresh()
        {
            Refreshing = true;
            if (Refresh != null)
            {
                Refresh(this, EventArgs.Empty);
            }
        }
    }
}
