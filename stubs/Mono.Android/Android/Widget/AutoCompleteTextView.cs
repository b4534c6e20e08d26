// Stand-in for Android.Widget.AutoCompleteTextView (Mono.Android): typed text runs the adapter's filter; the results show as a drop-down whose items can be picked.
using System;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class AutoCompleteTextView : EditText
    {
        IListAdapter adapter;
        bool blockCompletion;
        bool dropDownShowing;

        public AutoCompleteTextView(Context context) : base(context)
        {
        }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public int Threshold { get; set; } = 2;

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter is BaseAdapter old)
                {
                    old.DataSetChanged -= DataChanged;
                }
                adapter = value;
                if (adapter is BaseAdapter now)
                {
                    now.DataSetChanged += DataChanged;
                }
            }
        }

        Filter CurrentFilter
        {
            get { return adapter is IFilterable filterable ? filterable.Filter : null; }
        }

        protected override void OnTextChanged(string before)
        {
            base.OnTextChanged(before);
            if (blockCompletion)
            {
                return;
            }
            Filter filter = CurrentFilter;
            if (Text.Length >= Threshold)
            {
                if (filter != null)
                {
                    filter.InvokeFilter(Text);
                }
            }
            else
            {
                dropDownShowing = false;
                if (filter != null)
                {
                    filter.InvokeFilter((Java.Lang.ICharSequence)null);
                }
            }
        }

        void DataChanged()
        {
            dropDownShowing = Enabled && Text.Length >= Threshold;
        }

        // Picking item N of the drop-down (the device's `item ID N`): the item's text replaces the typed text, then ItemClick.
        public bool PerformItemClick(int position)
        {
            View view = adapter.GetView(position, null, null);
            Java.Lang.Object item = adapter.GetItem(position);
            blockCompletion = true;
            try
            {
                Text = item == null ? "" : item.ToString();
            }
            finally
            {
                blockCompletion = false;
            }
            dropDownShowing = false;
            if (ItemClick != null)
            {
                // The parent passed is null here. Android passes the drop-down's list view as the
                // parent.
                ItemClick(this, new AdapterView.ItemClickEventArgs(null, view, position, adapter.GetItemId(position)));
            }
            return true;
        }

        public override void Describe(StringBuilder sb, int indent)
        {
            base.Describe(sb, indent);
            if (Visibility != ViewStates.Visible || !dropDownShowing || adapter == null)
            {
                return;
            }
            int count;
            try
            {
                count = adapter.Count;
            }
            catch (Exception)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                int position = i;
                sb.Append(' ', (indent + 1) * 2).Append('[').Append(i).Append("] ").AppendLine(AdapterView.ItemLine(() => adapter.GetView(position, null, null)));
            }
        }
    }
}
