/*
 * A search-result row for adding a friend that turns one FriendStatus into three visibility flags
 * for the view, plus a loading flag that hides all three while an invite runs. Setting Status
 * recomputes the flags through PostStatusUpdate. InviteCommand sends the request through the
 * injected IFriendService, then sets Status to pending on success. On failure it logs, shows an
 * alert and restores the flags for the unchanged status. Id, FullName and the other profile fields
 * come from FriendListItem and must be filled in before the command runs.
 */
using System;
using System.Linq.Expressions;
using MideNex.Core.Interfaces;
using MideNex.Shared;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    /// <summary>
    /// A component of:
    /// - AddFriendViewModel
    /// </summary>
    public class AddFriendListItem : FriendListItem
    {
        /// <summary>
        /// Supplied through the constructor; AddFriendViewModel builds items through the IoC
        /// container, so this is resolved there.
        /// </summary>
        private readonly IFriendService _friendService;

        private string _addButtonText;
        private string _invitedText;
        private FriendStatus _status;
        private bool _showAddButton;
        private bool _showInvitedText;
        private bool _showAlreadyFriendsImage;
        private bool _showLoadingIndicator;

        public AddFriendListItem(IFriendService friendService)
        {
            _friendService = friendService;

            AddButtonText = "Voeg toe";
            InvitedText = "Uitgenodigd";

            // MvxCommand takes an Action, so this async lambda runs as async void and its
            // exceptions must be caught inside; nothing reaches the caller.
            _inviteCommand = new MvxCommand(
                async () =>
                {
                    try
                    {
                        ShowLoadingIndicator = true;
                        await _friendService.AddFriendAsync(Helpers.Settings.MemberId, this.Id);
                        // Status is set before the loading flag is cleared: the Status setter
                        // shows the invited text, and clearing ShowLoadingIndicator afterwards
                        // does not hide it again.
                        Status = FriendStatus.FriendRequestPending;
                        ShowLoadingIndicator = false;
                    }
                    catch (Exception e)
                    {
                        var logger = Mvx.IoCProvider.Resolve<Shared.Interfaces.ILogger>();
                        logger.Error(e, nameof(AddFriendListItem), $"{nameof(_inviteCommand)}");
                        var userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                        userInteraction.Alert(
                            $"Het is door een onbekende fout op dit moment niet mogelijk om {FullName} uit te nodigen om vrienden te worden. Probeer het later nog eens",
                            async () => {}, "Er is een fout opgetreden", "OK");
                        ShowLoadingIndicator = false;
                        // Needed because turning the loading flag off does not bring back the
                        // hidden add button; recomputing from the unchanged Status, e.g.
                        // NotFriends, shows it again.
                        PostStatusUpdate();
                    }
                });
        }

        public string AddButtonText
        {
            get { return _addButtonText; }
            set
            {
                _addButtonText = value;
                RaisePropertyChanged(() => AddButtonText);
            }
        }

        public string InvitedText
        {
            get { return _invitedText; }
            set
            {
                _invitedText = value;
                RaisePropertyChanged(() => InvitedText);
            }
        }

        public FriendStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
                // Every assignment, even of the same value, recomputes the three visibility flags.
                PostStatusUpdate();
            }
        }

        /// <summary>
        /// Each flag matches one status value, so at most one is true; e.g. FriendRequestPending
        /// gives false, true, false.
        /// </summary>
        private void PostStatusUpdate()
        {
            ShowAddButton = Status == FriendStatus.NotFriends;
            ShowInvitedText = Status == FriendStatus.FriendRequestPending;
            ShowAlreadyFriendsImage = Status == FriendStatus.Friends;
        }

        public bool ShowAddButton
        {
            get { return _showAddButton; }
            set
            {
                _showAddButton = value;               
                RaisePropertyChanged(() => ShowAddButton);
            }
        }

        public bool ShowInvitedText
        {
            get { return _showInvitedText; }
            set
            {
                _showInvitedText = value;
                RaisePropertyChanged(() => ShowInvitedText);
            }
        }

        public bool ShowAlreadyFriendsImage
        {
            get { return _showAlreadyFriendsImage; }
            set
            {
                _showAlreadyFriendsImage = value;
                RaisePropertyChanged(() => ShowAlreadyFriendsImage);
            }
        }

        public bool ShowLoadingIndicator
        {
            get { return _showLoadingIndicator; }
            set
            {
                _showLoadingIndicator = value;
                RaisePropertyChanged(() => ShowLoadingIndicator); 
                // Only turning the indicator on has a side effect; turning it off leaves the three
                // flags hidden until Status is set or PostStatusUpdate runs.
                if (ShowLoadingIndicator)
                {
                    ShowAddButton = false;
                    ShowInvitedText = false;
                    ShowAlreadyFriendsImage = false;
                }
            }
        }

        private IMvxCommand _inviteCommand;
        public IMvxCommand InviteCommand
        {
            get { return _inviteCommand; }
        }
    }
}
