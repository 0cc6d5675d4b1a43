using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.Core.ViewModels;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Contact details and description of a course; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CourseDetailActivity : BaseActivity<CourseDetailViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_course_detail);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
