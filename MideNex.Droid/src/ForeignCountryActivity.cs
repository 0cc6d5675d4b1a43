/*
 * Portrait country picker with a search bar. OnCreate sets the layout, prepares the toolbar and
 * status bar, and binds the view's SearchText to the view model. Search events from the base
 * activity then flow into SelectCountryViewModel: typing or submitting sets SearchText, collapsing
 * clears it, and exiting runs CloseCommand.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MvvmCross.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForeignCountryActivity : BaseSearchActivity<MideNex.ViewModels.Golf.Foreign.SelectCountryViewModel>
    {
        /// <summary>
        /// Toolbar title, hidden once a search is set.
        /// </summary>
        CustomTextView _title;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.foreign_country_activity);
            _title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);

            SetupToolbar();
            SetupStatusBar();

            ScrollHelpers.SetSmoothNestedScrolling(this);

            InitialiseBinding();
        }

        protected void InitialiseBinding()
        {
            var set = this.CreateBindingSet<ForeignCountryActivity, MideNex.ViewModels.Golf.Foreign.SelectCountryViewModel>();
            set.Bind(this).For(c => c.SearchText).To(vm => vm.SearchText);
            set.Apply();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var result = base.OnCreateOptionsMenu(menu);

            // The search field starts expanded, with its close button hidden.
            _searchItem.ExpandActionView();

            CloseButton.Visibility = ViewStates.Gone;
            return result;
        }

        /// <summary>
        /// Each text change hides the close button again before passing the query on.
        /// </summary>
        protected override void OnSearchTextChanged(string query)
        {
            CloseButton.Visibility = ViewStates.Gone;

            ViewModel.SearchText = query;
        }

        /// <summary>
        /// Leaving search runs the view model's CloseCommand rather than only collapsing the field.
        /// </summary>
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
            ViewModel.SearchText = string.Empty;
        }

        protected override void OnSearchSet(string query, IMenuItem item)
        {
            // Alpha 0 hides the title without removing its space in the toolbar.
            _title.Alpha = 0;
        }

        protected override string HintText()
        {
            return ViewModel.HintText;
        }
    }
}
