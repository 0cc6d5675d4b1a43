using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.Golf.ScoreCardResult;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The result of a handed-in scorecard; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardResultActivity : BaseActivity<ScoreCardResultViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_scorecard_result);
            SetupToolbar(false);
            SetupStatusBar();
        }

        /// <summary>
        /// Empty override so the back button does nothing, as on the foreign result screen. The
        /// screen is left through its own button.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
