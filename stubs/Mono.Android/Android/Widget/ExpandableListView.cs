// Stand-in for Android.Widget.ExpandableListView, IExpandableListAdapter and BaseExpandableListAdapter (Mono.Android): groups that expand to show their children.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        int GetChildrenCount(int groupPosition);
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        bool HasStableIds { get; }
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
        void OnGroupExpanded(int groupPosition);
        void OnGroupCollapsed(int groupPosition);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract int GroupCount { get; }
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract bool HasStableIds { get; }
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        // Raised by NotifyDataSetChanged so that the view showing this adapter can follow.
        internal event System.Action DataSetChanged;

        public virtual void NotifyDataSetChanged()
        {
            if (DataSetChanged != null)
            {
                DataSetChanged();
            }
        }
    }

    public class ExpandableListView : ListView
    {
        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                Id = id;
            }

            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            public int GroupPosition { get; }
        }

        IExpandableListAdapter expandableAdapter;
        readonly HashSet<int> expanded = new HashSet<int>();

        public ExpandableListView(Context context) : base(context)
        {
        }

        public event EventHandler<GroupClickEventArgs> GroupClick;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public IExpandableListAdapter ExpandableListAdapter { get { return expandableAdapter; } }

        /// <summary>
        /// The inherited Adapter setter still accepts a plain list adapter in this stub. Android
        /// throws when an ExpandableListView is given one and requires this method instead.
        /// </summary>
        public void SetAdapter(IExpandableListAdapter adapter)
        {
            if (expandableAdapter is BaseExpandableListAdapter old)
            {
                old.DataSetChanged -= RequestLayout;
            }
            expandableAdapter = adapter;
            if (adapter is BaseExpandableListAdapter now)
            {
                now.DataSetChanged += RequestLayout;
            }
            expanded.Clear();
            RequestLayout();
        }

        // Group and expanded child rows, with the footers.
        internal override int ItemCount
        {
            get
            {
                if (expandableAdapter == null)
                {
                    return base.ItemCount;
                }
                int rows = base.ItemCount;
                for (int g = 0; g < expandableAdapter.GroupCount; g++)
                {
                    rows += 1 + (IsGroupExpanded(g) ? expandableAdapter.GetChildrenCount(g) : 0);
                }
                return rows;
            }
        }

        internal override bool AdapterEmpty
        {
            get { return expandableAdapter == null ? base.AdapterEmpty : expandableAdapter.GroupCount == 0; }
        }

        /// <summary>
        /// The drawable is ignored here. Android draws it beside each group to show whether the
        /// group is expanded.
        /// </summary>
        public void SetGroupIndicator(Android.Graphics.Drawables.Drawable groupIndicator)
        {
        }

        public bool ExpandGroup(int groupPosition)
        {
            if (!expanded.Add(groupPosition))
            {
                return false;
            }
            expandableAdapter.OnGroupExpanded(groupPosition);
            RequestLayout();
            if (GroupExpand != null)
            {
                GroupExpand(this, new GroupExpandEventArgs(groupPosition));
            }
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition))
            {
                return false;
            }
            expandableAdapter.OnGroupCollapsed(groupPosition);
            RequestLayout();
            if (GroupCollapse != null)
            {
                GroupCollapse(this, new GroupCollapseEventArgs(groupPosition));
            }
            return true;
        }

        public bool IsGroupExpanded(int groupPosition)
        {
            return expanded.Contains(groupPosition);
        }

        // A tap on group N (the device's `item ID N`): a handler may take it, else the group expands or collapses.
        public override bool PerformItemClick(int groupPosition)
        {
            if (GroupClick != null)
            {
                View view = ItemView(groupPosition.ToString()) ?? expandableAdapter.GetGroupView(groupPosition, IsGroupExpanded(groupPosition), null, this);
                var args = new GroupClickEventArgs(true, this, view, groupPosition, expandableAdapter.GetGroupId(groupPosition));
                GroupClick(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            if (IsGroupExpanded(groupPosition))
            {
                CollapseGroup(groupPosition);
            }
            else
            {
                ExpandGroup(groupPosition);
            }
            return true;
        }

        // A tap on child C of group G (the device's `child ID G C`).
        public bool PerformChildClick(int groupPosition, int childPosition)
        {
            if (ChildClick == null)
            {
                return false;
            }
            bool isLast = childPosition == expandableAdapter.GetChildrenCount(groupPosition) - 1;
            View view = ItemView(groupPosition + "." + childPosition) ?? expandableAdapter.GetChildView(groupPosition, childPosition, isLast, null, this);
            var args = new ChildClickEventArgs(true, this, view, groupPosition, childPosition, expandableAdapter.GetChildId(groupPosition, childPosition));
            ChildClick(this, args);
            return args.Handled;
        }

        // Group views, each expanded group followed by its child views.
        internal override IEnumerable<ItemRow> MakeRows()
        {
            IExpandableListAdapter adapter = expandableAdapter;
            if (adapter == null)
            {
                foreach (ItemRow row in base.MakeRows())
                {
                    yield return row;
                }
                yield break;
            }
            for (int g = 0; g < adapter.GroupCount; g++)
            {
                bool isExpanded = IsGroupExpanded(g);
                yield return new ItemRow { View = adapter.GetGroupView(g, isExpanded, null, this), Label = g.ToString() };
                if (!isExpanded)
                {
                    continue;
                }
                int count = adapter.GetChildrenCount(g);
                for (int c = 0; c < count; c++)
                {
                    yield return new ItemRow { View = adapter.GetChildView(g, c, c == count - 1, null, this), Label = g + "." + c, Depth = 1 };
                }
            }
        }
    }
}
