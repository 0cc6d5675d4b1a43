/*
 * Provides a portrait course search screen. The search action view is expanded as soon as the menu
 * is created. Each change to the query is written straight to the view model's SearchText, and
 * collapsing the search clears it. Exiting the search runs the view model's CloseCommand. When a
 * search is set, the toolbar title is hidden, and the base class takes its hint text from the view
 * model.
 */
using Android.App;
using AndroidX.Core.View;
using Android.OS;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SelectCourseActivity : BaseSearchActivity<SelectCourseViewModel>
    {
        private CustomTextView _title;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SelectCourseActivity);
            CustomRecyclerView recyclerView = FindViewById<CustomRecyclerView>(Resource.Id.searchResults);
            _title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);

            ViewCompat.SetNestedScrollingEnabled(recyclerView, false);

            SetupToolbar();
            SetupStatusBar();
            this.SetSmoothNestedScrolling();

            InitialiseBinding();
        }

        protected void InitialiseBinding()
        {
            // The activity's SearchText property is bound to the view model's SearchText.
            var set = this.CreateBindingSet<SelectCourseActivity, SelectCourseViewModel>();            
            set.Bind(this).For(v => v.SearchText).To(vm => vm.SearchText);
            set.Apply();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var createMenu = base.OnCreateOptionsMenu(menu);
            // The search field opens expanded right away instead of waiting for a tap. The close
            // button is hidden here and on every text change.
            _searchItem.ExpandActionView();
            CloseButton.Visibility = ViewStates.Gone;
            return createMenu;
        }

        protected override void OnSearchTextChanged(string query)
        {
            // The close button is hidden again on each keystroke. The query is also assigned
            // directly, in addition to the SearchText binding.
            CloseButton.Visibility = ViewStates.Gone;
            ViewModel.SearchText = query;
        }

        protected override void OnExitSearch()
        {
            ViewModel.CloseCommand.Execute();
        }

        protected override void OnSearch(string query)
        {
            ViewModel.SearchText = query;
        }

        protected override void OnCollapseSearch()
        {
            // Collapsing the search resets the query to an empty string, not null.
            ViewModel.SearchText = string.Empty;
        }

        protected override void OnSearchSet(string query, IMenuItem item)
        {
            // The title stays in the layout but becomes fully transparent.
            _title.Alpha = 0;
        }

        protected override string HintText() => ViewModel.HintText;
    }
}
