/*
 * Portrait search screen for adding players, built the same way as the friend search: the search
 * bar opens when the menu is built, and search events set SearchText or run CloseCommand. It also
 * binds ShowPlayerTypePopup, so the soft keyboard is hidden whenever that value is set to true.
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
	public class AddPlayerView : BaseSearchActivity<ViewModels.GolfGo.AddPlayerViewModels.AddPlayerViewModel>
	{
		private CustomTextView _title;
        
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(2131427367);

			var list = FindViewById<CustomRecyclerView>(Resource.Id.list);
			_title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);
			ViewCompat.SetNestedScrollingEnabled(list, false);
			SetupToolbar();
			SetupStatusBar();

			ScrollHelpers.SetSmoothNestedScrolling(this);

		    InitialiseBinding();
        }


		protected void InitialiseBinding()
		{
			var set = this.CreateBindingSet<AddPlayerView, ViewModels.GolfGo.AddPlayerViewModels.AddPlayerViewModel>();
			set.Bind(this).For(c => c.SearchText).To(vm => vm.SearchText);
			set.Bind(this).For(c => c.ShowPlayerTypePopup).To(c => c.ShowPlayerTypePopup);
			set.Apply();

		}

        /// <summary>
        /// Reading this property always gives false. Setting it to true hides the soft keyboard,
        /// and setting it to false does nothing.
        /// </summary>
        public bool ShowPlayerTypePopup { get => false; set{
            if (value)
                UIHelper.HideKeyboard(this);}}
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			var result = base.OnCreateOptionsMenu(menu);

			// The search field is expanded as soon as the menu exists.
			_searchItem.ExpandActionView();

			CloseButton.Visibility = ViewStates.Gone;
			return result;
		}

		/// <summary>
		/// Keeps the close button hidden after every text change and passes the query on as
		/// SearchText.
		/// </summary>
		protected override void OnSearchTextChanged(string query)
		{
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
			_title.Alpha = 0;
		}

		protected override string HintText()
		{
			return ViewModel.HintText;
		}
	}
}
