// Stand-in for Android.Widget.AdapterView (Mono.Android): shows an adapter's items as child views (made again at each layout), raises ItemClick and ItemSelected.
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

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        // An item view on screen and how the screen names it ("3", or "1.2" for a child of an expandable list).
        internal sealed class ItemRow
        {
            public View View;
            public string Label;
            public int Depth;
        }

        readonly List<ItemRow> rows = new List<ItemRow>();
        View emptyView;

        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        // The adapter whatever its kind.
        internal abstract IAdapter RawAdapter { get; }

        /// <summary>
        /// This is fixed at -1 (no selection) in this stub unless a subclass overrides it. Android
        /// returns the position currently selected on the widget.
        /// </summary>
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

        // The item views, made from the adapter; a list shows them all.
        internal virtual IEnumerable<ItemRow> MakeRows()
        {
            IAdapter adapter = RawAdapter;
            int count = adapter == null ? 0 : adapter.Count;
            for (int i = 0; i < count; i++)
            {
                // convertView is always null here, so adapters build a fresh view for every item.
                // Android passes recycled views back for reuse.
                yield return new ItemRow { View = adapter.GetView(i, null, this), Label = i.ToString() };
            }
        }

        // Makes the item views again, as the children before any footer views.
        internal void LayoutItems()
        {
            foreach (ItemRow row in rows)
            {
                RemoveView(row.View);
            }
            rows.Clear();
            foreach (ItemRow row in MakeRows())
            {
                if (row.View != null)
                {
                    InsertView(row.View, rows.Count);
                    rows.Add(row);
                }
            }
        }

        internal View ItemView(string label)
        {
            ItemRow row = rows.Find(r => r.Label == label);
            return row == null ? null : row.View;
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
            View view = ItemView(position.ToString()) ?? adapter.GetView(position, null, this);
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
        internal static string ItemLine(View view)
        {
            var texts = new List<string>();
            if (view != null)
            {
                view.CollectTexts(texts);
            }
            return string.Join(" | ", texts);
        }

        internal static string ItemLine(Func<View> makeView)
        {
            try
            {
                return ItemLine(makeView());
            }
            catch (Exception e)
            {
                return "(item view failed: " + e.Message + ")";
            }
        }

        // The view's line, a line per item with its texts, then the footer views.
        public override void Describe(StringBuilder sb, int indent)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            DescribeSelf(sb, indent);
            try
            {
                LayoutItems();
            }
            catch (Exception e)
            {
                sb.Append(' ', (indent + 1) * 2).AppendLine("(item views failed: " + e.Message + ")");
            }
            foreach (ItemRow row in rows)
            {
                if (row.View.Visibility == ViewStates.Visible)
                {
                    sb.Append(' ', (indent + 1 + row.Depth) * 2).Append('[').Append(row.Label).Append("] ").AppendLine(ItemLine(row.View));
                }
            }
            for (int i = rows.Count; i < ChildCount; i++)
            {
                GetChildAt(i).Describe(sb, indent + 1);
            }
        }
    }
}
