using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;
using MideNex.Core.ViewModels;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The ranking among friends; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FriendsRankingActivity : BaseActivity<FriendsRankingViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_friends_ranking);
            SetupToolbar(true);
            SetupStatusBar();

            // Nested scrolling is off so the list scrolls with the page.
            ViewCompat.SetNestedScrollingEnabled(FindViewById<CustomRecyclerView>(Resource.Id.list), false);
            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
