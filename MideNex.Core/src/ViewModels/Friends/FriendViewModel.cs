/*
 * Shows another member's profile: photo, a subtitle with home club and handicap, and one list
 * entry that leads to their awards. Prepare stores the friend's member id, then Initialize loads
 * the member, the home club if one is set, and the awards, in that order. A ForbiddenException on
 * the awards alone leaves Awards null, so the profile still shows while the awards entry is
 * disabled; any other failure is logged. DataLoaded ends every path as true, which hides the
 * loading indicator and re-evaluates ShowAwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Models;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Achievements.Awards;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Friends
{
    public class FriendViewModel : BaseLoadingViewModel, IMvxViewModel<FriendParameter>
    {
        /// <summary>
        /// Set by Prepare; Initialize needs it to be non-null.
        /// </summary>
        private FriendParameter _friend;

        /// <summary>
        /// The only list entry. UpdateAwardsListItem rewrites its subtitle and arrow whenever
        /// Awards is set.
        /// </summary>
        private MyGameListItemViewModel _awardsListItem;

        private bool _dataLoaded;

        private List<AwardShelf> _awards;

        private Member _profile;

        [MvvmCross.IoC.MvxInject]
        public IAchievementService AchievementService { get; set; }

        [MvvmCross.IoC.MvxInject]
        public IMemberService MemberService { get; set; }

        [MvvmCross.IoC.MvxInject]
        public IClubService ClubService { get; set; }

        public ObservableCollection<MyGameListItemViewModel> ListItems { get; set; } = new ObservableCollection<MyGameListItemViewModel>();

        public MvxAsyncCommand GoToAwardsCommand { get; internal set; }

        /// <summary>
        /// The can-execute rule for GoToAwardsCommand, queried again through RaiseCanExecuteChanged
        /// in UpdateAwardsListItem.
        /// </summary>
        public bool CanNavigateToAwards => Awards != null && Profile != null;

        /// <summary>
        /// Setting false shows the loading indicator and setting true hides it; ShowAwards depends
        /// on this flag too.
        /// </summary>
        public bool DataLoaded
        {
            get => _dataLoaded;
            set
            {
                SetProperty(ref _dataLoaded, value, nameof(DataLoaded));
                ShowLoadingIndicator = !value;
                RaisePropertyChanged(() => ShowAwards);
            }
        }

        public List<AwardShelf> Awards
        {
            get => _awards;
            // Raises no notification of its own: UpdateAwardsListItem raises ShowAwards and
            // refreshes the command state.
            set
            {
                _awards = value;
                UpdateAwardsListItem();
            }
        }

        public Member Profile
        {
            get => _profile;
            set
            {
                // PhotoUrl and SubTitleText are derived from the profile, so they are raised here
                // as well.
                SetProperty(ref _profile, value, nameof(Profile));
                RaisePropertyChanged(() => PhotoUrl);
                RaisePropertyChanged(() => SubTitleText);
            }
        }

        /// <summary>
        /// Has no notifying setter, so Initialize raises SubTitleText itself after setting it.
        /// </summary>
        private MideNex.Shared.Models.Club.Club Club { get; set; }

        public FriendViewModel() : base()
        {
            ShowLoadingIndicator = true;
            Title = "Profiel";
            TrackId = MideNex.Shared.TrackView.VriendenDetail;

            GoToAwardsCommand = new MvxAsyncCommand(async () => await NavigateToAwards(), () => CanNavigateToAwards);

            // The entry shares GoToAwardsCommand, so tapping it navigates only when
            // CanNavigateToAwards is true.
            _awardsListItem = new MyGameListItemViewModel
            {
                Title = "Awards",
                Image = "icon_mijn_spel_prestaties_awards",
                SubTitle = "Bekijk de awards die deze vriend heeft gewonnen",
                SelectCommand = GoToAwardsCommand
            };
            ListItems.Add(_awardsListItem);
        }

        public void Prepare(FriendParameter friend)
        {
            this._friend = friend;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            DataLoaded = false;

            try
            {
                var profile = await MemberService.GetMemberAsync(_friend.MemberId).ConfigureAwait(false);
                Profile = profile;

                // The club is fetched only when a home course id is present; otherwise
                // SubTitleText shows just the handicap.
                if (Profile.HomeCourse.HasValue)
                {
                    var club = await ClubService.GetClubAsync(Profile.HomeCourse.Value).ConfigureAwait(false);
                    Club = club;
                    await RaisePropertyChanged(() => SubTitleText);
                }

                //This gives you an error when you're not allowed to watch this profile than it will return a forbidden and than the awards screen needs te stop executing.
                try
                {
                    var awards = await AchievementService.GetAwardsAsync(_friend.MemberId).ConfigureAwait(false);
                    Awards = awards;
                }
                catch (ForbiddenException e)
                {
                    // A null Awards makes ShowAwards and CanNavigateToAwards false, while the
                    // loaded profile stays visible.
                    LogManager.Warning(e, "Allowed to watch profile,but not the awards");
                    Awards = null;
                }
            }
            catch (Exception e)
            {
                LogManager.Error(e, "FriendViewModel", "Initialize");
            }
            finally
            {
                DataLoaded = true;
            }
            DataLoaded = true;
        }

        /// <summary>
        /// Uses Profile.Id rather than the prepared member id, and puts the first name into the
        /// title shown on the awards screen.
        /// </summary>
        private async Task NavigateToAwards()
        {
            await NavigationService.Navigate<AwardsViewModel, AwardParameter>(new AwardParameter
            {
                MemberId = Profile.Id,
                AlternativeTitle = "Awards van " + Profile.FirstName
            }, null, default).ConfigureAwait(false);
        }

        /// <summary>
        /// Picks the possessive word by gender ("zijn" for male, "haar" for female, "de" otherwise)
        /// and counts only awarded awards across all shelves. For example, one shelf with 2 awarded
        /// and 1 not, plus another with 3 awarded, gives 5. A non-empty shelf list with nothing
        /// awarded still takes the first branch and reads "0 awards". With no Profile the entry is
        /// left untouched, but notifications still fire.
        /// </summary>
        private void UpdateAwardsListItem()
        {
            if (Profile != null)
            {
                string str = "de";
                switch (Profile.Gender)
                {
                    case Shared.Enums.Gender.Male:
                        str = "zijn";
                        break;
                    case Shared.Enums.Gender.Female:
                        str = "haar";
                        break;
                }
                if ((Awards != null) && (Awards.Count > 0))
                {
                    _awardsListItem.SubTitle = string.Format("{0} heeft {1} awards in {2} prijzenkast", Profile.FullName, Awards.Sum((AwardShelf s) => s.Awards.Where((Award a) => a.Awarded).Count()), str);
                    _awardsListItem.ShowBlueArrow = true;
                }
                else
                {
                    _awardsListItem.SubTitle = Profile.FullName + " heeft geen awards in " + str + " prijzenkast";
                    _awardsListItem.ShowBlueArrow = false;
                }
            }

            RaisePropertyChanged(() => ShowAwards);
            GoToAwardsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Falls back to an empty string while no profile is loaded.
        /// </summary>
        public string PhotoUrl => Profile?.PhotoUrl ?? string.Empty;

        public bool ShowAwards => Awards != null && DataLoaded;

        /// <summary>
        /// Without a club the text starts with a line break followed by the handicap line; without
        /// a profile it holds only the club line, or nothing.
        /// </summary>
        public string SubTitleText
        {
            get
            {
                string text = Club != null ? "Homeclub " + Club.Name : string.Empty;
                if (Profile != null)
                {
                    text = text + System.Environment.NewLine + "Handicap " + NumberFormatter.FormatDecimal(Profile.Handicap);
                }
                return text;
            }
        }
    }
}
