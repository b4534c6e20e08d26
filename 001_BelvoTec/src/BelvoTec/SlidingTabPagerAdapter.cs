/*
 * Feeds a ViewPager with pages built on demand by a SlideTabFragment, one per title in the given
 * list. InstantiateItem returns the view from LoadPageViewer, which must already be added to the
 * container. IsViewFromObject compares by identity and DestroyItem removes that same view, so no
 * other key object is kept.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace BelvoTec
{
    // One page per title; the pages are built by the SlideTabFragment.
    public class SlidingTabPagerAdapter : PagerAdapter
    {
        SlideTabFragment fragment;
        List<string> titles;

        public SlidingTabPagerAdapter(SlideTabFragment fragment, List<string> titles)
        {
            this.fragment = fragment;
            this.titles = titles;
        }

        public override int Count
        {
            get { return titles.Count; }
        }

        public string GetHeaderTitle(int position)
        {
            return titles[position];
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            return fragment.LoadPageViewer(container, position);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            container.RemoveView((View)obj);
        }
    }
}
