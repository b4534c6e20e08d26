// Stand-in for Android.Widget.Spinner (Mono.Android): keeps its adapter and selection; raises ItemSelected when the selection changes, after layout as a phone does.
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class Spinner : AdapterView
    {
        ISpinnerAdapter adapter;
        int selected = -1;
        int notified = -1;
        bool checkPending;

        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter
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
                notified = -1;
                selected = adapter != null && adapter.Count > 0 ? 0 : -1;
                RequestSelectionCheck();
            }
        }

        internal override IAdapter RawAdapter { get { return adapter; } }

        public override int SelectedItemPosition { get { return selected; } }

        public void SetSelection(int position)
        {
            selected = position;
            RequestSelectionCheck();
        }

        // Choosing item N from the drop-down (the device's `item ID N`).
        public override bool PerformItemClick(int position)
        {
            selected = position;
            CheckSelection();
            return true;
        }

        void DataChanged()
        {
            if (selected < 0 && adapter.Count > 0)
            {
                selected = 0;
            }
            else if (selected >= adapter.Count)
            {
                selected = adapter.Count - 1;
            }
            RequestSelectionCheck();
        }

        void RequestSelectionCheck()
        {
            if (checkPending)
            {
                return;
            }
            checkPending = true;
            Android.StandIn.Phone.Post(() =>
            {
                checkPending = false;
                CheckSelection();
            }, 0);
        }

        void CheckSelection()
        {
            // Nothing is raised when there is no valid selection, whereas Android's AdapterView
            // calls the nothing-selected listener when the selection changes to none.
            if (selected == notified || adapter == null || selected < 0 || selected >= adapter.Count)
            {
                return;
            }
            notified = selected;
            RaiseItemSelected(selected);
        }

        // The selected item's text, and the choices.
        public override string DescribeText
        {
            get
            {
                if (adapter == null || selected < 0 || selected >= adapter.Count)
                {
                    return "";
                }
                int position = selected;
                return ItemLine(() => adapter.GetView(position, null, this));
            }
        }

        // A spinner shows only its selected item; its choices open on a tap.
        internal override IEnumerable<ItemRow> MakeRows()
        {
            yield break;
        }

        public override void Describe(StringBuilder sb, int indent)
        {
            base.Describe(sb, indent);
            if (Visibility != ViewStates.Visible || adapter == null || adapter.Count == 0)
            {
                return;
            }
            var choices = new List<string>();
            for (int i = 0; i < adapter.Count; i++)
            {
                int position = i;
                choices.Add(i + ":" + ItemLine(() => adapter.GetView(position, null, this)));
            }
            sb.Append(' ', (indent + 1) * 2).Append("choices ").AppendLine(string.Join(" ; ", choices));
        }
    }
}
