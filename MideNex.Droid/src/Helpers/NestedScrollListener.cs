/*
 * Watches an enclosing NestedScrollView and, on each scroll change, raises LoadMoreEvent when the
 * RecyclerView inside it has reached its last item. It logs the counts it compares through the
 * logger resolved from MvvmCross IoC.
 */
using System;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;

namespace MideNex.Droid.Helpers
{
    public class NestedScrollListener : Java.Lang.Object, NestedScrollView.IOnScrollChangeListener
    {
        public delegate void LoadMoreEventHandler(object sender, EventArgs e);

        private LinearLayoutManager LayoutManager;
        private MvxRecyclerView _recyclerView;

        public NestedScrollListener(LinearLayoutManager layoutManager, MvxRecyclerView recyclerView)
        {
            LayoutManager = layoutManager;
            _recyclerView = recyclerView;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            var visibleItemCount = _recyclerView.ChildCount;
            var totalItemCount = _recyclerView.GetAdapter().ItemCount;
            var firstVisibleItem = LayoutManager.FindFirstVisibleItemPosition();
            var lastVisibleItem = LayoutManager.FindLastVisibleItemPosition();
            Mvx.IoCProvider.Resolve<ILogger>().Debug($"{visibleItemCount}-{totalItemCount}-{firstVisibleItem}");
            // Fires only on exact equality. With 10 children laid out from position 0 and 10 items
            // in total, 0+10==10 fires. If the sum differs from the total by any amount, the event
            // stays silent.
            if (visibleItemCount + firstVisibleItem == totalItemCount)
                LoadMoreEvent(this, null);
        }

        public event LoadMoreEventHandler LoadMoreEvent;
    }
}
