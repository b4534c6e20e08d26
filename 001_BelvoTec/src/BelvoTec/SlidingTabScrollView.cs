/*
 * Setting ViewPager clears the strip, hooks the pager's PageSelected event to MarkTab and builds
 * one TextView per title from the pager's adapter. The adapter must be a SlidingTabPagerAdapter
 * and must already be set on the pager before this property is assigned, or the cast or Count
 * fails.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace BelvoTec
{
    // Tab strip above a ViewPager (layout SlideTabLayout, id sliding_tabs): one tab per page title,
    // a tap on a tab shows its page and the tab of the page shown is marked.
    public class SlidingTabScrollView : HorizontalScrollView
    {
        LinearLayout tabStrip;
        ViewPager viewPager;

        public SlidingTabScrollView(Context context) : this(context, null)
        {
        }

        public SlidingTabScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            tabStrip = new LinearLayout(context);
            tabStrip.Orientation = Orientation.Horizontal;
            AddView(tabStrip);
        }

        public ViewPager ViewPager
        {
            get { return viewPager; }
            set
            {
                tabStrip.RemoveAllViews();
                viewPager = value;
                if (viewPager != null)
                {
                    viewPager.PageSelected += (sender, e) => MarkTab(e.Position);
                    PopulateTabStrip();
                }
            }
        }

        void PopulateTabStrip()
        {
            SlidingTabPagerAdapter adapter = (SlidingTabPagerAdapter)viewPager.Adapter;

            for (int i = 0; i < adapter.Count; i++)
            {
                // Copies i for the click handler: a C# for-loop variable is shared by all its
                // lambdas, so with three titles every tab would otherwise set CurrentItem to 3.
                int position = i;
                TextView tabView = new TextView(Context);
                tabView.Text = adapter.GetHeaderTitle(i);
                tabView.Gravity = GravityFlags.Center;
                tabView.SetPadding(32, 16, 32, 16);
                tabView.Click += (sender, e) => viewPager.CurrentItem = position;
                tabStrip.AddView(tabView);
            }

            // PageSelected fires only on later changes, so the page already shown is marked here.
            MarkTab(viewPager.CurrentItem);
        }

        /// <summary>
        /// Selects and bolds only the tab at position and clears every other tab, so exactly one is
        /// marked when position is in range.
        /// </summary>
        void MarkTab(int position)
        {
            for (int i = 0; i < tabStrip.ChildCount; i++)
            {
                TextView tabView = (TextView)tabStrip.GetChildAt(i);
                tabView.Selected = i == position;
                tabView.SetTypeface(null, i == position ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            }
        }
    }
}
