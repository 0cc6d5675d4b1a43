using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.GolfGo;

namespace MideNex.Droid.Views.GolfGo
{
    /// <summary>
    /// Summary of a booked tee time; its content comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class BookingSummaryView : BaseActivity<BookingSummaryViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_golfgo_booking_summary);
            SetupToolbar(true);
            SetupStatusBar();
        }
    }
}
