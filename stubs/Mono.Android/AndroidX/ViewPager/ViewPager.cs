// Stand-in for AndroidX.ViewPager.Widget.ViewPager and PagerAdapter (Mono.Android): pages from an adapter; the current page and its neighbours are built (offscreen limit 1), only the current page's view is shown.
using System.Collections.Generic;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
        {
            throw new System.NotSupportedException("InstantiateItem");
        }

        /// <summary>
        /// Does nothing when not overridden, whereas Android's default throws
        /// UnsupportedOperationException.
        /// </summary>
        public virtual void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object @object)
        {
        }
    }

    public class ViewPager : Android.Views.ViewGroup
    {
        public class PageSelectedEventArgs : System.EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        PagerAdapter adapter;
        int currentItem;
        readonly SortedDictionary<int, Java.Lang.Object> pages = new SortedDictionary<int, Java.Lang.Object>();

        public ViewPager(Android.Content.Context context) : base(context)
        {
        }

        public event System.EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                foreach (var page in new List<KeyValuePair<int, Java.Lang.Object>>(pages))
                {
                    adapter.DestroyItem(this, page.Key, page.Value);
                }
                pages.Clear();
                adapter = value;
                currentItem = 0;
                Populate();
            }
        }

        // The page shown; setting it swaps the page view and raises PageSelected.
        public int CurrentItem
        {
            get { return currentItem; }
            set
            {
                // Out-of-range values are ignored here, whereas Android's ViewPager clamps them to
                // the first or last page.
                if (value == currentItem || adapter == null || value < 0 || value >= adapter.Count)
                {
                    return;
                }
                currentItem = value;
                Populate();
                if (PageSelected != null)
                {
                    PageSelected(this, new PageSelectedEventArgs(value));
                }
            }
        }

        // Builds the current page and the one on each side, drops the others; hides every page view but the current one.
        void Populate()
        {
            if (adapter == null)
            {
                return;
            }
            foreach (var page in new List<KeyValuePair<int, Java.Lang.Object>>(pages))
            {
                if (page.Key < currentItem - 1 || page.Key > currentItem + 1)
                {
                    adapter.DestroyItem(this, page.Key, page.Value);
                    pages.Remove(page.Key);
                }
            }
            for (int i = System.Math.Max(0, currentItem - 1); i <= currentItem + 1 && i < adapter.Count; i++)
            {
                if (!pages.ContainsKey(i))
                {
                    pages[i] = adapter.InstantiateItem(this, i);
                }
            }
            for (int c = 0; c < ChildCount; c++)
            {
                Android.Views.View child = GetChildAt(c);
                bool current = pages.ContainsKey(currentItem) && adapter.IsViewFromObject(child, pages[currentItem]);
                // The neighbouring pages are made Gone rather than laid out beside the current
                // page as in Android.
                child.Visibility = current ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            }
        }
    }
}
