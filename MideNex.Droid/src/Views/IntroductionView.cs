/*
 * Onboarding screen that loads its layout, fades in the login and register buttons and then sets
 * up the status bar. It creates no bindings of its own.
 */
using Android.App;
using Android.OS;
using MideNex.Core.ViewModels;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views
{
    [Activity]
    public class IntroductionView : BaseActivity<IntroductionViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.View_Onboarding);

            var btnLogin = FindViewById<CustomButton>(Resource.Id.btnLogin);
            var btnRegister = FindViewById<CustomButton>(Resource.Id.btnRegister);

            AnimationHelpers.FadeAlphaIn(btnLogin, 1000);
            // Uses the same 1000 argument as the login button, plus an extra 300 argument for this
            // button only.
            AnimationHelpers.FadeAlphaIn(btnRegister, 1000, 300);
            SetupStatusBar();
        }
    }
}
