/*
 * Portrait activity for the forgot-password screen, built on the input base activity with a
 * back-enabled toolbar and the status bar set up.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Views;
using MvvmCross.ViewModels;
using MideNex.ViewModels.Account;
using MvvmCross.Plugin.Color;

namespace MideNex.Droid.Views
{
    [Activity(LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPasswordActivity : BaseInputActivity<ForgotPasswordViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_forgot_password);
            SetupToolbar(true);
            SetupStatusBar();
        }
        /// <summary>
        /// Back navigation runs the base behavior first and then executes the view model's
        /// CloseCommand with no parameter, so both happen on every back press.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();

            ((IMvxCommand)ViewModel.CloseCommand).Execute();
        }


    }
}
