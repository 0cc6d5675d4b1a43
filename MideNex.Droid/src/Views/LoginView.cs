/*
 * Login screen whose password masking and form validity follow the view model through one-way
 * bindings. The HidePassword setter passes each change to the base helper along with the password
 * field and its toggle icon. SingleTask reuses an existing instance and brings it to the front
 * instead of starting a second one.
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
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class LoginView : BaseInputActivity<LoginViewModel>
    {
        private CustomEditTextView _password;
        private ImageView _passwordButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_login);
            SetupToolbar(true);
            SetupStatusBar();
            // Looked up before InitializeBinding, because Apply immediately runs the HidePassword
            // setter, which uses these fields.
            _password = FindViewById<CustomEditTextView>(Resource.Id.edit_password);
            _passwordButton = FindViewById<ImageView>(Resource.Id.togglePasswordButton);
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<LoginView, LoginViewModel>();

            bindingSet.Bind(this).For(v => v.HidePassword).To(vm => vm.HidePassword);
            bindingSet.Bind(this).For(v => v.IsValid).To(vm => vm.IsValid);

            bindingSet.Apply();
        }

        public bool HidePassword
        {
            get { return false; }

            set { base.HidePassword(value, _password, _passwordButton); }
        }
    }
}
