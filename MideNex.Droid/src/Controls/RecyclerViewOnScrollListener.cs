/*
 * Raises a load-more event during RecyclerView scrolling once the end of its data comes within a
 * set number of items, so callers can fetch the next page.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace MideNex.Droid.Controls
{
    public class RecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        public delegate void LoadMoreEventHandler(object sender, EventArgs e);

        private LinearLayoutManager LayoutManager;

        public int RemainingItemsToTriggerFetch { get; set; } = 8;

        public RecyclerViewOnScrollListener(LinearLayoutManager layoutManager)
        {
            LayoutManager = layoutManager;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            var visibleItemCount = recyclerView.ChildCount;
            var totalItemCount = recyclerView.GetAdapter().ItemCount;
            var firstVisibleItem = LayoutManager.FindFirstVisibleItemPosition();

            // An empty adapter never triggers a fetch.
            if (totalItemCount == 0)
                return;

            // With 8 remaining, 30 items, first visible position 15 and 8 children: 8+15+8=31 >=
            // 30, so it fires. Lists of 8 items or fewer fire on every scroll, and each later
            // scroll callback fires again, so handlers must ignore repeats.
            if (RemainingItemsToTriggerFetch >= totalItemCount || visibleItemCount + firstVisibleItem + RemainingItemsToTriggerFetch >= totalItemCount)
                LoadMoreEvent?.Invoke(this, null);
        }
        public event LoadMoreEventHandler LoadMoreEvent;
    }
}
