/*
 * Android screen for changing a password, with three password fields that each pair with an image
 * button. The view model's three "show" flags are bound to three write-only properties on this
 * activity. Each setter passes the inverted flag, with its field and button, to the base class's
 * HidePassword, so the view model controls how each field is shown. The view lookups must run
 * before InitializeBinding, because applying a binding set can push the current values into those
 * setters at once.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MideNex.Shared;
using MvvmCross.Binding.BindingContext;
using Object = Java.Lang.Object;

namespace MideNex.Droid
{
    [Activity (ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChangePasswordActivity : BaseInputActivity<ChangePasswordViewModel>
    {
        private CustomEditTextView _oldPassword;
        private ImageView _oldPasswordButton;
        private CustomEditTextView _newPassword;
        private ImageView _newPasswordButton;
        private CustomEditTextView _newPasswordRepeat;
        private ImageView _newPasswordRepeatButton;
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.activity_change_password);
            
            SetupToolbar(true);

            SetupStatusBar();
            
            _oldPassword = FindViewById<CustomEditTextView>(Resource.Id.edt_old_password);
            _oldPasswordButton = FindViewById<ImageView>(Resource.Id.img_old_pass_button);

            _newPassword = FindViewById<CustomEditTextView>(Resource.Id.edt_new_password);
            _newPasswordButton = FindViewById<ImageView>(Resource.Id.img_new_pass_button);
            
            _newPasswordRepeat = FindViewById<CustomEditTextView>(Resource.Id.edt_new_password_repeat);
            _newPasswordRepeatButton = FindViewById<ImageView>(Resource.Id.img_new_pass_repeat_button);
            
            // Binding comes last, so the six view fields are already assigned when the first
            // values arrive from the view model.
            InitializeBinding();
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<ChangePasswordActivity, ChangePasswordViewModel>();

            bindingSet.Bind(this).For(v => v.HideOldPassword).To(vm => vm.ShowOldPassword);

            bindingSet.Bind(this).For(v => v.HideRepeatPassword).To(vm => vm.ShowRepeatNewPassword);

            bindingSet.Bind(this).For(v => v.HideNewPassword).To(vm => vm.ShowNewPassword);

            // IsValid is bound by name like the others: the view model's IsValid flows into this
            // activity's IsValid property.
            bindingSet.Bind(this).For(v => v.IsValid).To(vm => vm.IsValid);
            
            bindingSet.Apply();
        }
        
        public bool HideOldPassword
        {
            // The getter always returns false, so reading this property never shows the field's
            // real state; it only serves as a binding target.
            get { return false; }
            // The view model's "show" flag is negated, so ShowOldPassword true passes false as
            // HidePassword's first argument.
            set { HidePassword(!value, _oldPassword, _oldPasswordButton); }
        }

        public bool HideRepeatPassword
        {
            get { return false; }
            set { HidePassword(!value, _newPasswordRepeat, _newPasswordRepeatButton); }
        }
        
        public bool HideNewPassword
        {
            get { return false; }
            set { HidePassword(!value, _newPassword, _newPasswordButton); }
        }
    }
}
