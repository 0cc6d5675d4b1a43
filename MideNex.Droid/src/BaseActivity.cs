using Android.Graphics;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    /// <summary>
    /// Base of the app's screens: the layout's toolbar as action bar and the app's status bar colour.
    /// </summary>
    public abstract class BaseActivity<TViewModel> : MvxActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected Toolbar _toolbar;

        /// <summary>
        /// Call after SetContentView. The title comes from the layout's toolbarTitle, so the action
        /// bar's own title is cleared; showBack adds the back arrow.
        /// </summary>
        protected void SetupToolbar(bool showBack = false)
        {
            _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (_toolbar == null)
                return;

            Title = string.Empty;
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(showBack);
        }

        protected void SetupStatusBar()
        {
            ActivityHelpers.SetStatusBar(this, new Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryDark)));
        }

        /// <summary>
        /// The toolbar's back arrow acts as the back button.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
