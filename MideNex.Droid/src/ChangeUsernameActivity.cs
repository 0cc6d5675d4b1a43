/*
 * Builds a portrait screen for changing the username and connects it to its view model through
 * MvvmCross bindings. OnCreate calls the base class first, then inflates the layout, sets up the
 * toolbar and status bar, and looks up the username field, the password field and their two icon
 * buttons. Only after these lookups does it apply the bindings, because the password binding's
 * setter uses the stored password views.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MideNex.ViewModels.Profile;
using MideNex.Droid.Helpers;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ChangeUsernameActivity : BaseInputActivity<ChangeUsernameViewModel>
    {
        private CustomEditTextView _userName;
        private ImageView _usernameInfoButton;
        private CustomEditTextView _password;
        private ImageView _passwordButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ChangeUsernameActivity);
            SetupToolbar();
            SetupStatusBar();

            _userName = FindViewById<CustomEditTextView>(Resource.Id.usernameField);
            _usernameInfoButton = FindViewById<ImageView>(Resource.Id.imageInfo);
            _password = FindViewById<CustomEditTextView>(Resource.Id.passwordFieldHelp);
            _passwordButton = FindViewById<ImageView>(Resource.Id.imageViewButton);

            InitializeBinding();
        }

        /// <summary>
        /// Binding is applied last so that the fields that HideThisPassword passes on are already
        /// set when the first value arrives.
        /// </summary>
        private void InitializeBinding()
        {
            var set = this.CreateBindingSet<ChangeUsernameActivity, ChangeUsernameViewModel>();

            // The view model's ShowPassword drives HideThisPassword. Each value is inverted before
            // it reaches the password views.
            set.Bind(this).For(v => v.HideThisPassword).To(vm => vm.ShowPassword);
            set.Bind(this).For(v => v.IsValid).To(vm => vm.IsValid);
            set.Apply();
        }

        /// <summary>
        /// This is a one-way binding target. The getter always returns false, and each set passes
        /// the negated value to HidePassword. For example, ShowPassword = true becomes
        /// HidePassword(false, …).
        /// </summary>
        public bool HideThisPassword { 
            get => false;
            set
            {
                HidePassword(!value, _password, _passwordButton);
            }
        }        
    }
}
