/*
 * Android screen where the user enters a new password twice. The view model drives masking for
 * each field through one-way bindings to properties whose setters call the base HidePassword
 * helper with that field and its toggle icon. The form's validity is bound the same way. NoHistory
 * keeps the activity out of the back stack once the user leaves it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MideNex.ViewModels.Account;
using MvvmCross.Binding.BindingContext;

namespace MideNex.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class ChoosePasswordActivity : BaseInputActivity<ChoosePasswordViewModel>
    {
        private CustomEditTextView _password;
        private ImageView _passwordButton;
        private CustomEditTextView _passwordRepeat;
        private ImageView _passwordRepeatButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_choose_password);
            SetupToolbar(true);
            SetupStatusBar();
            // These views must be looked up before InitializeBinding, because Apply pushes the
            // current view model values through the setters straight away and those setters use
            // these fields.
            _password = FindViewById<CustomEditTextView>(Resource.Id.edit_password);
            _passwordButton = FindViewById<ImageView>(Resource.Id.togglePasswordButton);
            _passwordRepeat = FindViewById<CustomEditTextView>(Resource.Id.edit_passwordRepeat);
            _passwordRepeatButton = FindViewById<ImageView>(Resource.Id.togglePasswordRepeatButton);
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<ChoosePasswordActivity, ChoosePasswordViewModel>();

            bindingSet.Bind(this).For(v => v.HidePassword).To(vm => vm.HidePassword);
            bindingSet.Bind(this).For(v => v.HideRepeatPassword).To(vm => vm.HideRepeatPassword);
            bindingSet.Bind(this).For(v => v.IsValid).To(vm => vm.IsValid);

            bindingSet.Apply();
        }

        public bool HidePassword
        {
            get { return false; }

            set { base.HidePassword(value, _password, _passwordButton); }
        }

        public bool HideRepeatPassword
        {
            get { return false; }

            set { HidePassword(value, _passwordRepeat, _passwordRepeatButton); }
        }
    }
}
