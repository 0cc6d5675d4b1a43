/*
 * Scroll utilities for Android views. CoordinatorScrollTo scrolls a NestedScrollView inside a
 * CoordinatorLayout so that a chosen view lands near the middle. It can first expand the app bar,
 * then sends the bar a fling, measures the target view and smooth-scrolls. The other methods
 * create LinearLayoutManagers for RecyclerViews.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Widget;
using Google.Android.Material.AppBar;
using AndroidCore = AndroidX.Core.Widget.NestedScrollView;
using AndroidCoordinator = AndroidX.CoordinatorLayout.Widget.CoordinatorLayout;
using AndroidRecycler = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Way.Xam.Plugin.UIHelpers.Droid
{
	public static class ScrollHelpers
	{
		public static void CoordinatorScrollTo(this NestedScrollView scroll, AndroidX.CoordinatorLayout.Widget.CoordinatorLayout coord, AppBarLayout appbar, View view, bool expandBar = false)
		{
			/// smooth scrolling with a coordinator layout
			try
			{
				// expands appbar
				if (expandBar)
					appbar.SetExpanded(true);

				// The cast expects the app bar to sit directly in a CoordinatorLayout. Any
				// exception in these steps is caught below, and no scroll happens.
				var layoutParams = (AndroidCoordinator.LayoutParams)appbar.LayoutParameters;
				if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
				{
					var behavior = (AppBarLayout.Behavior)layoutParams.Behavior;
					// On API 22 and above, the app bar's behavior receives a simulated vertical
					// fling with velocity 10000, marked as consumed by the child.
					behavior?.OnNestedFling(
						coord, appbar,
						null,
						0, 10000, true);
				}

				var windowLocation = new int[2];
				view.GetLocationInWindow(windowLocation);

				// Target is scroll offset plus window top, minus half the scroll height, half the
				// view height and a third of the bar height: 300 + 900, with heights 1200, 200 and
				// 180, gives 1200 - 600 - 100 - 60 = 440.
				var absoluteTop = scroll.ComputeVerticalScrollOffset() + windowLocation[1];
				var centerScreenOffset = scroll.MeasuredHeight / 2;
				var centerView = view.MeasuredHeight / 2;
				var appbarHeight = appbar.Height / 3;
				var distanceToScroll = absoluteTop - centerScreenOffset - centerView - appbarHeight;

				scroll.SmoothScrollTo(0, (int)distanceToScroll);
			}
			catch (Exception e)
			{
			}
		}

		public static void SetSmoothNestedScrolling(this Context context)
		{
			var layout = new AndroidX.RecyclerView.Widget.LinearLayoutManager(context, AndroidX.RecyclerView.Widget.LinearLayoutManager.Vertical, true);
			layout.AutoMeasureEnabled = true;
		}

		public static void MakeHorizontalScrollable(View view, int recyclerViewId, Android.App.Activity activity)
		{
			// The cast requires the found view to be a RecyclerView. It then gets a horizontal,
			// non-reversed LinearLayoutManager.
			var recyclerView = (AndroidRecycler)view.FindViewById(recyclerViewId);

			if (recyclerView != null)
			{
				var linearLayoutManager = new AndroidX.RecyclerView.Widget.LinearLayoutManager(activity, AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal, false);

				recyclerView?.SetLayoutManager(linearLayoutManager);
			}
		}
	}
}
