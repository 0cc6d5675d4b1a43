/*
 * A portrait activity that opens straight into search mode and forwards the toolbar query to its
 * view model's SearchText. OnCreate inflates the layout, turns off nested scrolling on the player
 * list, sets up the toolbar and status bar, then binds SearchText. Hooks overridden from the base
 * search activity work as follows: typing and submitting set SearchText, collapsing clears it,
 * leaving search runs the view model's CloseCommand, and setting a query hides the title. The menu
 * hook expands the search item at once and hides its close button.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MideNex.Common.Extensions;
using MideNex.Droid.Controls;
using MideNex.Shared.Models;
using MideNex.ViewModels.GolfGo.AddPlayerViewModels;
using MvvmCross.Binding.BindingContext;
using Plugin.CurrentActivity;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ForeignScoreCardAddMarkerView : BaseSearchActivity<ForeignScoreCardAddMarkerViewmodel>
    {
        private CustomTextView _title;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
             SetContentView(Resource.Layout.ForeignScoreCardAddMarkerView);
            var memberView = FindViewById<CustomRecyclerView>(Resource.Id.recyclerViewPlayers);
            _title = FindViewById<CustomTextView>(Resource.Id.txtTitle);

            // With nested scrolling off, the list no longer scrolls on its own and moves with the
            // layout's outer scrolling container instead.
            ViewCompat.SetNestedScrollingEnabled(memberView, false);
            SetupToolbar(true);
            SetupStatusBar();
            ScrollHelpers.SetSmoothNestedScrolling(this);
            // Binding comes after base.OnCreate, which in MvvmCross attaches the view model the
            // binding set targets.
            InitialiseBinding();
        }

        protected void InitialiseBinding()
        {
            var bindingSet = this.CreateBindingSet<ForeignScoreCardAddMarkerView, ForeignScoreCardAddMarkerViewmodel>();
            bindingSet.Bind(this).For(v => v.SearchText).To(vm => vm.SearchText);
            bindingSet.Apply();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The base result is kept and returned, so the menu shows as the base decided.
            var baseValue = base.OnCreateOptionsMenu(menu);
            _searchItem.ExpandActionView();
            CloseButton.Visibility = ViewStates.Gone;
            return baseValue;
        }
        protected override void OnSearchTextChanged(string query)
        {
            // Keeps the close button hidden while the text changes, as in OnCreateOptionsMenu.
            CloseButton.Visibility = ViewStates.Gone;
            ViewModel.SearchText = query;
        }

        protected override void OnExitSearch()
        {
            ViewModel.CloseCommand.Execute(null);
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
            // Alpha 0 hides the title but keeps its space in the layout, so the toolbar does not
            // shift.
            _title.Alpha = 0;
        }

        protected override string HintText()
        {
            return ViewModel.HintText;
        }
    }
}
