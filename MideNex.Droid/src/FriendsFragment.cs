/*
 * Friends list page inside the main view pager. It inflates a bound layout, attaches a swipe
 * helper to the list, and binds the helper's RemoveCommand to the view model's
 * RemoveFriendWithWarningCommand. The helper is also given a close command that resets it on the
 * list.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MideNex.ViewModels.Friends;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [MvxViewPagerFragmentPresentation(ActivityHostViewModelType = typeof(Core.ViewModels.MainViewModel), ViewPagerResourceId = Resource.Id.pager)]
    public class FriendsFragment : MvxFragment<FriendsViewModel>
    {
        private CustomRecyclerView _overview;
        private RemoveRecyclerListItemHelper _friendHelperCallback;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.friends_fragment, null);
            _overview = view.FindViewById<CustomRecyclerView>(Resource.Id.overview);
            ViewCompat.SetNestedScrollingEnabled(_overview, false);
            ScrollHelpers.SetSmoothNestedScrolling(Context);

            // Declared before the command so the lambda can capture it; it is assigned a few lines
            // below, before the helper is attached to the list.
            ItemTouchHelper helper = null;
            var close = new MvxCommand(() =>
            {
                // Detaching and then reattaching the helper clears its touch state on the list.
                helper.AttachToRecyclerView(null);
                helper.AttachToRecyclerView(_overview);

            });
            _friendHelperCallback = new RemoveRecyclerListItemHelper(close);
            helper = new ItemTouchHelper(_friendHelperCallback);
            helper.AttachToRecyclerView(_overview);

            var set = this.CreateBindingSet<FriendsFragment, FriendsViewModel>();
            // The swipe callback reports removals to RemoveFriendWithWarningCommand.
            set.Bind(_friendHelperCallback).For(cw => cw.RemoveCommand).To(c => c.RemoveFriendWithWarningCommand);

            set.Apply();
            return view;
        }
    }
}
