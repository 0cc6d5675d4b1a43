/*
 * Shows a portrait timeline post with its reactions. The reactions list sits inside a
 * NestedScrollView, and scrolling that outer view loads more reactions through the view model's
 * task and command. The window resizes when the keyboard opens. SingleTask reuses an existing
 * instance of this screen instead of stacking a new one. After the view model reports a sent
 * reaction, the keyboard is hidden and the content scrolls back to the top.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using MideNex.Core.ViewModels;
using MideNex.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(WindowSoftInputMode = SoftInput.AdjustResize, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TimeLineReactionActivity : BaseActivity<TimelineReactionsViewModel>
    {
        private CustomRecyclerView _overview;
        private NestedScrollView _content;
        private NestedScrollListener _scrollListener;
        private LinearLayoutManager _layoutManager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TimeLineReactionActivity);
            SetupToolbar();
            SetupStatusBar();
            _overview = FindViewById<CustomRecyclerView>(Resource.Id.searchResultsMarkers);
            _content = FindViewById<NestedScrollView>(Resource.Id.infoContent);

            // The same layout manager is both set on the list and given to the scroll listener, so
            // both work with one shared layout state.
            _layoutManager = new LinearLayoutManager(this);
            _overview.SetLayoutManager(_layoutManager);

            // The listener is attached to the outer NestedScrollView rather than the list, because
            // nested scrolling is turned off for the list on the next line. The lambdas look up
            // the view model's task and command each time they are called.
            _scrollListener = _content.AddOnScrollFetchItemsListener(_overview, _layoutManager, () => { return ViewModel.LoadReactionsTask; }, () => { return ViewModel.LoadReactionsCommand; });
            ViewCompat.SetNestedScrollingEnabled(_overview, false);
            this.SetSmoothNestedScrolling();
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<TimeLineReactionActivity, TimelineReactionsViewModel>();

            // ReactionSent from the view model drives DismissKeyboard.
            bindingSet.Bind(this).For(v => v.DismissKeyboard).To(vm => vm.ReactionSent);
            bindingSet.Apply();
        }

        /// <summary>
        /// This is a write-only binding target, so the getter always returns false. A false value
        /// is ignored. A true value hides the keyboard and scrolls the content back to (0, 0).
        /// </summary>
        public bool DismissKeyboard { 
            get => false;
            set 
            { 
                if (value)
                {
                    UIHelper.HideKeyboard(this);
                    _content.ScrollTo(0, 0);
                }
            }
        }
    }
}
