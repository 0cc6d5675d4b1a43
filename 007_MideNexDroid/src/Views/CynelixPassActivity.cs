using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.Core.ViewModels;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The member's pass, one card at a time; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CynelixPassActivity : BaseActivity<CynelixPassViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_cynelix_pass);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
