/*
 * Prepare copies each supplied ranking entry into a RankingFriendViewModel and fills Friends with
 * them. It also sets the title, picks the tracking id from the ranking type and creates the
 * selection command. Selecting a friend opens FriendViewModel with that friend's member id.
 * Prepare must run before FriendSelectedCommand is used, because the command only exists once
 * Prepare has been given a list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MideNex.Models;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.ViewModels.Friends;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    /// <summary>
    /// Shows a friend ranking passed in by the caller; it loads nothing itself.
    /// </summary>
    public class FriendsRankingViewModel : BaseLoadingViewModel, IMvxViewModel<FriendRankingParameter>
    {
        private ObservableCollection<RankingFriendViewModel> _friends;
        private MvxAsyncCommand<RankingFriendViewModel> _friendSelectedCommand;

        /// <summary>
        /// Friends is replaced as a whole rather than changed in place, so this setter's change
        /// notification is what refreshes bound views.
        /// </summary>
        public ObservableCollection<RankingFriendViewModel> Friends
        {
            get => _friends;
            set
            {
                _friends = value;
                RaisePropertyChanged(() => Friends);
            }
        }

        public MvxAsyncCommand<RankingFriendViewModel> FriendSelectedCommand => _friendSelectedCommand;

        public FriendsRankingViewModel()
        {
        }

        public void Prepare(FriendRankingParameter parameter)
        {
            // Without a list nothing is set, including the selection command, so
            // FriendSelectedCommand stays null.
            if (parameter == null || parameter.RankingFriendsList == null)
                return;

            Title = parameter.RankingParameterTitle;

            // The tracked view depends on the ranking type; other types keep the default TrackId.
            if (parameter.RankingType == FriendRankingType.HandicapRanking)
            {
                TrackId = TrackView.MijnspelHandicapVriendenRanking;
            }
            else if (parameter.RankingType == FriendRankingType.BirdyRanking)
            {
                TrackId = TrackView.MijnspelBirdyVriendenRanking;
            }

            if (parameter.RankingFriendsList != null)
            {
                // Fields are copied one for one and the caller's order is kept. Rank is carried as
                // data and is not used for sorting, so the list shows in the order it was passed
                // in.
                var rankingFriendViewModelList = parameter.RankingFriendsList.Select(item => new RankingFriendViewModel
                {
                    FirstName = item.FirstName,
                    MemberId = item.MemberId,
                    PhotoUrl = item.PhotoUrl,
                    Rank = item.Rank,
                    Handicap = item.Handicap
                }).ToList();

                Friends = new ObservableCollection<RankingFriendViewModel>(rankingFriendViewModelList);
            }

            _friendSelectedCommand = new MvxAsyncCommand<RankingFriendViewModel>(ProfileOpen);
        }

        /// <summary>
        /// The item comes from the selection binding on Friends. Its MemberId becomes the only
        /// field of the parameter for the profile screen.
        /// </summary>
        private async Task ProfileOpen(RankingFriendViewModel obj)
        {
            // MemberId is nullable; a friend without one throws here.
            var parameter = new FriendParameter { MemberId = obj.MemberId.Value };

            await NavigationService.Navigate<FriendViewModel, FriendParameter>(parameter, null, default)
                .ConfigureAwait(false);
        }
    }
}
