/*
 * Portrait, single-task scorecard validation screen. It inflates its layout, sets up the toolbar
 * and status bar, turns off nested scrolling on its recycler and applies the helper's smooth
 * nested scrolling to the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity (ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class ValidateScoreCardActivity : BaseActivity<ValidateScoreCardViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			
            SetContentView(Resource.Layout.activity_validate_scorecard);

            SetupToolbar(true);

            SetupStatusBar();
            
            var recycler = FindViewById<CustomRecyclerView>(Resource.Id.recyclerView);

            // Same scrolling setup as the notifications screen: the recycler's own nested
            // scrolling is off.
            ViewCompat.SetNestedScrollingEnabled(recycler, false);

            ScrollHelpers.SetSmoothNestedScrolling(this);            
        }
    }
}
