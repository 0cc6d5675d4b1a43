/*
 * Drives the personal game hub: a handicap value, a ranking sentence and four fixed navigation
 * rows. Each time the view appears, Load fetches the handicap ranking and the profile together and
 * stores them. It then asks the handicap service for a classification, and that classification
 * picks the handicap text. ShowLoadingIndicator, HandicapRanking and Profile together decide the
 * ranking sentence. Profile is assigned before HandicapRanking so that the ranking setter's
 * notification recomputes that sentence with the new profile. The rows, the header tap and the
 * ranking command each navigate to their own page through NavigationService.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Application.UseCases;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Achievements;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Settings = MideNex.Helpers.Settings;

namespace MideNex.Core.ViewModels
{
    /// <summary>
    /// Hub page showing the handicap, a ranking line and four navigation rows.
    /// </summary>
    public class MyGameViewModel : BaseLoadingViewModel
    {
        /// <summary>
        /// True from just before the fetches start until Load ends. Both the success path and the
        /// catch block set it back to false.
        /// </summary>
        private bool _isFetchingHandicap;
        private string _myHandicapText;
        private string _myHandicap;
        private MyGameListItemViewModel handicapListItem;
        private MyGameListItemViewModel scoresListItem;
        private MyGameListItemViewModel achievementsListItem;
        private MyGameListItemViewModel coursesListItem;
        /// <summary>
        /// Read by HandicapRankingText. It is replaced on each load that gets past the parallel
        /// fetch; a load that fails earlier keeps the previous value.
        /// </summary>
        private HandicapRanking _handicapRanking;
        private decimal _handicapIndex;
        private Profile _profile;
        private MvxAsyncCommand<MyGameListItemViewModel> _rowSelectedByObject;

        /// <summary>
        /// Static so the title can be read without an instance.
        /// </summary>
        public static string StaticTitle { get; private set; } = "Mijn spel";

        [MvxInject]
        public IAchievementService AchievementService { get; set; }
        
        [MvxInject]
        public IHandicapService HandicapService { get; set; }
        
        [MvxInject]
        public IGetProfileUseCase GetProfileUseCase { get; set; }
        
        [MvxInject]
        public IGetSettingUseCase GetSettingUseCase { get; set; }
        
        /// <summary>
        /// Opens the handicap ranking page, the one destination that none of the four rows leads
        /// to.
        /// </summary>
        public MvxAsyncCommand NavigateToRankingCommand { get; set; }
        
        /// <summary>
        /// Goes to the same page as the Handicap row's SelectCommand, but through a separate
        /// command instance.
        /// </summary>
        public MvxAsyncCommand HandicapClicked { get; set; }
        
        /// <summary>
        /// Replaced on each appearance, so the view observes the newest load task through it.
        /// </summary>
        public MvxNotifyTask LoadNotifier { get; set; }


        public MyGameViewModel()
        {
            // Copied from StaticTitle, so the instance title and the static one match at
            // construction.
            Title = StaticTitle;
            MyHandicapText = "MIJN HANDICAP";
            TrackId = TrackView.Mijnspel;
            
            // Rows are created once, and each carries its own SelectCommand. A new row therefore
            // needs no change to SelectItem.
            handicapListItem = new MyGameListItemViewModel()
                               {
                                   Title = "Handicap", SubTitle = "Alles over de ontwikkeling van jouw handicap",
                                   Image = "icon_mijn_spel_handicap",
                                   SelectCommand = new MvxAsyncCommand(NavigateToHandicap)
                               };
            scoresListItem = new MyGameListItemViewModel()
                             {
                                 Title = "Scores", SubTitle = "Al jouw scorekaarten in één handig overzicht",
                                 Image = "icon_mijn_spel_scores",
                                 SelectCommand = new MvxAsyncCommand(NavigateToScoreCards)
                             };
            
            achievementsListItem = new MyGameListItemViewModel()
                                   {
                                       Title = "Prestaties",
                                       SubTitle = "Vergelijk jouw prestaties met anderen en deel je awards",
                                       Image = "icon_mijn_spel_prestaties",
                                       SelectCommand = new MvxAsyncCommand(NavigateToAchievements)
                                   };
            
            coursesListItem = new MyGameListItemViewModel()
                              {
                                  Title = "Mijn banen", SubTitle = "Jouw homecourse en favoriete banen bij de hand",
                                  Image = "icon_mijn_spel_banen",
                                  SelectCommand = new MvxAsyncCommand(NavigateToMyCourse)
                              };
            // The order here is the display order: handicap, scores, achievements, courses.
            ListItems = new ObservableCollection<MyGameListItemViewModel>
                        {
                            handicapListItem,
                            scoresListItem,
                            achievementsListItem,
                            coursesListItem
                        };

            // Row taps forward to the tapped item's own SelectCommand, so each row decides its
            // destination.
            _rowSelectedByObject = new MvxAsyncCommand<MyGameListItemViewModel>(SelectItem);

            HandicapClicked = new MvxAsyncCommand(NavigateToHandicap);
            
            NavigateToRankingCommand = new MvxAsyncCommand(NavigateToRanking);
        }

        private async Task SelectItem(MyGameListItemViewModel selectedItem)
        {
            // Awaiting the row's command keeps RowSelectedByObject running until that navigation
            // finishes.
            await selectedItem.SelectCommand.ExecuteAsync().ConfigureAwait(false);
        }

        private async Task NavigateToHandicap()
        {
            await NavigationService.Navigate<MyHandicapViewModel>().ConfigureAwait(false);
        }

        private async Task NavigateToScoreCards()
        {
            await NavigationService.Navigate<MyScoreCardsViewModel>().ConfigureAwait(false);
        }

        private async Task NavigateToAchievements()
        {
            await NavigationService.Navigate<AchievementsViewModel>().ConfigureAwait(false);
        }

        private async Task NavigateToMyCourse()
        {
            await NavigationService.Navigate<MyCoursesViewModel>().ConfigureAwait(false);
        }

        private async Task NavigateToRanking()
        {
            await NavigationService.Navigate<HandicapRankingViewModel>().ConfigureAwait(false);
        }

        
        /// <summary>
        /// Backing store for ListItems; the public setter adds the change notification.
        /// </summary>
        private ObservableCollection<MyGameListItemViewModel> _listItems { get; set; }

        public ObservableCollection<MyGameListItemViewModel> ListItems
        {
            get => _listItems;
            set 
            { 
                _listItems = value; 
                RaisePropertyChanged(() => ListItems); 
            }
        }
        
        public bool IsFetchingHandicap
        {
            get => _isFetchingHandicap;
            set
            {
                _isFetchingHandicap = value;
                RaisePropertyChanged(() => IsFetchingHandicap);
            } 
        }

        public string MyHandicapText
        {
            get => _myHandicapText;
            set
            {
                _myHandicapText = value; 
                RaisePropertyChanged(() => MyHandicapText);
            }
        }
        public string MyHandicap
        {
            get => _myHandicap;
            // SetProperty raises the change only when the value differs, so assigning the same
            // text again causes no view update.
            set => SetProperty(ref _myHandicap, value);
        }

        /// <summary>
        /// Texts are checked in order: loading, then missing data, then the friends rank when the
        /// friend group has more than one member, otherwise the national rank.
        /// </summary>
        public string HandicapRankingText
        {
            get
            {
                if (ShowLoadingIndicator)
                    return "Jouw ranking wordt berekend...";
                
                // A missing profile blocks the ranking text even when ranking data arrived, so a
                // failed first profile fetch shows the unavailable message.
                if (HandicapRanking == null || Profile == null)
                    return "Op dit moment kan jouw ranking niet worden opgehaald.";
                
                if (HandicapRanking != null)
                {
                    // A friend total of 1 or less, or null friends data, falls through to the
                    // national rank.
                    if (HandicapRanking.Friends?.Total > 1)
                    {
                        return
                            $"Je staat op de {NumberFormatter.Format(HandicapRanking.Friends.Rank)}e plek in de handicap ranking binnen je vriendengroep! Klik hier voor meer informatie.";
                    }
                    
                    // Example: Friends.Total 5 with Rank 2 gives the friends sentence with rank 2.
                    // A Total of 1 gives this national sentence, which uses Overall.Rank.
                    return
                        $"Je staat op de {NumberFormatter.Format(HandicapRanking.Overall.Rank)}e plek in de handicap ranking binnen Nederland! Klik hier voor meer informatie.";
                }

                return string.Empty;
            }
        }
        public HandicapRanking HandicapRanking
        {
            get => _handicapRanking;
            set
            {
                _handicapRanking = value;
                RaisePropertyChanged(() => HandicapRanking);
                // The ranking text derives from this value, so it is raised here. Profile's setter
                // does not raise the text.
                RaisePropertyChanged(() => HandicapRankingText);
            }
        }

        public decimal HandicapIndex
        {
            get => _handicapIndex;
            set => _handicapIndex = value;
        }

        public Profile  Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
        }
        
        public MvxAsyncCommand<MyGameListItemViewModel> RowSelectedByObject => _rowSelectedByObject;
        
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            
            // A new task starts on every appearance, so returning from any of the pages opened
            // here reloads the handicap and the ranking.
            LoadNotifier = MvxNotifyTask.Create(Load);
            RaisePropertyChanged(() => LoadNotifier);
        }

        public async Task Load()
        {
            try
            {
                // While this is true, HandicapRankingText returns the computing message.
                ShowLoadingIndicator = true;
                    
                // HandicapRankingText reads ShowLoadingIndicator but is not raised by it, so the
                // change is raised by hand at start and end.
                await RaisePropertyChanged(() => HandicapRankingText).ConfigureAwait(false);

                // A single space keeps the handicap label's layout while the value is unknown.
                MyHandicap = " ";
                IsFetchingHandicap = true;
            
                // Ranking and profile are fetched in parallel; the handicap call waits, because a
                // standard handicap is shown from the profile's index.
                var (achievementsRanking, profileResponse) =
                    await TasksHelper.WhenAll(
                        AchievementService.GetHandicapRankingAsync(Settings.MemberId),
                        GetProfileUseCase.Do(new GetProfileRequest(Settings.MemberGuidId, Settings.MemberId))).ConfigureAwait(false);

                // A failed profile response keeps any earlier Profile, and the ranking text then
                // depends on that value.
                if(profileResponse.Success)
                   Profile = profileResponse.Result;
                // Assigned after Profile, so the notification raised by this setter reads the new
                // profile.
                HandicapRanking = achievementsRanking;

                var response = await HandicapService.GetHandicapAsync(Settings.MemberId);
                
                // Invalid handicaps show "-", beginners "BP", and a standard handicap shows the
                // profile's formatted index. Any other classification, or a missing profile, shows
                // a blank.
                if (response.HandicapClassification == HandicapClassification.CertificateOfMembership) // Ongeldige Handicap 
                    MyHandicap = "-";
                else if (response.HandicapClassification == HandicapClassification.CoursePermission) // Beginnersprogramma
                    MyHandicap = "BP";
                else if (response.HandicapClassification == HandicapClassification.EgaHandicap) // Gewone handicap
                {
                    // Profile may still hold the value from an earlier load when this load's
                    // profile response failed, and then that index is shown. Only a profile that
                    // never loaded gives a blank.
                    if (Profile != null)
                    {
                        MyHandicap = NumberFormatter.FormatDecimal(Profile.HandicapIndex);
                    }
                    else
                    {
                        MyHandicap = " ";
                    }
                }
                else
                    MyHandicap = " ";

                // Cleared after MyHandicap is set, so a view reading both sees the final text when
                // fetching ends.
                IsFetchingHandicap = false;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, new []{ nameof(MyGameViewModel), nameof(Load) });
                IsFetchingHandicap = false;
                // Any failure, including in the parallel fetch, shows "-" and leaves the earlier
                // ranking and profile in place.
                MyHandicap = "-";
            }
            
            // Runs after both success and failure, so the loading state always ends.
            ShowLoadingIndicator = false;
                
            // After the flag drops, this raise swaps the computing message for the ranking
            // sentence or the unavailable text.
            await RaisePropertyChanged(() => HandicapRankingText).ConfigureAwait(false);
        }
    }
}
