using Android.Text.Method;
using Android.Widget;
using MvvmCross.ViewModels;

namespace MideNex.Droid
{
    /// <summary>
    /// Base of the form screens: the form's validity and the show/hide toggle of password fields.
    /// </summary>
    public abstract class BaseInputActivity<TViewModel> : BaseActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Binding target for the view model's IsValid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Masks or shows the field's text, keeps the cursor at the end and sets the toggle's icon.
        /// </summary>
        protected void HidePassword(bool hide, CustomEditTextView field, ImageView toggle)
        {
            field.TransformationMethod = hide ? PasswordTransformationMethod.Instance : null;
            field.SetSelection(field.Text?.Length ?? 0);
            toggle.SetImageResource(hide ? Resource.Drawable.ic_password_show : Resource.Drawable.ic_password_hide);
        }
    }
}
