/*
 * Portrait screen for the foreign scorecard that only sets its layout and prepares the toolbar and
 * status bar, leaving all content to the layout.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForeignScoreCardActivity : BaseActivity<MideNex.ViewModels.Golf.Foreign.ForeignScoreCardViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.foreign_scorecard_activity);

            SetupToolbar();
            SetupStatusBar();
        }
    }
}
