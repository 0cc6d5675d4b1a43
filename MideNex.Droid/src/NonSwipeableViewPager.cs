using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace MideNex.Droid
{
    /// <summary>
    /// A view pager that ignores swipes; its pages change only through SetCurrentItem.
    /// </summary>
    [Register("midenex.droid.NonSwipeableViewPager")]
    public class NonSwipeableViewPager : ViewPager
    {
        public NonSwipeableViewPager(Context context) : base(context) { }
        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }
    }
}
