using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using MideNex.ViewModels.GolfGo;
using MvvmCross.Binding.BindingContext;

namespace MideNex.Droid.Views.GolfGo
{
    /// <summary>
    /// Checking a tee time booking: players, phone number and consent before booking.
    /// </summary>
    [Activity(WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CheckTeeTimeBookingView : BaseActivity<CheckTeeTimeBookingViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_golfgo_check_booking);
            SetupToolbar(true);
            SetupStatusBar();

            var set = this.CreateBindingSet<CheckTeeTimeBookingView, CheckTeeTimeBookingViewModel>();
            set.Bind(this).For(v => v.ShowPlayerTypePopup).To(vm => vm.ShowPlayerTypePopup);
            set.Apply();
        }

        /// <summary>
        /// Only the setter matters: when the player type popup opens, the keyboard is hidden so it
        /// does not cover the popup.
        /// </summary>
        public bool ShowPlayerTypePopup
        {
            get => false;
            set
            {
                if (value)
                    UIHelper.HideKeyboard(this);
            }
        }
    }
}
