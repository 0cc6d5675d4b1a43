using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using MideNex.Core.ViewModels;
using MideNex.Droid.Helpers.Adapters;
using MvvmCross.Binding.BindingContext;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The onboarding pages in a pager. Swiping and the Next button both move CurrentPage.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class OnBoardingView : BaseActivity<OnBoardingViewModel>, ViewPager.IOnPageChangeListener
    {
        private ViewPager _viewPager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_onboarding_pages);
            SetupStatusBar();

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            // One fragment is built per view model page, once, here. The order of Pages is the
            // pager order.
            _viewPager.Adapter = new OnBoardingFragmentAdapter(SupportFragmentManager,
                ViewModel.Pages.Select(page => (Fragment)new OnBoardingPageFragment(page)).ToList());
            _viewPager.AddOnPageChangeListener(this);

            var set = this.CreateBindingSet<OnBoardingView, OnBoardingViewModel>();
            // Links the pager to the view model's CurrentPage; the setter below moves the pager.
            set.Bind(this).For(v => v.CurrentPage).To(vm => vm.CurrentPage);
            set.Apply();
        }

        /// <summary>
        /// Binding target: the Next button moves the pager to the view model's page.
        /// </summary>
        public int CurrentPage
        {
            get => _viewPager.CurrentItem;
            set
            {
                // Moves only when the page differs, so the value OnPageSelected writes back
                // through the binding does not start the scroll again.
                if (_viewPager.CurrentItem != value)
                    _viewPager.SetCurrentItem(value, true);
            }
        }

        public void OnPageSelected(int position)
        {
            // A swipe updates the view model, keeping it in step with the pager.
            ViewModel.CurrentPage = position;
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }
    }
}
