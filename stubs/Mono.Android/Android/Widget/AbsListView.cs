// Stand-in for Android.Widget.AbsListView, ListView and GridView (Mono.Android): keep the adapter and footer views, raise Scroll when laid out.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AbsListView : AdapterView
    {
        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        // Rows a screen shows.
        internal const int ScreenRows = 10;

        IListAdapter adapter;
        bool layoutPending;

        protected AbsListView(Context context) : base(context)
        {
        }

        public event EventHandler<ScrollEventArgs> Scroll;

        public virtual IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter is BaseAdapter old)
                {
                    old.DataSetChanged -= RequestLayout;
                }
                adapter = value;
                if (adapter is BaseAdapter now)
                {
                    now.DataSetChanged += RequestLayout;
                }
                FirstVisiblePosition = 0;
                RequestLayout();
            }
        }

        internal override IAdapter RawAdapter { get { return adapter; } }

        public int FirstVisiblePosition { get; private set; }

        public int LastVisiblePosition { get { return Math.Min(FirstVisiblePosition + ScreenRows, TotalItemCount) - 1; } }

        internal virtual int TotalItemCount { get { return adapter == null ? 0 : adapter.Count; } }

        public void SetSelection(int position)
        {
            ScrollTo(position);
        }

        // Scrolls so that item N is the first on screen (the device's scroll).
        public void ScrollTo(int firstVisible)
        {
            FirstVisiblePosition = Math.Max(0, Math.Min(firstVisible, Math.Max(0, TotalItemCount - 1)));
            RaiseScroll();
        }

        // As on a phone, a list reports its scroll state when it is laid out after its data changed.
        void RequestLayout()
        {
            if (layoutPending)
            {
                return;
            }
            layoutPending = true;
            Android.StandIn.Phone.Post(() =>
            {
                layoutPending = false;
                if (FirstVisiblePosition >= TotalItemCount)
                {
                    FirstVisiblePosition = Math.Max(0, TotalItemCount - 1);
                }
                RaiseScroll();
            }, 0);
        }

        void RaiseScroll()
        {
            if (Scroll != null)
            {
                int total = TotalItemCount;
                Scroll(this, new ScrollEventArgs(this, FirstVisiblePosition, Math.Min(ScreenRows, total - FirstVisiblePosition), total));
            }
        }
    }

    public class ListView : AbsListView
    {
        readonly List<View> footers = new List<View>();

        public ListView(Context context) : base(context)
        {
        }

        internal override IEnumerable<View> Footers { get { return footers; } }

        internal override int TotalItemCount { get { return base.TotalItemCount + footers.Count; } }

        public void AddFooterView(View v)
        {
            footers.Add(v);
            v.Parent = this;
        }

        public bool RemoveFooterView(View v)
        {
            return footers.Remove(v);
        }

        public void SetFooterDividersEnabled(bool footerDividersEnabled)
        {
        }

        public void SetSelectionFromTop(int position, int y)
        {
            SetSelection(position);
        }

        internal override View FindViewTraversal(int id)
        {
            View found = base.FindViewTraversal(id);
            foreach (View footer in footers)
            {
                if (found != null)
                {
                    break;
                }
                found = footer.FindViewTraversal(id);
            }
            return found;
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }
    }
}
