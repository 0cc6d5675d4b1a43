/*
 * Portrait search screen for cities or courses. The search action view is expanded as soon as the
 * menu is built, and each typed or submitted query is written into the view model's SearchText.
 * The results list chooses item layouts through a city-or-course template selector. The base
 * search activity calls the overridden hooks; the collapse and search-set hooks do nothing here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Com.Clans.Fab;

using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using MideNex.ViewModels.GolfGo;
using MideNex.Droid.TemplateSelectors;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views.GolfGo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SearchCoursesOrCitiesView : BaseSearchActivity<SearchCoursesOrCitiesViewModel>
    {
        
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_golfgo_search_city);
            var _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);
            _recyclerView.ItemTemplateSelector = new GolfGoCityOrCourseTemplateSelector();

            SetupToolbar(true);
            SetupStatusBar();

            ScrollHelpers.SetSmoothNestedScrolling(this);
            InitialiseBinding();
        }

        protected void InitialiseBinding()
        {
            var set = this.CreateBindingSet<SearchCoursesOrCitiesView, SearchCoursesOrCitiesViewModel>();
            // OneWayToSource sends the view's SearchText into the view model but never back, so
            // setting SearchText in the view model does not change the search box.
            set.Bind<SearchCoursesOrCitiesView>(this).For(v => v.SearchText).To(vm => vm.SearchText).OneWayToSource();
            set.Apply();
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var result = base.OnCreateOptionsMenu(menu);

            (_searchItem).ExpandActionView();

            CloseButton.Visibility = ViewStates.Gone;
            
            return result;
        }

        protected override string HintText()
        {
            return ViewModel.HintText;
        }

        /// <summary>
        /// A submitted query and a typed one both end in the same view model property, so either
        /// one drives the search.
        /// </summary>
        protected override void OnSearch(string query)
        {
            ViewModel.SearchText = query;
        }

        protected override void OnSearchTextChanged(string query)
        {
            // The close button is hidden on every text change as well as in OnCreateOptionsMenu,
            // which keeps it gone while the user types.
            CloseButton.Visibility = ViewStates.Gone;
            ViewModel.SearchText = query;
        }

        protected override void OnCollapseSearch()
        {
            

        }

        protected override void OnSearchSet(string query, IMenuItem item)
        {
        }

    }
}
