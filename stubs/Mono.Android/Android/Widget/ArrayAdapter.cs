// Stand-in for Android.Widget.ArrayAdapter and ArrayAdapter<T> (Mono.Android): keeps its items and shows each as text in the given item layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        internal readonly List<object> items = new List<object>();
        readonly Context context;
        readonly int resource;
        int dropDownResource;

        public ArrayAdapter(Context context, int textViewResourceId)
        {
            this.context = context;
            resource = textViewResourceId;
            dropDownResource = textViewResourceId;
        }

        public Context Context { get { return context; } }

        public static ArrayAdapter<Java.Lang.ICharSequence> CreateFromResource(Context context, int textArrayResId, int textViewResId)
        {
            var adapter = new ArrayAdapter<Java.Lang.ICharSequence>(context, textViewResId);
            foreach (string text in ReadArray(textArrayResId))
            {
                adapter.items.Add(new Java.Lang.String(text));
            }
            return adapter;
        }

        // values/arrays.xml: <string-array name="NAME"><item>text</item>...</string-array>
        static IEnumerable<string> ReadArray(int id)
        {
            string name = Android.StandIn.Phone.ResourceName(id);
            name = name.Substring(name.IndexOf('/') + 1);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "values");
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                XElement array = XDocument.Load(file).Root.Elements()
                    .FirstOrDefault(e => e.Name.LocalName.EndsWith("array", StringComparison.Ordinal) && (string)e.Attribute("name") == name);
                if (array != null)
                {
                    return array.Elements("item").Select(i => LayoutInflater.ResolveString(i.Value)).ToList();
                }
            }
            throw new InflateException("Array resource not found: " + name);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return ItemObject.Wrap(items[position]);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// This is always null in this stub. Android returns a filter that keeps the items whose
        /// text, or a word in it, starts with the typed prefix.
        /// </summary>
        public virtual Filter Filter
        {
            get { return null; }
        }

        /// <summary>
        /// The layout is stored but never used to make views in this stub. Android inflates its
        /// drop-down rows from this layout.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
            dropDownResource = resource;
        }

        public void Clear()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView view = convertView as TextView;
            if (view == null)
            {
                view = CreateItemView(parent);
            }
            Java.Lang.Object item = GetItem(position);
            view.Text = item == null ? "" : item.ToString();
            return view;
        }

        // The item layout is a framework one (a single TextView) or an app layout whose root is a TextView.
        TextView CreateItemView(ViewGroup parent)
        {
            // Android inflates framework layouts as well. Here any framework layout becomes a bare
            // TextView.
            if ((resource >> 24) == 0x01)
            {
                return new TextView(context);
            }
            View view = LayoutInflater.From(context).Inflate(resource, parent, false);
            if (view is TextView text)
            {
                return text;
            }
            throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId)
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId)
        {
            foreach (T item in objects)
            {
                items.Add(item);
            }
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public new T GetItem(int position)
        {
            return (T)items[position];
        }

        public void Add(T item)
        {
            items.Add(item);
            NotifyDataSetChanged();
        }

        public int GetPosition(T item)
        {
            return items.IndexOf(item);
        }
    }

    // Overloads that take a .NET string where the items are char sequences.
    public static class ArrayAdapterCharSequenceExtensions
    {
        public static void Add(this ArrayAdapter<Java.Lang.ICharSequence> adapter, string item)
        {
            adapter.Add(new Java.Lang.String(item));
        }

        public static int GetPosition(this ArrayAdapter<Java.Lang.ICharSequence> adapter, string item)
        {
            return adapter.items.FindIndex(i => i != null && i.ToString() == item);
        }
    }
}
