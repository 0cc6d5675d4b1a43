/*
 * Shows the handicap screen: it inflates its layout and sets up the toolbar and status bar. It
 * then turns off nested scrolling on the handicap list before enabling smooth nested scrolling for
 * the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MyHandicapActivity : BaseActivity<MyHandicapViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.myhandicap);

            SetupToolbar(true);
            SetupStatusBar();

            ViewCompat.SetNestedScrollingEnabled( FindViewById<CustomRecyclerView>(Resource.Id.myhandicap_overview), false);
            this.SetSmoothNestedScrolling();
        }
    }
}
