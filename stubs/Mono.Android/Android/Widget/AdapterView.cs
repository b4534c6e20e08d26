// Stand-in for Android.Widget.AdapterView (Mono.Android): a view showing an adapter's items, raising ItemClick and ItemSelected.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        protected AdapterView(Context context) : base(context)
        {
        }

        View emptyView;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        // The adapter whatever its kind.
        internal abstract IAdapter RawAdapter { get; }

        public virtual int SelectedItemPosition { get { return -1; } }

        // Items (with a list's footers) the view holds.
        public int Count { get { return ItemCount; } }

        internal virtual int ItemCount { get { return RawAdapter == null ? 0 : RawAdapter.Count; } }

        internal virtual bool AdapterEmpty { get { return RawAdapter == null || RawAdapter.Count == 0; } }

        // Shown in place of the list while its adapter is empty.
        public View EmptyView
        {
            get { return emptyView; }
            set
            {
                emptyView = value;
                UpdateEmptyStatus();
            }
        }

        internal void UpdateEmptyStatus()
        {
            if (emptyView == null)
            {
                return;
            }
            bool empty = AdapterEmpty;
            emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
            Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        }

        public Java.Lang.Object SelectedItem
        {
            get
            {
                int position = SelectedItemPosition;
                IAdapter adapter = RawAdapter;
                return adapter == null || position < 0 || position >= adapter.Count ? null : adapter.GetItem(position);
            }
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        // What a tap on item N does (the device's `item ID N`).
        public virtual bool PerformItemClick(int position)
        {
            IAdapter adapter = RawAdapter;
            View view = adapter.GetView(position, null, this);
            return PerformItemClick(view, position, adapter.GetItemId(position));
        }

        protected void RaiseItemSelected(int position)
        {
            if (ItemSelected == null)
            {
                return;
            }
            IAdapter adapter = RawAdapter;
            View view = adapter.GetView(position, null, this);
            ItemSelected(this, new ItemSelectedEventArgs(this, view, position, adapter.GetItemId(position)));
        }

        // The texts of an item view, on one line.
        internal static string ItemLine(Func<View> makeView)
        {
            try
            {
                View view = makeView();
                var texts = new List<string>();
                if (view != null)
                {
                    view.CollectTexts(texts);
                }
                return string.Join(" | ", texts);
            }
            catch (Exception e)
            {
                return "(item view failed: " + e.Message + ")";
            }
        }

        public override void Describe(StringBuilder sb, int indent)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            DescribeSelf(sb, indent);
            DescribeItems(sb, indent + 1);
            for (int i = 0; i < ChildCount; i++)
            {
                GetChildAt(i).Describe(sb, indent + 1);
            }
        }

        protected virtual void DescribeItems(StringBuilder sb, int indent)
        {
            IAdapter adapter = RawAdapter;
            if (adapter == null)
            {
                return;
            }
            int count = adapter.Count;
            for (int i = 0; i < count; i++)
            {
                int position = i;
                sb.Append(' ', indent * 2).Append('[').Append(i).Append("] ").AppendLine(ItemLine(() => adapter.GetView(position, null, this)));
            }
        }
    }
}
