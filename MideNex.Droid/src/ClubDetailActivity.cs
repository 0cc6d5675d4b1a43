/*
 * Portrait-only club detail screen: it inflates its layout, then sets up the toolbar and the
 * status bar, and its data comes through the bound view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace MideNex.Droid
{
    [Activity (ScreenOrientation = ScreenOrientation.Portrait)]
    public class ClubDetailActivity : BaseActivity<ClubDetailViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.activity_clubs_detail);
            
            SetupToolbar(true);
            
            SetupStatusBar();
        }
    }
}
