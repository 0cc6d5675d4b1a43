/*
 * Base of the marker search screens. OnCreate lets the subclass set its layout, then sets up the
 * toolbar with a back arrow, the status bar and nested scrolling before binding. The search
 * callbacks write the query into the view model's SearchText, and leaving the search runs
 * CloseCommand.
 */
using Android.OS;
using Android.Views;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    /// <summary>
    /// Base of the marker search screens. The search opens at once, and leaving it closes the
    /// screen.
    /// </summary>
    public abstract class BaseMarkerSearchActivity<TViewModel> : BaseSearchActivity<TViewModel> where TViewModel : BaseMarkerViewModel
    {
        protected CustomTextView _title;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // SetContent must come first, because SetupToolbar looks up the toolbar in the layout
            // it sets.
            SetContent();
            SetupToolbar(true);
            SetupStatusBar();
            ScrollHelpers.SetSmoothNestedScrolling(this);

            InitialiseBinding();
        }

        /// <summary>
        /// Sets the layout and finds _title.
        /// </summary>
        protected abstract void SetContent();

        protected virtual void InitialiseBinding()
        {
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var result = base.OnCreateOptionsMenu(menu);

            // Expanding the search item as soon as the menu is built opens the search field at
            // once.
            _searchItem.ExpandActionView();
            CloseButton.Visibility = ViewStates.Gone;
            return result;
        }

        protected override void OnSearchTextChanged(string query)
        {
            // The close button is hidden on each text change as well as when the menu is built.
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
            ViewModel.SearchText = string.Empty;
        }

        protected override void OnSearchSet(string query, IMenuItem item)
        {
            // Alpha 0 makes the title invisible while it keeps its place in the layout.
            _title.Alpha = 0;
        }

        protected override string HintText()
        {
            return ViewModel.HintText;
        }
    }
}
