/*
 * Portrait result screen for a foreign scorecard, shown with SetupToolbar(false) and with the back
 * key disabled.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using AndroidX.RecyclerView.Widget;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForeignScoreCardResultActivity : BaseActivity<MideNex.ViewModels.Golf.ScoreCardResult.ForeignScoreCardResultViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.foreign_scorecard_result_activity);

            SetupToolbar(false);
            SetupStatusBar();
        }

        /// <summary>
        /// This override is empty and does not call base, so the back key does not close this
        /// screen.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
