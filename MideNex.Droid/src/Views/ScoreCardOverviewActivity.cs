using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.Golf;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Overview of a scorecard before it is handed in; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardOverviewActivity : BaseActivity<ScoreCardOverviewViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_scorecard_overview);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
