/*
 * Each row view model carries its own async command: one opens the member search screen, and the
 * other records an invite event and then opens the platform share sheet with a text, link and
 * title. RowSelectedByObject only runs the chosen row's command, so a view can bind either to each
 * row or to list selection with the same result. ListItems is filled once, in the constructor.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Shared;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace MideNex
{
	/// <summary>
	/// Fixed two-row menu: search members in the app, or share an app invite.
	/// </summary>
	public class ShareFriendViewModel : BaseViewModel
	{
		private ObservableCollection<ShareFriendListItemViewModel> _listItems;
		
		private MvxCommand<ShareFriendListItemViewModel> _rowSelectedByObject;
        private ShareFriendListItemViewModel _addFriendListItem;
        private ShareFriendListItemViewModel _shareListItem;

        public ShareFriendViewModel ()
		{
            Title = "Vriend toevoegen";
            TrackId = Shared.TrackView.VriendenToevoegen;
            // The row commands use injected services such as NavigationService only when they run,
            // not while being built here.
            _addFriendListItem = new ShareFriendListItemViewModel() { Title = "Zoek binnen deze app", Image = "icon_search_friend", SelectCommand = new MvxAsyncCommand(NavigateToAddFriend) };
            _shareListItem = new ShareFriendListItemViewModel() { Title = "Uitnodigen voor deze app", Image = "icon_share_app_with_friend", SelectCommand = new MvxAsyncCommand(ShareAppToFriend) };
            ListItems = new ObservableCollection<ShareFriendListItemViewModel>() { _addFriendListItem, _shareListItem };

            _rowSelectedByObject = new MvxCommand<ShareFriendListItemViewModel>(
				(selectedItem) =>
				{
                    // Each row carries its own command, so this just forwards the selection.
                    selectedItem.SelectCommand.Execute();
                });

        }

        private async Task ShareAppToFriend()
        {
            // Tracked before sharing, so the event is counted even if the share sheet fails or is
            // cancelled.
            await Shared.Helpers.TrackerHelper.Tracker.TrackEvent("invite_friend", "", null);
            try
            {
                var text = "Heb jij de Birdie app al? Je kunt hem hier downloaden";
                var link = "https://www.birdie-app.example/app";
                var title = "Uitnodigen voor deze app";

                // Share.RequestAsync from Xamarin.Essentials takes these three values and lets the
                // user pick the target app.
                var request = new ShareTextRequest
                {
                    Title = title,
                    Text = text,
                    Uri = link
                };
                // Errors from the share sheet are logged, not shown to the user.
                await Share.RequestAsync(request).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                // The row field name is passed as the method label, so log entries point at the
                // share row.
                LogManager.Error(e, nameof(ShareFriendViewModel), "_shareListItem");
            }
        }

        private async Task NavigateToAddFriend()
        {
            // Nothing follows this await, so running the continuation off the UI thread has no
            // effect.
            await NavigationService.Navigate<AddFriendViewModel>().ConfigureAwait(false);
        }

        public ObservableCollection<ShareFriendListItemViewModel> ListItems
		{
			get { return _listItems; }
			// Unlike SetProperty, this raises a change even when the same collection is assigned
			// again.
			set
			{
				_listItems = value;
				RaisePropertyChanged(() => ListItems);
			}
		}

		public MvxCommand<ShareFriendListItemViewModel> RowSelectedByObject
		{
			get { return _rowSelectedByObject; }
		}
	}
}
