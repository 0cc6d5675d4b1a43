/*
 * Registration screen that sets up its layout, toolbar and status bar, then binds only IsValid to
 * the view model. It has no password toggles of its own.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.Account;
using MvvmCross.Binding.BindingContext;

namespace MideNex.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class RegistrationView : BaseInputActivity<RegistrationViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_registration);
            SetupToolbar(true);
            SetupStatusBar();
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<RegistrationView, RegistrationViewModel>();

            // IsValid is not declared in this class, so the binding targets the property inherited
            // from BaseInputActivity.
            bindingSet.Bind(this).For(v => v.IsValid).To(vm => vm.IsValid);

            bindingSet.Apply();
        }
    }
}
