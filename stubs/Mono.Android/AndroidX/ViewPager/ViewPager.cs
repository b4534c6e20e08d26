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
        PagerAdapter adapter;
        int currentItem;

        public ViewPager(Android.Content.Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                currentItem = 0;
                ShowPage();
            }
        }

        public int CurrentItem
        {
            get { return currentItem; }
            set
            {
                currentItem = value;
                ShowPage();
            }
        }

        void ShowPage()
        {
            RemoveAllViews();
            if (adapter != null && currentItem < adapter.Count)
            {
                adapter.InstantiateItem(this, currentItem);
            }
        }
    }
}
