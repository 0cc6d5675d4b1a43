/*
 * Lists the signed-in member's friends and lets the user open a friend's profile, add a friend
 * through the share screen, or remove one after confirming. Resume reloads the list through
 * AsyncResume and LoadFriends, which map the service results into FriendListItem entries and set
 * the visibility flags. ShowContent gates the two visibility setters: while it is false, both
 * ShowFriendsList and ShowNoFriendsItem are forced to false, so ShowContent has to be set before
 * them. Removal updates the list first and puts the earlier copy back if the service call fails.
 */
using MideNex.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MideNex.Common;
using MideNex.Helpers;
using MideNex.Models;
using MideNex.Shared;
using MideNex.Shared.Interfaces;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MideNex.Shared.Interfaces.Services;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Friends
{
    public class FriendsViewModel : BaseLoadingViewModel, IFriendsHostChildViewModel
    {
        /// <summary>
        /// Static, so the title can be read without an instance.
        /// </summary>
        public static string StaticTitle { get; private set; } = "Vrienden";

        private ObservableCollection<FriendListItem> _friends;

        private bool _showNoFriendsItem;

        private bool _showFriendsList;

        private string _addFriendButtonText;

        private string _noFriendsText;

        [MvvmCross.IoC.MvxInjectAttribute]
        public IFriendService FriendService { get; set; }

        public MvvmCross.ViewModels.MvxNotifyTask ResumeNotifier { get; set; }

        public MvvmCross.Commands.IMvxCommand AddFriendCommand
        {
            get;
            private set;
        }

        public MvvmCross.Commands.MvxCommand<FriendListItem> RemoveFriendCommand
        {
            get;
            private set;
        }

        public MvvmCross.Commands.MvxCommand<FriendListItem> RemoveFriendWithWarningCommand
        {
            get;
            private set;
        }

        public MvvmCross.Commands.MvxAsyncCommand<FriendListItem> ProfileOpenCommand
        {
            get;
            private set;
        }

        public FriendsViewModel() : base()
        {
            Title = StaticTitle;
            TrackId = MideNex.Shared.TrackView.VriendenMijnvrienden;

            AddFriendButtonText = "Voeg toe";
            NoFriendsText = "Je hebt nog geen vrienden.";
            AddFriendCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await NavigateToShareFriend(), null, false);
            // Removes the friend from the list before calling the service, so the row disappears
            // at once. A new collection replaces Friends rather than being changed in place, so
            // the view gets a single Friends change notification. The lambda is async inside a
            // plain MvxCommand, so its try/catch is the only thing that handles a failed call.
            RemoveFriendCommand = new MvvmCross.Commands.MvxCommand<FriendListItem>(async(friend) =>
            {
                // The copy is taken before the try so that the catch can put the list back exactly
                // as it was.
                var friendsBeforeRemoval = new ObservableCollection<FriendListItem>(Friends);
                try
                {
                    ObservableCollection<FriendListItem> friends = new ObservableCollection<FriendListItem>(Friends);
                    friends.Remove(friend);
                    Friends = friends;
                    // ShowContent is set first, because the two flag setters discard their value
                    // while it is false.
                    ShowContent = true;
                    ShowFriendsList = Friends.Any();
                    ShowNoFriendsItem = !Friends.Any();
                    // Removes the friend from the list of the member stored in Settings.
                    await FriendService.RemoveFriendAsync(Settings.MemberId, friend.Id);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, "FriendsViewModel", "_removeFriendCommand");
                    // Restores the earlier list and flags, then tells the user the friend could
                    // not be removed.
                    Friends = friendsBeforeRemoval;
                    ShowContent = true;
                    ShowFriendsList = Friends.Any();
                    ShowNoFriendsItem = !Friends.Any();
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert($"Het is door een onbekende fout op dit moment niet mogelijk om {friend.FullName} uit je vriendenlijst te verwijderen. Probeer het later nog eens", async() => { }, "Er is een fout opgetreden", "OK");
                }
            });

            // Removal runs only when the user confirms; cancel passes no action, so nothing
            // happens.
            RemoveFriendWithWarningCommand = new MvvmCross.Commands.MvxCommand<FriendListItem>((obj) =>
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Confirm("Weet u zeker dat u " + obj.FullName + " verwijderen?", () =>
                {
                    RemoveFriendCommand.Execute(obj);
                }, null, "OK", "Cancel");
            });

            ProfileOpenCommand = new MvvmCross.Commands.MvxAsyncCommand<FriendListItem>(async (obj) => await ProfileOpen(obj), null, false);
        }

        private async System.Threading.Tasks.Task ProfileOpen(FriendListItem obj)
        {
            // Opens FriendViewModel by type. Its Prepare receives this friend's Id as MemberId.
            await NavigationService.Navigate<FriendParameter>(typeof(MideNex.ViewModels.Friends.FriendViewModel), new FriendParameter() { MemberId = obj.Id }, null, default).ConfigureAwait(false);
        }

        private async System.Threading.Tasks.Task NavigateToShareFriend()
        {
            await NavigationService.Navigate<ShareFriendViewModel>(null, default).ConfigureAwait(false);
        }

        /// <summary>
        /// Fires the reload as an MvxNotifyTask without awaiting it, so Resume returns at once.
        /// </summary>
        public void Resume()
        {
            MvvmCross.ViewModels.MvxNotifyTask.Create(async () =>
            {
                await AsyncResume(Settings.MemberId);
            }, null);
        }

        /// <summary>
        /// Clears every flag and shows the loading text before loading. The indicator and text are
        /// cleared only when ShowContent came back true; on failure LoadFriends has already turned
        /// the indicator off and set the error text, which must stay.
        /// </summary>
        internal async Task AsyncResume(int memberId)
        {
            Friends = null;
            ShowContent = false;
            ShowNoFriendsItem = false;
            ShowFriendsList = false;
            InformationText = "Je vrienden worden opgehaald...";
            ShowLoadingIndicator = true;
            await LoadFriends(memberId).ConfigureAwait(false);
            if (ShowContent)
            {
                ShowLoadingIndicator = false;
                InformationText = string.Empty;
            }
        }

        /// <summary>
        /// A null result from the service becomes an empty collection, which shows the no-friends
        /// item. Any exception hides both the list and that item and shows an error text instead.
        /// </summary>
        public async Task LoadFriends(int memberId)
        {
            try
            {
                var friends = await FriendService.GetFriendsAsync(memberId);
                var collection = new ObservableCollection<FriendListItem>();
                if (friends != null)
                {
                    foreach (var friend in friends)
                    {
                        collection.Add(new FriendListItem
                        {
                            FullName = friend.FullName,
                            Id = friend.Id,
                            PhotoUrl = friend.PhotoUrl,
                            City = friend.City,
                            HomeCourse = friend.HomeCourse
                        });
                    }
                }

                Friends = collection;
                ShowContent = true;
                ShowFriendsList = Friends.Any();
                ShowNoFriendsItem = !Friends.Any();
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "FriendsViewModel", "LoadFriends");
                ShowContent = false;
                ShowFriendsList = false;
                ShowNoFriendsItem = false;
                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetFriends);
            }
        }

        public ObservableCollection<FriendListItem> Friends
        {
            get => _friends;
            set
            {
                _friends = value;
                RaisePropertyChanged(() => Friends);
            }
        }

        public bool ShowNoFriendsItem
        {
            get => _showNoFriendsItem;
            set
            {
                // The value is kept only while ShowContent is true; the change is raised either
                // way.
                if (ShowContent)
                {
                    _showNoFriendsItem = value;
                }
                else
                {
                    _showNoFriendsItem = false;
                    
                }
                RaisePropertyChanged(() => ShowNoFriendsItem);
                
            }
        }

        public bool ShowFriendsList
        {
            get => _showFriendsList;
            set
            {
                // The same ShowContent gate as ShowNoFriendsItem: while content is hidden the list
                // stays hidden too.
                if (ShowContent)
                {
                    _showFriendsList = value;
                }
                else
                {
                    _showFriendsList = false;
                    
                }
                RaisePropertyChanged(() => ShowFriendsList);
                
            }
        }

        public string AddFriendButtonText
        {
            get => _addFriendButtonText;
            set
            {
                _addFriendButtonText = value;
                RaisePropertyChanged(() => AddFriendButtonText);
            }
        }

        public string NoFriendsText
        {
            get => _noFriendsText;
            set
            {
                _noFriendsText = value;
                RaisePropertyChanged(() => NoFriendsText);
            }
        }
    }
}
