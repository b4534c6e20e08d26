// Stand-in for Android.Widget.IAdapter, IListAdapter, ISpinnerAdapter, BaseAdapter and BaseAdapter<T> (Mono.Android): adapters hand out item views.
using System;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        // Raised by NotifyDataSetChanged/Invalidated so that the views showing this adapter can follow.
        internal event Action DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            if (DataSetChanged != null)
            {
                DataSetChanged();
            }
        }

        public virtual void NotifyDataSetInvalidated()
        {
            if (DataSetChanged != null)
            {
                DataSetChanged();
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return ItemObject.Wrap(this[position]);
        }
    }

    // Java.Lang.Object for a .NET item (returned as the item's own object when it already is one).
    static class ItemObject
    {
        public static Java.Lang.Object Wrap(object item)
        {
            if (item == null)
            {
                return null;
            }
            if (item is Java.Lang.Object o)
            {
                return o;
            }
            if (item is string s)
            {
                return new Java.Lang.String(s);
            }
            return new Java.Lang.Object(item);
        }
    }
}
