/*
 * Shows a rejected score card with a list of scores. When the view model's PresentableScore
 * changes, the binding writes it into UpdateFocusForItemAtPosition, whose setter passes it with
 * the list to ScoreCardHelper.SetCursorInScore. The activity keeps no history entry, runs as a
 * single task and pans the window for the soft keyboard.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MvvmCross.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;
using MideNex.Helpers;
using Android.Views.InputMethods;

namespace MideNex.Droid
{
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan, NoHistory = true, LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardRejectedActivity : BaseActivity<ScoreCardRejectedViewModel>
    {
        private CustomRecyclerView _scores;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.scorecardrejected);

            SetupToolbar(true);
            SetupStatusBar();

            _scores = FindViewById<CustomRecyclerView>(Resource.Id.scorecardrejected_scores);
            ViewCompat.SetNestedScrollingEnabled(_scores, false);
            this.SetSmoothNestedScrolling();

            // Binding comes after _scores is found because the bound setter uses _scores as soon
            // as a value arrives.
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var set = this.CreateBindingSet<ScoreCardRejectedActivity, ScoreCardRejectedViewModel>();

            set.Bind(this)
               .For(v => v.UpdateFocusForItemAtPosition)
               .To(vm => vm.PresentableScore);

            set.Apply();
        }

        public PresentableScore UpdateFocusForItemAtPosition
        {
            // The getter always returns null; the property only exists to receive values from the
            // binding.
            get { return null; }
            set { ScoreCardHelper.SetCursorInScore(value, _scores); }
        }
    }
}
