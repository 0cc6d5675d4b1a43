using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;
using MideNex.ViewModels.Friends;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// A friend's profile with their game figures and awards; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FriendActivity : BaseActivity<FriendViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_friend);
            SetupToolbar(true);
            SetupStatusBar();

            // Nested scrolling is off so the list scrolls with the page.
            ViewCompat.SetNestedScrollingEnabled(FindViewById<CustomRecyclerView>(Resource.Id.list), false);
            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
