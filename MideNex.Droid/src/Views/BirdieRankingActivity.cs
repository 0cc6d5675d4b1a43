using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The birdie ranking; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class BirdieRankingActivity : BaseActivity<BirdieRankingViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_birdie_ranking);
            SetupToolbar(true);
            SetupStatusBar();

            // Nested scrolling is off so the list scrolls with the page.
            ViewCompat.SetNestedScrollingEnabled(FindViewById<CustomRecyclerView>(Resource.Id.list), false);
            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
