// Stand-in for Android.Widget.AbsListView, ListView and GridView (Mono.Android): keep the adapter (and a list its footer views), raise Scroll when laid out.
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

        /// <summary>
        /// Android takes the last visible row from the children laid out on screen. This stub
        /// counts ScreenRows rows from the first one, capped at the item count; for example, first
        /// 5 with 8 items gives 7.
        /// </summary>
        public int LastVisiblePosition { get { return Math.Min(FirstVisiblePosition + ScreenRows, ItemCount) - 1; } }

        
        public void SetSelection(int position)
        {
            ScrollTo(position);
        }

        // Scrolls so that item N is the first on screen (the device's scroll).
        public void ScrollTo(int firstVisible)
        {
            FirstVisiblePosition = Math.Max(0, Math.Min(firstVisible, Math.Max(0, ItemCount - 1)));
            RaiseScroll();
        }

        // As on a phone, a list reports its scroll state when it is laid out after its data changed.
        internal void RequestLayout()
        {
            UpdateEmptyStatus();
            if (layoutPending)
            {
                return;
            }
            layoutPending = true;
            Android.StandIn.Phone.Post(() =>
            {
                layoutPending = false;
                LayoutItems();
                if (FirstVisiblePosition >= ItemCount)
                {
                    FirstVisiblePosition = Math.Max(0, ItemCount - 1);
                }
                RaiseScroll();
            }, 0);
        }

        void RaiseScroll()
        {
            if (Scroll != null)
            {
                int total = ItemCount;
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

        // Footer views are child views after the items.
        internal override int ItemCount { get { return base.ItemCount + footers.Count; } }

        public void AddFooterView(View v)
        {
            footers.Add(v);
            AddView(v);
        }

        public bool RemoveFooterView(View v)
        {
            if (!footers.Remove(v))
            {
                return false;
            }
            RemoveView(v);
            return true;
        }

        /// <summary>
        /// The flag is ignored here. Android uses it to decide whether dividers are drawn before
        /// the footer views.
        /// </summary>
        public void SetFooterDividersEnabled(bool footerDividersEnabled)
        {
        }

        /// <summary>
        /// The y offset is ignored here. Android places the item that many pixels below the list's
        /// top edge.
        /// </summary>
        public void SetSelectionFromTop(int position, int y)
        {
            SetSelection(position);
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }
    }
}
