/*
 * Drives a screen listing a member's submitted score cards, plus a banner for the active card when
 * one is in progress. Each time the view appears, LoadContent fetches the list and the active card
 * through the injected IScoreCardManager, maps each card into a MyScoreCardListItem and publishes
 * the results through notifying properties. The visibility flags ShowFirstBlock,
 * ShowFirstShadowImage and ShowNoScoreCardsText are computed from ShowLoadingIndicator,
 * ShowErrorMessage, HasActiveScoreCard and ScoreCards, so the setters of those inputs raise
 * notifications for the flags by hand. Two commands navigate either to a submitted card's details
 * by id or to the live score card screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Core.Services;
using MideNex.Helpers;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class MyScoreCardsViewModel : BaseLoadingViewModel
    {
        private string _noScoreCardsText;
        private bool _showErrorMessage;
        private List<MyScoreCardListItem> _scoreCards;
        private bool _hasActiveScoreCard;
        private Shared.Models.ScoreCard.ScoreCard _activeScoreCard;
        private string _activeScoreCardSubTitle;
        private MvxAsyncCommand<MyScoreCardListItem> _navigateToScoreCard;
        private MvxAsyncCommand _resumePausedScoreCard;

        /// <summary>
        /// Filled by MvvmCross property injection after the object is constructed, so it can be
        /// used from lifecycle methods such as ViewAppeared but not from the constructor.
        /// </summary>
        [MvxInject] public IScoreCardManager ScoreCardService { get; set; }

        public MyScoreCardsViewModel()
        {
            Title = "Scores";
            TrackId = Shared.TrackView.MijnspelScores;
            ActiveScoreCardSubTitle = "Spel bezig";
            NoScoreCardsText =
                "Wanneer je scorekaarten hebt ingediend verschijnen deze hier. Ga maar snel de golfbaan op dus!";
            // Both commands point at overloads of the same method name: the generic one receives
            // the tapped list item, the parameterless one opens the score card screen to resume
            // the game in progress.
            _navigateToScoreCard =
                new MvxAsyncCommand<MyScoreCardListItem>(NavigateToScoreCardDetails);
            _resumePausedScoreCard = new MvxAsyncCommand(NavigateToScoreCardDetails);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Reloads on every appearance rather than once in Initialize, so coming back from a
            // details or score card screen shows fresh data; the task is started without being
            // awaited here.
            MvxNotifyTask.Create(LoadContent);
        }

        private async Task NavigateToScoreCardDetails(MyScoreCardListItem scorecard)
        {
            // Sends the card id as an int navigation parameter to the details view model.
            await NavigationService.Navigate<int>(typeof(ScoreCardDetailsViewModel), scorecard.ScoreCardId)
                .ConfigureAwait(false);
        }

        private async Task NavigateToScoreCardDetails()
        {
            await NavigationService.Navigate<ScoreCardViewModel>().ConfigureAwait(false);
        }

        public async Task LoadContent()
        {
            try
            {
                // Clears previous results first; assigning ScoreCards null also sets ShowContent
                // to false through its setter.
                ShowContent = false;
                ScoreCards = null;
                ActiveScoreCard = null;
                HasActiveScoreCard = false;

                ShowLoadingIndicator = true;
                InformationText = "De gegevens worden opgehaald...";

                var list = new List<Shared.Models.ScoreCard.ScoreCard>();

                // Each service call has its own try/catch, so a failure in one is only logged: a
                // failed list call keeps the empty list, a failed active-card call keeps
                // activeCard null, and the screen still shows whatever succeeded.
                try
                {
                    list = await ScoreCardService.GetScoreCards(SettingsService.MemberId).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, new[] {nameof(MyScoreCardsViewModel), nameof(LoadContent), ex.Message});
                }

                Shared.Models.ScoreCard.ScoreCard activeCard = null;
                try
                {
                    activeCard = await ScoreCardService.GetActiveScoreCard(SettingsService.MemberId).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, new[] {nameof(MyScoreCardsViewModel), nameof(LoadContent), ex.Message});
                }

                // Only an InProgress card counts as active; a returned card with any other status
                // is ignored and ActiveScoreCard stays null.
                HasActiveScoreCard =
                    activeCard != null && activeCard.Status == Shared.Enums.ScoreCardStatus.InProgress;

                if (HasActiveScoreCard)
                {
                    ActiveScoreCard = activeCard;
                }

                // handicap wordt niet aangereikt vanuit api, dit gaat er al van uit dat het goedgekeurd is.
                var result = new List<MyScoreCardListItem>();
                if (list != null && list.Any())
                {
                    foreach (var card in list)
                    {
                        // Qualifying cards show the handicap after approval, others the handicap
                        // from before the round; for example a non-qualifying card with 20.1 after
                        // approval and 21.4 before shows 21.4.
                        var handicap = card.HandicapAfterApproval;
                        if (!card.IsQualifying)
                        {
                            handicap = card.HandicapBeforeScoreCard;
                        }
                        
                        var item = new MyScoreCardListItem()
                        {
                            ScoreCardId = card.Id,
                            Date = card.Date,
                            Status = card.Status,
                            Handicap = handicap,
                            ScoreDifferential = card.ScoreDifferential,
                            Stableford = card.StablefordSum,
                            IsQualiyfing = card.IsQualifying,
                            IsCompetition = card.IsCompetition,
                            CourseName = card.Course?.Name
                        };
                        result.Add(item);
                    }
                }

                // Assigning the list raises the three visibility flags and sets ShowContent true
                // only when it has at least one item; an empty service result gives an empty list
                // here, not null.
                ScoreCards = result;
                ShowLoadingIndicator = false;
                // Raised again after the loading flag drops because the getter reads
                // ShowLoadingIndicator, whose change is not covered by the ScoreCards or
                // HasActiveScoreCard setters.
                await this.RaisePropertyChanged(() => ShowFirstBlock).ConfigureAwait(false);
                InformationText = string.Empty;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, new[] {nameof(MyScoreCardsViewModel), nameof(LoadContent)});
                // Reached only for failures outside the two inner service calls, such as in the
                // mapping loop; with ShowErrorMessage set, all three visibility flags return
                // false.
                ShowErrorMessage = true;
                ShowContent = false;
                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
            }
            finally
            {
                // Runs on both the success and error paths so the empty-state text is re-evaluated
                // after ShowLoadingIndicator or ShowErrorMessage changed.
                await this.RaisePropertyChanged(() => ShowNoScoreCardsText).ConfigureAwait(false);
            }
        }

        public string NoScoreCardsText
        {
            get { return _noScoreCardsText; }
            set
            {
                _noScoreCardsText = value;
                RaisePropertyChanged(() => NoScoreCardsText);
            }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
                //Niet echt netjes, maar het werkt...
                RaisePropertyChanged(() => ShowFirstShadowImage);
            }
        }



        public List<MyScoreCardListItem> ScoreCards
        {
            get { return _scoreCards; }
            set
            {
                _scoreCards = value;
                RaisePropertyChanged(() => ScoreCards);
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowNoScoreCardsText);
                // Reads back through the getter, so ShowContent follows the list just stored: null
                // or empty gives false.
                ShowContent = ScoreCards != null && ScoreCards.Any();
            }
        }

        public bool HasActiveScoreCard
        {
            get { return _hasActiveScoreCard; }
            set
            {
                _hasActiveScoreCard = value;
                RaisePropertyChanged(() => HasActiveScoreCard);
                //Niet echt netjes, maar het werkt...
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowNoScoreCardsText);
            }
        }

        public Shared.Models.ScoreCard.ScoreCard ActiveScoreCard
        {
            get => _activeScoreCard;
            set
            {
                _activeScoreCard = value;
                RaisePropertyChanged(() => ActiveScoreCard);
                RaisePropertyChanged(() => ActiveScoreCardFormattedDate);
            }
        }

        public string ActiveScoreCardFormattedDate
        {
            get
            {
                // Formats with the Dutch culture so the month name is written out in Dutch; the
                // result is null when there is no active card.
                var culture = new CultureInfo("nl");
                return ActiveScoreCard?.Date.ToString("d MMMM yyyy", culture);
            }
        }

        public string ActiveScoreCardSubTitle
        {
            get { return _activeScoreCardSubTitle; }
            set
            {
                _activeScoreCardSubTitle = value;
                RaisePropertyChanged(() => ActiveScoreCardSubTitle);
            }
        }

        public bool ShowFirstBlock
        {
            get
            {
                // After loading without error, true when there is an active card or no listed
                // cards; for example an active card plus five listed cards gives true, no active
                // card and five listed cards gives false.
                if (ShowLoadingIndicator) return false;
                if (ShowErrorMessage) return false;


                return HasActiveScoreCard || (ScoreCards == null || ScoreCards.Any() == false);
            }
        }

        public bool ShowFirstShadowImage
        {
            get
            {
                if (ShowLoadingIndicator) return false;
                if (ShowErrorMessage) return false;
                // After the two early checks this gives the same answer as ShowFirstBlock: false
                // only when there are listed cards and no active one.
                if (!HasActiveScoreCard && ScoreCards != null && ScoreCards.Any()) return false;
                return true;
            }
        }

        public bool ShowNoScoreCardsText
        {
            get
            {
                if (ShowLoadingIndicator) return false;
                if (ShowErrorMessage) return false;
                // True only when there is neither an active card nor any listed card, so the
                // empty-state text never appears together with the active-card banner.
                return !HasActiveScoreCard && (ScoreCards == null || ScoreCards.Any() == false);
            }
        }

        public MvxAsyncCommand<MyScoreCardListItem> NavigateToScoreCard => _navigateToScoreCard;
        public IMvxAsyncCommand ResumePausedScoreCard => _resumePausedScoreCard;
    }
}
