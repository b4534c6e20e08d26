// Stand-in for AndroidX.ViewPager.Widget.ViewPager and PagerAdapter (Mono.Android): pages from an adapter; the current page's view is its child.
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
        Java.Lang.Object currentPage;

        public ViewPager(Android.Content.Context context) : base(context)
        {
        }

        public event System.EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                RemovePage();
                adapter = value;
                currentItem = 0;
                AddPage();
            }
        }

        // The page shown; setting it swaps the page view and raises PageSelected.
        public int CurrentItem
        {
            get { return currentItem; }
            set
            {
                if (value == currentItem || adapter == null || value < 0 || value >= adapter.Count)
                {
                    return;
                }
                RemovePage();
                currentItem = value;
                AddPage();
                if (PageSelected != null)
                {
                    PageSelected(this, new PageSelectedEventArgs(value));
                }
            }
        }

        void RemovePage()
        {
            if (adapter != null && currentPage != null)
            {
                adapter.DestroyItem(this, currentItem, currentPage);
            }
            currentPage = null;
        }

        void AddPage()
        {
            if (adapter != null && currentItem < adapter.Count)
            {
                currentPage = adapter.InstantiateItem(this, currentItem);
            }
        }
    }
}
