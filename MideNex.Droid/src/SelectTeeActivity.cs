/*
 * Shows the tee selection screen in portrait, inflating its layout and setting up the toolbar and
 * status bar after the base OnCreate.
 */
using Android.App;
using Android.OS;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SelectTeeActivity : BaseActivity<SelectTeeViewModel>
    {
        public SelectTeeActivity()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SelectTeeActivity);
            SetupToolbar();
            SetupStatusBar();
        }
    }
}
