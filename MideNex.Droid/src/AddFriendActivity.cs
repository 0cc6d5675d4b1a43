/*
 * Portrait search screen for adding friends. The search bar is expanded as soon as the menu is
 * built, and each search event from the base search activity becomes a change to the view model's
 * SearchText or a run of its CloseCommand.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
	public class AddFriendActivity : BaseSearchActivity<AddFriendViewModel>
	{
		private CustomTextView _title;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(2131427359);

			var list = FindViewById<CustomRecyclerView>(Resource.Id.list);
			_title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);
			// The list itself takes no part in nested scrolling.
			ViewCompat.SetNestedScrollingEnabled(list, false);
			SetupToolbar();
			SetupStatusBar();

			ScrollHelpers.SetSmoothNestedScrolling(this);

			InitialiseBinding();
		}

		protected void InitialiseBinding()
		{
			var set = this.CreateBindingSet<AddFriendActivity, AddFriendViewModel>();
			set.Bind(this).For(c => c.SearchText).To(vm => vm.SearchText);
			set.Apply();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			var result = base.OnCreateOptionsMenu(menu);

			// Opening the search field at once lets the user type straight away, without first
			// tapping a search icon.
			_searchItem.ExpandActionView();
            
            CloseButton.Visibility = ViewStates.Gone;
			return result;
		}

        protected override void OnSearchTextChanged(string query)
        {				CloseButton.Visibility = ViewStates.Gone;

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
			// Collapsing the search empties SearchText instead of keeping the last query.
			ViewModel.SearchText = string.Empty;
		}

		protected override void OnSearchSet(string query, IMenuItem item)
		{
			// Alpha 0 hides the title but leaves its space in the layout.
			_title.Alpha = 0;
		}

		protected override string HintText()
		{
			return ViewModel.HintText;
		}
	}
}
