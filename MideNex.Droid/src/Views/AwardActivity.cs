using Android.App;
using Android.Content.PM;
using Android.OS;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// One award with its description and share button; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AwardActivity : BaseActivity<AwardViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_award);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
