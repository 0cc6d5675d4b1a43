/*
 * Activity that shows the remove-profile layout for its view model; it does not set up a toolbar
 * or status bar itself.
 */
using Android.App;
using Android.OS;
using MideNex.ViewModels;
using MvvmCross.Platforms.Android.Views;
using MideNex.Core.ViewModels;


namespace MideNex.Droid.Views
{
    [Activity(Label = "RemoveProfileActivity")]
    public class RemoveProfileActivity : BaseActivity<RemoveProfileViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.view_remove_profile);
        }
    }
}
