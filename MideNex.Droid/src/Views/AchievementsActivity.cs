using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The member's achievements: rankings and awards; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AchievementsActivity : BaseActivity<AchievementsViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_achievements);
            SetupToolbar(true);
            SetupStatusBar();

            // Nested scrolling is off so the list scrolls with the page.
            ViewCompat.SetNestedScrollingEnabled(FindViewById<CustomRecyclerView>(Resource.Id.list), false);
            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
