/*
 * Draws a drawable as a divider between RecyclerView items laid out by a LinearLayoutManager.
 * GetItemOffsets reserves a gap the size of the drawable before every item except the one at
 * adapter position 0. OnDraw paints the drawable into that gap after each visible child except the
 * last. Both methods read the orientation to choose between rows and columns.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Way.Xam.Plugin.UIHelpers.Droid.Decorators
{
	public class DividerDecorator : RecyclerView.ItemDecoration
	{
		private Drawable _divider;
		public DividerDecorator(Drawable divider)
		{
			_divider = divider;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			base.GetItemOffsets(outRect, view, parent, state);

			if (parent.GetChildAdapterPosition(view) == 0)
				return;

			if (GetOrientation(parent) == LinearLayoutManager.Vertical)
				outRect.Top = _divider.IntrinsicHeight;
			else
				outRect.Left = _divider.IntrinsicWidth;
		}

		/// <summary>
		/// Casts the layout manager to LinearLayoutManager. With none set, it returns 0, the same
		/// value as LinearLayoutManager.Horizontal, so dividers are then placed to the left of
		/// items.
		/// </summary>
		private int GetOrientation(RecyclerView parent)
		{
			if (parent.GetLayoutManager() != null)
			{
				var layoutManager = (LinearLayoutManager)parent.GetLayoutManager();
				return layoutManager.Orientation;
			}
			return 0;
		}

		public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			base.OnDraw(c, parent, state);

			int left = parent.PaddingLeft;
			int right = parent.Width - parent.PaddingRight;
			int top = 0;
			int bottom = 0;

			int childCount = parent.ChildCount;

			var isVerticalDivisor = GetOrientation(parent) == LinearLayoutManager.Vertical;
			if (!isVerticalDivisor)
			{
				left = 0;
				right = 0;
				top = parent.PaddingTop;
				bottom = parent.Height - parent.PaddingBottom;
			}

			// The last visible child is skipped because no following item reserves space after it;
			// each divider starts just past the child's bottom or right margin.
			for (int i = 0; i < childCount - 1; i++)
			{
				var child = parent.GetChildAt(i);

				var layoutParams = (RecyclerView.LayoutParams)child.LayoutParameters;

				if (isVerticalDivisor)
				{
					top = child.Bottom + layoutParams.BottomMargin;
					bottom = top + _divider.IntrinsicHeight;
				}
				else
				{
					left = child.Right + layoutParams.RightMargin;
					right = left + _divider.IntrinsicWidth;
				}

				_divider.SetBounds(left, top, right, bottom);
				_divider.Draw(c);

			}
		}
	}

}
