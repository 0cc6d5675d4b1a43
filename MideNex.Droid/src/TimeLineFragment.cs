/*
 * Shows the timeline page in the main view pager as an incremental list. Scrolling near the end
 * asks the view model for more items.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using MideNex.Core.ViewModels;
using MideNex.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace MideNex.Droid
{
    [MvxViewPagerFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel), ViewPagerResourceId = Resource.Id.viewPager)]
    public class TimeLineFragment : MvxFragment<TimelineViewModel>
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view returned by the base call is not used. The layout is inflated again with
            // BindingInflate so that its MvvmCross bindings are attached.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.TimeLineFragment, null);
            var timelineList = view.FindViewById<CustomIncrementalRecyclerView>(Resource.Id.searchResultsMarkers);
            var layoutManager = new LinearLayoutManager(Activity);

            // The lambdas read ViewModel at the moment of each scroll check. This means a task or
            // command replaced later is still picked up. The layout manager is passed to the
            // listener here and is not set on the list in this method.
            MvxRecyclerViewExtensions.AddOnScrollFetchItemsListener(timelineList, layoutManager,
                () => { return ViewModel.LoadMoreItemsTask; }, () => { return ViewModel.LoadMoreItemsCommand; });
            // Nested scrolling is disabled for the timeline list.
            ViewCompat.SetNestedScrollingEnabled(timelineList, false);
            return view;
        }
    }
}
