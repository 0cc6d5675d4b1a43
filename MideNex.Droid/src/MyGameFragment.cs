/*
 * Shows the "my game" page inside the main screen's view pager. It fades in the handicap and
 * ranking text views when the bound view model reports new data. OnCreateView looks up the two
 * text views and turns off nested scrolling for the days list before it applies the bindings. The
 * order matters because both property setters touch the text views and fail if those fields are
 * still null.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MideNex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    /// <summary>
    /// The page is registered in the host's viewPager under MainViewModel with an empty title, and
    /// MvvmCross keeps it cached.
    /// </summary>
    [MvxViewPagerFragmentPresentation("", Resource.Id.viewPager, typeof(MainViewModel), IsCacheableFragment = true)]
    public class MyGameFragment : BaseFragment<MyGameViewModel>
    {
        private CustomTextView _myHandicapTextView;
        private CustomTextView _myRankingTextView;

        private string _handicapRankingText;

        /// <summary>
        /// This is a write-only binding target, so the getter always returns true. When the value
        /// is set to false, the handicap view goes to alpha 0 and then animates back to alpha 1
        /// over 200 ms. Setting it to true does nothing.
        /// </summary>
        public bool IsFetchingHandicap { 
            get => true;
            set
            {
                if (!value)
                {
                    _myHandicapTextView.Alpha = 0f;
                    _myHandicapTextView.Animate().SetDuration(200).Alpha(1f);
                }
            }
        }
        /// <summary>
        /// Only the alpha of the ranking view changes here; the setter never writes the text into
        /// the view. Null or empty values are ignored, and the previous value is kept. A repeat of
        /// the stored value does not animate again, so "12" followed by "12" fades once.
        /// </summary>
        public string HandicapRankingText
        {
            get => _handicapRankingText;
            set
            {
                if (!string.IsNullOrEmpty(value) && !value.Equals(_handicapRankingText))
                {
                    _handicapRankingText = value;

                    _myRankingTextView.Alpha = 0f;
                    _myRankingTextView.Animate().SetDuration(200).Alpha(1f);
                }
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.MyGameFragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var myDays = view.FindViewById<CustomRecyclerView>(Resource.Id.myDaysRanking);

            _myHandicapTextView = view.FindViewById<CustomTextView>(Resource.Id.myHandicap);
            _myRankingTextView = view.FindViewById<CustomTextView>(Resource.Id.myRanking);

            // Nested scrolling is off for the days list, so it does not take part in nested
            // scrolling with its parent.
            ViewCompat.SetNestedScrollingEnabled(myDays, false);
            Context.SetSmoothNestedScrolling();
            InitializeBinding();

            return view;
        }

        private void InitializeBinding()
        {
            var set = this.CreateBindingSet<MyGameFragment, MyGameViewModel>();
            set.Bind(this).For(v => v.IsFetchingHandicap).To(vm => vm.IsFetchingHandicap);
            set.Bind(this).For(v => v.HandicapRankingText).To(vm => vm.HandicapRankingText);
            set.Apply();
        }
    }
}
