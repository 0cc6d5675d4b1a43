/*
 * Loads the member's profile and handicap ranking and turns them into bindable display state: a
 * handicap text, a friends entry shown apart from the list, and one list row per populated group.
 * Initialize runs the base initialization, then fetches the profile and then the ranking.
 * Assigning HandicapRanking raises MyHandicap and rebuilds ListItems, and Initialize fills the
 * friends fields afterwards. The loading indicator and information text wrap the fetch and are
 * cleared in the finally block. Two commands, created once in the constructor, open an explanation
 * page and the friends breakdown.
 */
namespace MideNex
{
    using System;
    using System.Threading.Tasks;

    using MideNex.Core.ViewModels;
    using MideNex.Helpers;
    using MideNex.PresentationHints;
    using MideNex.Shared;
    using MideNex.Shared.Enums;
    using MideNex.Shared.Extensions;
    using MideNex.Shared.Interfaces;
    using MideNex.Shared.Interfaces.Services;
    using MideNex.Shared.Models;
    using MideNex.Shared.Models.Achievements;

    using MvvmCross.Commands;
    using MvvmCross.IoC;

    /// <summary>
    /// Shows the golfer's handicap and where it ranks, broken down by friends and by other groups,
    /// in the same layout as the birdie ranking.
    /// </summary>
    public class HandicapRankingViewModel : BaseRankingViewModel
    {
        #region Fields

        /// <summary>
        /// Heading shown above the handicap value. Only the constructor sets it.
        /// </summary>
        private string _myHandicapHeadingText;
        /// <summary>
        /// Backing field for Profile. The HandicapRanking setter reads its City, Province, Gender
        /// and BirthDate to label rows.
        /// </summary>
        private Profile _profile;
        /// <summary>
        /// The friends fields below are written only by Initialize, after the ranking has been
        /// assigned.
        /// </summary>
        private string _friendsTitle;
        private int _friendsRanking;
        private string _friendsTotal;
        private string _friendsImage;
        private bool _friendsShow;

        /// <summary>
        /// Stays null until Initialize assigns it. MyHandicap and NavigateToFriendsRanking read it.
        /// </summary>
        private HandicapRanking _handicapRanking;

        /// <summary>
        /// Both command fields are assigned once in the constructor and exposed through read-only
        /// properties.
        /// </summary>
        private IMvxCommand _infoCommand;

        private IMvxCommand _friendsRankingCommand;

        #endregion

        #region Injects
        /// <summary>
        /// Filled by MvvmCross property injection after construction, so it can be used in
        /// Initialize but not in the constructor.
        /// </summary>
        [MvxInject]
        public IAchievementService AchievementService { get; set; }

        [MvxInject]
        public IAccountService AccountService { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets only fixed display state here. No service is called until Initialize.
        /// </summary>
        public HandicapRankingViewModel()
        {
            // This Title also becomes the heading of the friends screen, through
            // NavigateToFriendsRanking.
            Title = "Handicap Ranking";
            TrackId = TrackView.PrestatiesHandicapranking;

            MyHandicapHeadingText = "Mijn ranking op basis van mijn handicap";
            // The friends entry starts hidden until Initialize finds a friends group with members.
            FriendsShow = false;

            // Creating the commands once means bindings keep the same instances for the view
            // model's lifetime.
            _friendsRankingCommand = new MvxAsyncCommand(NavigateToFriendsRanking);
            _infoCommand = new MvxAsyncCommand(NavigateToContentPage);
        }
        #endregion


        #region Methods

        /// <summary>
        /// Runs the loading sequence once. The steps must stay in this order: base, profile,
        /// ranking, friends.
        /// </summary>
        public override async Task Initialize()
        {
            // Unlike the birdie screen, the base initialization runs first, before the loading
            // state is shown.
            await base.Initialize();
            // The try covers only the fetch and mapping. An exception from base.Initialize is not
            // caught by this block.
            try
            {
                ShowLoadingIndicator = true;
                InformationText = "De rankings worden opgehaald...";
                // Profile must be loaded before HandicapRanking is assigned, because the
                // HandicapRanking setter uses the profile fields for the city, province and age
                // rows.
                Profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);

                // The profile is looked up by MemberGuidId, but the ranking is looked up by
                // MemberId.
                HandicapRanking = await AchievementService.GetHandicapRankingAsync(Settings.MemberId);

                // The null-conditional only covers the friends check. A null ranking has already
                // failed in the HandicapRanking setter, which reads HandicapCategory without a
                // null check, and that ends in the catch block.
                if (HandicapRanking?.Friends != null && HandicapRanking.Friends.Total > 0)
                {
                    // Label for the friends entry. The rank is bound separately through
                    // FriendsRanking.
                    FriendsTitle = "Vrienden";
                    FriendsRanking = HandicapRanking.Friends.Rank;
                    // Only the "of" part is built here. For example, a friends total of 8 gives
                    // "van 8".
                    FriendsTotal = $"van {HandicapRanking.Friends.Total}";
                    FriendsImage = "icon_mijn_spel_ranking_vrienden";
                    FriendsShow = true;
                }
                else
                {
                    // Hides the entry when the friends group is missing or has no members.
                    FriendsShow = false;
                }
            }
            catch (Exception ex)
            {
                // Logs with the class and method names. Properties set before the throw keep their
                // values, so a loaded Profile stays set after a failed ranking fetch.
                LogManager.Error(ex, "HandicapRankingViewModel", "Initialize");
                ShowErrorMessage = true;
            }
            finally
            {
                // Runs on success and on failure, so the loading state never stays on.
                ShowLoadingIndicator = false;
                InformationText = string.Empty;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a fixed Dutch explanation page. Paragraphs are separated by "\r\n\r\n" inside the
        /// Text string.
        /// </summary>
        private async Task NavigateToContentPage()
        {
            // ConfigureAwait(false) is harmless here because nothing runs after the await.
            await NavigationService.Navigate(typeof(ContentPageViewModel),
                new ContentPageParameter
                    {
                        Title = "Over de Handicap Ranking",
                        Text =
                            "Deze ranking komt tot stand door jouw handicapgegevens te vergelijken met die van alle golfers in Nederland die geregistreerd staan bij de Landelijke Sportbond (LSB) en een actieve handicapregistratie hebben."
                            + "\r\n\r\n" + "De gegevens proberen we zo actueel mogelijk te houden, maar zijn deels afhankelijk van de koppeling tussen de golfclub waar je lid bent en de LSB." + "\r\n\r\n"
                            + "Heb je vragen over je actuele handicap, informeer dan bij jouw golfclub."
                    }).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads HandicapRanking.RankingInFriends when the command runs, not when it is created.
        /// </summary>
        private async Task NavigateToFriendsRanking()
        {
            // Passes the friends breakdown with this screen's Title and marks it as a handicap
            // ranking for the friends screen.
            await NavigationService.Navigate(typeof(FriendsRankingViewModel), new FriendRankingParameter(HandicapRanking.RankingInFriends, Title, FriendRankingType.HandicapRanking)).ConfigureAwait(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the friends properties, this setter raises PropertyChanged on every assignment,
        /// even when the value is the same.
        /// </summary>
        public string MyHandicapHeadingText
        {
            get => _myHandicapHeadingText;
            set
            {
                _myHandicapHeadingText = value;
                RaisePropertyChanged(() => MyHandicapHeadingText);
            }
        }

        /// <summary>
        /// Display text for the handicap. It is a blank space before any data, "-" with no
        /// handicap, "BP" for a beginner handicap, and otherwise the formatted number.
        /// </summary>
        public string MyHandicap
        {
            get
            {
                // The null check comes first, so HandicapClassification is only read from a loaded
                // ranking.
                if (HandicapRanking == null)
                {
                    return " ";
                }

                if (HandicapRanking.HandicapClassification == Shared.HandicapClassification.CertificateOfMembership)
                {
                    return "-";
                }

                if (HandicapRanking.HandicapClassification == Shared.HandicapClassification.CoursePermission)
                {
                    return "BP";
                }

                // Any classification other than the two above falls through to the numeric
                // handicap, formatted by NumberFormatter.
                return NumberFormatter.FormatDecimal(HandicapRanking.Handicap);
            }
        }

        /// <summary>
        /// Setting Profile does not rebuild ListItems. Row titles take the profile values that were
        /// current when HandicapRanking was assigned.
        /// </summary>
        public Profile Profile
        {
            get => _profile;
            set
            {
                _profile = value;
                RaisePropertyChanged(() => Profile);
            }
        }

        /// <summary>
        /// The friends properties use SetProperty, which raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public string FriendsTitle
        {
            get => _friendsTitle;
            set => SetProperty(ref _friendsTitle, value);
        }

        public int FriendsRanking
        {
            get => _friendsRanking;
            set => SetProperty(ref _friendsRanking, value);
        }

        public string FriendsTotal
        {
            get => _friendsTotal;
            set => SetProperty(ref _friendsTotal, value);
        }

        public string FriendsImage
        {
            get => _friendsImage;
            set => SetProperty(ref _friendsImage, value);
        }

        /// <summary>
        /// Controls whether the friends entry is visible. The constructor sets it to false, and
        /// Initialize sets it to true only for a friends group with members.
        /// </summary>
        public bool FriendsShow
        {
            get => _friendsShow;
            set => SetProperty(ref _friendsShow, value);
        }

        public HandicapRanking HandicapRanking
        {
            get => _handicapRanking;
            set
            {
                // The field is stored before any change is raised, so listeners reading
                // HandicapRanking or MyHandicap see the new value.
                _handicapRanking = value;
                RaisePropertyChanged(() => HandicapRanking);
                // MyHandicap is derived from HandicapRanking and has no setter, so its change must
                // be raised here for the view to update.
                RaisePropertyChanged(() => MyHandicap);

                // Rows are rebuilt in a fixed order, each only when its group exists and has at
                // least one member.
                var listItems = new System.Collections.ObjectModel.ObservableCollection<RankingListItemViewModel>();

                // A group with Total 0 gets no row. For example, if only Club and Overall have
                // members, the list holds two rows: "Clubleden" and then "Nederlandse golfers".
                if (HandicapRanking.HandicapCategory != null && HandicapRanking.HandicapCategory.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = "Handicap-categorie",
                                          Ranking = HandicapRanking.HandicapCategory.Rank,
                                          Total = HandicapRanking.HandicapCategory.Total,
                                          Image = "icon_mijn_spel_ranking_handicap_categorie"
                                      });
                }

                if (HandicapRanking.Club != null && HandicapRanking.Club.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = "Clubleden",
                                          Ranking = HandicapRanking.Club.Rank,
                                          Total = HandicapRanking.Club.Total,
                                          Image =  "icon_mijn_spel_ranking_club"
                                      });
                }

                // The row is labelled with the member's own city from Profile, not with a name
                // from the ranking.
                if (HandicapRanking.City != null && HandicapRanking.City.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = Profile.City,
                                          Ranking = HandicapRanking.City.Rank,
                                          Total = HandicapRanking.City.Total,
                                          Image =  "icon_mijn_spel_ranking_plaats"
                                      });
                }

                // Likewise, the province row takes its title from Profile.Province.
                if (HandicapRanking.Province != null && HandicapRanking.Province.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = Profile.Province,
                                          Ranking = HandicapRanking.Province.Rank,
                                          Total = HandicapRanking.Province.Total,
                                          Image = "icon_mijn_spel_ranking_provincie"
                                      });
                }

                if (HandicapRanking.Overall != null && HandicapRanking.Overall.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = "Nederlandse golfers",
                                          Ranking = HandicapRanking.Overall.Rank,
                                          Total = HandicapRanking.Overall.Total,
                                          Image =  "icon_mijn_spel_ranking_nederland"
                                      });
                }

                // The title joins the gender plural from ProfileHelper (first letter made upper
                // case), "van", the age from BirthDate, and "jaar". Any gender other than Male
                // gets the vrouw icon.
                if (HandicapRanking.AgeCategory != null && HandicapRanking.AgeCategory.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                                      {
                                          Title = $"{ProfileHelper.GetGenderPlural(Profile.Gender).FirstToUpper()} van {ProfileHelper.GetAge(Profile.BirthDate)} jaar",
                                          Ranking = HandicapRanking.AgeCategory.Rank,
                                          Total = HandicapRanking.AgeCategory.Total,
                                          Image = Profile.Gender == Gender.Male ? "icon_mijn_spel_ranking_man": "icon_mijn_spel_ranking_vrouw"
                                      });
                }

            // Replaces the whole collection at once, so the view gets one ListItems change instead
            // of one per added row.
            ListItems = listItems;
            }
        }

        public IMvxCommand InfoCommand => _infoCommand;

        public IMvxCommand FriendsRankingCommand => _friendsRankingCommand;

        #endregion
    }
}
