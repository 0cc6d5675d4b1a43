using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MideNex.Helpers;
using MvvmCross.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Entering the strokes of a scorecard, for the member and, with a marker, for the player marked.
    /// </summary>
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan, LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardActivity : BaseActivity<ScoreCardViewModel>
    {
        private CustomRecyclerView _scores;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_scorecard);
            SetupToolbar();
            SetupStatusBar();

            _scores = FindViewById<CustomRecyclerView>(Resource.Id.scores);
            // Nested scrolling is off so the list scrolls with its parent instead of inside it.
            ViewCompat.SetNestedScrollingEnabled(_scores, false);
            ScrollHelpers.SetSmoothNestedScrolling(this);

            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var set = this.CreateBindingSet<ScoreCardActivity, ScoreCardViewModel>();
            set.Bind(this).For(v => v.UpdateFocusForItemAtPosition).To(vm => vm.PresentableScore);
            set.Apply();
        }

        /// <summary>
        /// Write-only binding target: each new PresentableScore moves the list to that score.
        /// </summary>
        public PresentableScore UpdateFocusForItemAtPosition
        {
            get { return null; }
            set { ScoreCardHelper.SetCursorInScore(value, _scores); }
        }
    }
}
