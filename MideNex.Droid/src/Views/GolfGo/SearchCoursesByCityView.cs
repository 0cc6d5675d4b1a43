/*
 * Portrait activity listing courses for a city. The recycler view picks item layouts through a
 * course template selector, and nested scrolling is made smooth before the toolbar and status bar
 * are set up.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Google.Android.Material.BottomSheet;
using MideNex.ViewModels.GolfGo;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MideNex.Droid.TemplateSelectors;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views.GolfGo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SearchCoursesByCityView : BaseActivity<SearchCoursesByCityViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_golfgo_searchcourses_city);
            var _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);
            _recyclerView.ItemTemplateSelector = new GolfGoCourseTemplateSelector();
            ScrollHelpers.SetSmoothNestedScrolling(this);

            SetupToolbar(true);
            SetupStatusBar();
        }
    }

}
