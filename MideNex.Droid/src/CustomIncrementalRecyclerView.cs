/*
 * RecyclerView whose adapter asks its source for more items as the user reaches the end. Binding a
 * new source resets the counters and triggers one load. Later loads start when an item at or
 * beyond both the highest position already requested and the count at the last load is fetched.
 * Only sources implementing ICustomIncrementalCollection load anything.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Register("midenex.droid.CustomIncrementalRecyclerView")]
    public class CustomIncrementalRecyclerView : CustomRecyclerView
    {
        public CustomIncrementalRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0, new CustomIncrementalRecyclerAdapter())
        {

        }
    }

    public class CustomIncrementalRecyclerAdapter : MvxRecyclerAdapter
    {
        private int _lastCount;
        private int _maxPositionReached;

        public override object GetItem(int position)
        {
            // Example: after a load at 20 items, _lastCount is 20; fetching position 20 sets
            // _maxPositionReached to 20 and loads more, positions below 20 do not. The load runs
            // without being awaited.
            if (position >= _maxPositionReached && position >= _lastCount)
            {
                _maxPositionReached = position;
                LoadMoreItems();
            }

            return base.GetItem(position);
        }

        protected override void SetItemsSource(System.Collections.IEnumerable value)
        {
            base.SetItemsSource(value);
            // Counters reset so a new source starts from position zero.
            _lastCount = 0;
            _maxPositionReached = 0;
            LoadMoreItems();
        }

        private void LoadMoreItems()
        {
            MvvmCross.ViewModels.MvxNotifyTask.Create(LoadMoreItemsAsync());
        }

        public async Task LoadMoreItemsAsync()
        {
            if (ItemsSource is ICustomIncrementalCollection templates)
            {
                // ItemCount is recorded before loading, so the next trigger waits until that many
                // items have been reached.
                _lastCount = ItemCount;

                await templates.LoadMoreItemsByIdAsync();
            }
        }
    }
}
