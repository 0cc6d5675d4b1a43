/*
 * Shows the member's birdie ranking. Initialize loads the profile first and then the ranking.
 * Assigning BirdieRanking sets the singular or plural score labels and rebuilds the list of
 * ranking rows. The friends ranking is kept out of that list in its own properties and opens a
 * separate screen through FriendsRankingCommand. InfoCommand opens a content page with a fixed
 * explanation. Loading state, information text, the error flag and ListItems come from the base
 * class.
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

    public class BirdieRankingViewModel : BaseRankingViewModel
    {
        #region Fields

        private string _friendsTitle;

        private int _friendsRanking;

        private string _friendsTotal;

        private string _friendsImage;

        private bool _friendsShow;

        private string _totalScoreText;

        private string _birdiesText;

        private string _eaglesText;

        private string _albatrossesText;

        private Profile _profile;

        private BirdieRanking _birdieRanking;

        private IMvxCommand _infoCommand;

        private IMvxCommand _friendsRankingCommand;

        #endregion

        #region Injects

        [MvxInject]
        public IAchievementService AchievementService { get; set; }

        [MvxInject]
        public IAccountService AccountService { get; set; }

        #endregion

        #region Constructor

        public BirdieRankingViewModel()
        {
            // The score labels start singular and are switched by the BirdieRanking setter once
            // data arrives.
            TotalScoreText = "Totale score";
            BirdiesText = "BIRDIE";
            EaglesText = "EAGLE";
            AlbatrossesText = "ALBATROS";
            Title = "Big Green Egg Birdieranking";
            TrackId = TrackView.PrestatiesBirdieranking;

            _friendsRankingCommand = new MvxAsyncCommand(NavigateToFriendsRanking);
            _infoCommand = new MvxAsyncCommand(ShowContentPage);
        }

        #endregion

        #region Methods

        private async Task NavigateToFriendsRanking()
        {
            // Passes the ranking's friends entry, the screen title and the ranking type, so
            // BirdieRanking must be loaded before this command runs.
            await NavigationService.Navigate(typeof(FriendsRankingViewModel), new FriendRankingParameter(BirdieRanking.RankingInFriends, Title, FriendRankingType.BirdyRanking)).ConfigureAwait(false);
        }

        public override async Task Initialize()
        {
            try
            {
                ShowLoadingIndicator = true;
                InformationText = "De rankings worden opgehaald...";
                // Profile is assigned before BirdieRanking because the BirdieRanking setter reads
                // Profile for the city, province and age-category titles.
                Profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);
                BirdieRanking = await AchievementService.GetBirdieRankingAsync(Settings.MemberId);

                // The friends block is shown only for a friends entry with a total above zero;
                // otherwise FriendsShow hides it and the other friends properties keep their old
                // values. For example, rank 3 of total 12 shows ranking 3 with the text "van 12".
                if (BirdieRanking.Friends != null && BirdieRanking.Friends.Total > 0)
                {
                    FriendsTitle = "Vrienden";
                    FriendsRanking = BirdieRanking.Friends.Rank;
                    FriendsTotal = $"van {BirdieRanking.Friends.Total}";
                    FriendsImage = "icon_mijn_spel_ranking_vrienden";
                    FriendsShow = true;
                }
                else
                {
                    FriendsShow = false;
                }
            }
            catch (Exception ex)
            {
                // A failure in either call is logged and turns on the error message instead of
                // propagating.
                LogManager.Error(ex, "BirdieRankingViewModel", "Initialize");
                ShowErrorMessage = true;
            }
            finally
            {
                // Runs on success and failure alike, so the loading indicator and information text
                // are cleared whenever Initialize finishes.
                InformationText = string.Empty;
                ShowLoadingIndicator = false;
            }
        }

        /// <summary>
        /// The friends properties use SetProperty, which raises a change only when the value
        /// differs; the label properties below raise a change on every assignment.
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

        public bool FriendsShow
        {
            get => _friendsShow;
            set => SetProperty(ref _friendsShow, value);
        }

        private async Task ShowContentPage()
        {
            // The text joins its paragraphs with blank CRLF lines and contains HTML anchor markup.
            await NavigationService.Navigate(typeof(ContentPageViewModel),
                new ContentPageParameter
                {
                    Title = "Over de Birdieranking",
                    Text =
                        "De Big Green Egg Birdieranking is een ranglijst die iedere maand vanaf 0 gestart wordt. Punten van de vorige maand(en) tellen niet mee." + "\r\n\r\n"
                                                                                                                                                              + "Iedere maand ontvangt de top-5 golfers van de Big Green Egg Birdieranking een leuke prijs van Big Green Egg. Bekijk de winnaars van afgelopen maand op <a href='https://www.rankings.example/app/birdieranking'>www.rankings.example/app/birdieranking</a>" + "\r\n\r\n"
                                                                                                                                                              + "De ranking komt tot stand door de nettoscores van birdies, eagles en albatrossen bij elkaar te tellen, waarbij je voor de drie verschillende scores andere punten krijgt toegekend. Voor een netto-birdie ontvang je 1 punt, voor een netto-eagle ontvang je 2 punten en een netto-albatros levert 5 punten op. De nettoscore komt tot stand door jouw totaal aantal slagen per hole (brutoscore) te verminderen met het aantal slagen dat je op die hole meekrijgt (jouw baanhandicap). De score die hieruit volgt ten opzichte van par is de nettoscore." + "\r\n\r\n"
                                                                                                                                                              + "Er is bewust gekozen voor een netto-birdieranking, zodat alle golfers in Nederland zich onderling kunnen meten op dit onderdeel ongeacht hun spelniveau. De toekenning van de punten gebeurt alleen zodra er een qualifying kaart wordt gespeeld. Er worden geen punten toegekend op basis van oefenrondes. Voor vragen over de Birdieranking, stuur een e-mail naar <a href='mailto:birdieranking@rankings.example'>birdieranking@rankings.example</a>."
                })
                  .ConfigureAwait(false);
        }

        #endregion

        #region Properties

        public string TotalScoreText
        {
            get => _totalScoreText;
            set
            {
                _totalScoreText = value;
                RaisePropertyChanged(() => TotalScoreText);
            }
        }

        public string BirdiesText
        {
            get => _birdiesText;
            set
            {
                _birdiesText = value;
                RaisePropertyChanged(() => BirdiesText);
            }
        }

        public string EaglesText
        {
            get => _eaglesText;
            set
            {
                _eaglesText = value;
                RaisePropertyChanged(() => EaglesText);
            }
        }

        public string AlbatrossesText
        {
            get => _albatrossesText;
            set
            {
                _albatrossesText = value;
                RaisePropertyChanged(() => AlbatrossesText);
            }
        }

        public Profile Profile
        {
            get => _profile;
            set
            {
                _profile = value;
                RaisePropertyChanged(() => Profile);
            }
        }

        public BirdieRanking BirdieRanking
        {
            get => _birdieRanking;
            set
            {
                _birdieRanking = value;
                RaisePropertyChanged(() => BirdieRanking);

                // A null ranking still raises the change but leaves the labels and ListItems as
                // they were.
                if (BirdieRanking == null)
                {
                    return;
                }

                // Only a count of exactly one gets the singular label; any other count, zero
                // included, gets the plural. For example, 0 and 2 birdies both show the plural.
                if (BirdieRanking.NumberOfBirdies == 1)
                {
                    BirdiesText = "BIRDIE";
                }
                else
                {
                    BirdiesText = "BIRDIES";
                }

                if (BirdieRanking.NumberOfEagles == 1)
                {
                    EaglesText = "EAGLE";
                }
                else
                {
                    EaglesText = "EAGLES";
                }

                if (BirdieRanking.NumberOfAlbatrosses == 1)
                {
                    AlbatrossesText = "ALBATROS";
                }
                else
                {
                    AlbatrossesText = "ALBATROSSEN";
                }

                // A new collection is built on each assignment and swapped in through ListItems,
                // so rows from an earlier ranking never remain.
                var listItems = new System.Collections.ObjectModel.ObservableCollection<RankingListItemViewModel>();

                // Rows are added in a fixed order: handicap category, club, city, province,
                // overall and age category. Each row appears only when its entry exists with a
                // total above zero, so between 0 and 6 rows can result.
                if (BirdieRanking.HandicapCategory != null && BirdieRanking.HandicapCategory.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title = "Handicap-categorie",
                        Ranking = BirdieRanking.HandicapCategory.Rank,
                        Total = BirdieRanking.HandicapCategory.Total,
                        Image =  "icon_mijn_spel_ranking_handicap_categorie"
                    });
                }

                if (BirdieRanking.Club != null && BirdieRanking.Club.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title = "Clubleden",
                        Ranking = BirdieRanking.Club.Rank,
                        Total = BirdieRanking.Club.Total,
                        Image = "icon_mijn_spel_ranking_club"
                    });
                }

                if (BirdieRanking.City != null && BirdieRanking.City.Total > 0)
                {
                    // The city and province rows take their titles from the profile, so Profile
                    // must be set before a ranking with these entries is assigned.
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title = Profile.City,
                        Ranking = BirdieRanking.City.Rank,
                        Total = BirdieRanking.City.Total,
                        Image = "icon_mijn_spel_ranking_plaats"
                    });
                }

                if (BirdieRanking.Province != null && BirdieRanking.Province.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title = Profile.Province,
                        Ranking = BirdieRanking.Province.Rank,
                        Total = BirdieRanking.Province.Total,
                        Image = "icon_mijn_spel_ranking_provincie"
                    });
                }

                if (BirdieRanking.Overall != null && BirdieRanking.Overall.Total > 0)
                {
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title = "Nederlandse golfers",
                        Ranking = BirdieRanking.Overall.Rank,
                        Total = BirdieRanking.Overall.Total,
                        Image = "icon_mijn_spel_ranking_nederland"
                    });
                }

                if (BirdieRanking.AgeCategory != null && BirdieRanking.AgeCategory.Total > 0)
                {
                    // The title joins the plural gender word from ProfileHelper, with its first
                    // letter upper-cased, and the age computed from the birth date. The icon uses
                    // the second image for any gender other than Male.
                    listItems.Add(new RankingListItemViewModel
                    {
                        Title =
                            $"{ProfileHelper.GetGenderPlural(Profile.Gender).FirstToUpper()} van {ProfileHelper.GetAge(Profile.BirthDate)} jaar",
                        Ranking = BirdieRanking.AgeCategory.Rank,
                        Total = BirdieRanking.AgeCategory.Total,
                        Image = Profile.Gender == Gender.Male ? "icon_mijn_spel_ranking_man": "icon_mijn_spel_ranking_vrouw"
                    });
                }

                ListItems = listItems;
            }
        }

        public IMvxCommand InfoCommand => _infoCommand;

        public IMvxCommand FriendsRankingCommand => _friendsRankingCommand;

       #endregion
    }
}
