using Android.App;
using Android.Content.PM;
using Android.OS;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Details of a played scorecard; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardDetailsActivity : BaseActivity<ScoreCardDetailsViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_scorecard_details);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
