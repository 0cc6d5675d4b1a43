/*
 * Item decoration that draws a drawable as a horizontal line between recycler rows. GetItemOffsets
 * reserves space the size of the drawable's intrinsic height above every item except adapter
 * position 0. OnDraw paints the drawable just below each visible child, across the width inside
 * the padding.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

namespace MideNex.Droid
{
    public class ListDivider : RecyclerView.ItemDecoration
    {
        private Drawable mDivider;

        public ListDivider(Context context, int dividerResource = 0)
        {
            // A resource id of 0 means none was given, so the default list_divider drawable is
            // loaded.
            mDivider = ContextCompat.GetDrawable(context, dividerResource == 0 ? Resource.Drawable.list_divider : dividerResource);
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            // The first item gets no top gap, so no space opens above the list's first row.
            if (parent.GetChildAdapterPosition(view) == 0)
            {
                return;
            }

            outRect.Top = mDivider.IntrinsicHeight;
        }

        public override void OnDraw(Canvas cValue, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDraw(cValue, parent, state);
            
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;

            int childCount = parent.ChildCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = parent.GetChildAt(i);
                var layoutParams = (RecyclerView.LayoutParams)child.LayoutParameters;
            
                // The line starts past the child's bottom margin; for example Bottom 200, margin 8
                // and intrinsic height 2 draw it from 208 to 210.
                var top = child.Bottom + layoutParams.BottomMargin;
                var bottom = top + mDivider.IntrinsicHeight;

                mDivider.SetBounds(left, top, right, bottom);
                mDivider.Draw(cValue);
            }
        }
    }
}
