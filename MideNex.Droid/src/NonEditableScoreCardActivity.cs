/*
 * Portrait scorecard screen with two lists, scores and non-played scores. Both lists have nested
 * scrolling turned off, and the activity is given smooth nested scrolling.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    /// <summary>
    /// SingleTask reuses an existing instance instead of stacking a new one, and AdjustPan pans the
    /// window rather than resizing it when the keyboard opens.
    /// </summary>
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class NonEditableScoreCardActivity : BaseActivity<NonEditableScoreCardViewModel>
    {
        /// <summary>
        /// Kept as fields but used only in OnCreate.
        /// </summary>
        private CustomRecyclerView _scores;
        private CustomRecyclerView _nonPlayedScores;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.non_editable_scorecard_activity);
            SetupToolbar();
            SetupStatusBar();

            _scores = FindViewById<CustomRecyclerView>(Resource.Id.scores);
            _nonPlayedScores = FindViewById<CustomRecyclerView>(Resource.Id.nonPlayedScores);

            ViewCompat.SetNestedScrollingEnabled(_scores, false);
            ViewCompat.SetNestedScrollingEnabled(_nonPlayedScores, false);

            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
