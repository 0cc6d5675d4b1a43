/*
 * Android screen for adding a course, where the search field is the main input and its text drives
 * the view model's SearchText. OnCreate builds the layout and bindings. The options menu, created
 * later, expands search and hides its close button. The base class's search callbacks then write
 * the query into the view model, clear it on collapse, run CloseCommand on exit and fade out the
 * title once a query is set.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Core.View;
using Android.App;
using MvvmCross.Commands;
using MvvmCross.Binding.BindingContext;
using MvvmCross;
using MideNex.Services;
using Fenmenix.Mvx.Plugin.Connect;
using Android.Content.PM;
using MideNex.Core.ViewModels;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddCourseActivity : BaseSearchActivity<AddCourseViewModel>
    {
        CustomTextView _title;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.addcourse);

            var courseOverview = FindViewById<CustomRecyclerView>(Resource.Id.addcourse_overview);
            _title = FindViewById<CustomTextView>(Resource.Id.addcourse_title);
            // Nested scrolling is switched off on the course list, so the list does not take part
            // in nested scroll handling itself.
            ViewCompat.SetNestedScrollingEnabled(courseOverview, false);

            SetupToolbar(true);
            SetupStatusBar();
            this.SetSmoothNestedScrolling();

            InitialiseBinding();
        }

        protected void InitialiseBinding()
        {
            var set = this.CreateBindingSet<AddCourseActivity, AddCourseViewModel>();

            // The activity's SearchText is bound to the view model's; the search callbacks below
            // also set ViewModel.SearchText directly.
            set.Bind(this)
               .For(v => v.SearchText)
               .To(vm => vm.SearchText);

            set.Apply();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var result = base.OnCreateOptionsMenu(menu);

            // AddCourse pag we always want to open the search
            _searchItem.ExpandActionView();
            // The close button is hidden here and again in OnSearchTextChanged on each text
            // change, so it stays gone while the user types.
            CloseButton.Visibility = ViewStates.Gone;

            return result;
        }

        protected override void OnSearchTextChanged(string query)
        {
            CloseButton.Visibility = ViewStates.Gone;
            ViewModel.SearchText = query;
        }

        protected override void OnExitSearch()
        {
            // Leaving search closes the whole screen through the view model instead of only
            // clearing the query.
            ViewModel.CloseCommand.Execute();
        }

        protected override void OnSearch(string query)
        {
            ViewModel.SearchText = query;
        }

        protected override void OnCollapseSearch()
        {
            ViewModel.SearchText = string.Empty;
        }

        protected override void OnSearchSet(string query, IMenuItem item)
        {
            // Setting alpha to zero hides the title while keeping its space in the layout.
            _title.Alpha = 0.0f;
        }

        protected override string HintText()
        {
            return ViewModel.HintText;
        }
    }
}
