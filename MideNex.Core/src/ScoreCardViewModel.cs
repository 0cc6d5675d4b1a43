/*
 * Drives the score-card entry screen: it loads the member's active card, shows either the player's
 * own scores or those of the person they mark, and keeps totals and editability in step as scores
 * change. Initialize fetches the card and wraps both score lists in PresentableScore items that
 * hold the UpdateTotals and StoreCurrentScoreCardCommand commands. Moving to another hole pauses
 * (stores) the card through the score-card manager. Submitting copies the edited scores back into
 * the card and opens the overview. Aborting reports the card as not returned, then clears the
 * paused card. ViewState decides which list CurrentScores exposes and which list the totals and
 * corrections apply to.
 */
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.Core;
using MideNex.Core.Interfaces;
using MideNex.Core.PresentationHints;
using MideNex.Core.Services;
using MideNex.Core.ViewModels;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Models.ScoreCard;
using MideNex.ViewModels.Golf;
using MideNex.ViewModels.Golf.ScoreCardResult;
using MideNex.ViewModels.MyGame.Scores;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex
{
    public class ScoreCardViewModel : BaseViewModel, IMvxViewModel<bool>
    {
        [MvxInject]
        public IUserInteraction UserInteraction { get; set; }

        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }

        /// <summary>
        /// Set while a pause request is running so that hole changes arriving meanwhile start no
        /// second, overlapping pause; volatile because the flag is read and written from async
        /// continuations.
        /// </summary>
        private volatile bool _isBusyPausingCard;
        /// <summary>
        /// Starts at 1, so a store request for hole index 1 saves nothing until another hole has
        /// been visited first.
        /// </summary>
        private int _previousHoleIndex = 1;

        public ScoreCardViewModel()
        {
            TrackId = TrackView.ScoreCardInvullen;
            HoleHeadingText = "HOLE";
            ParHeadingText = "PAR";
            PersonalParHeadingText = "+IK";
            NumberOfStrokesHeadingText = "SLAGEN";
            TotalFooterText = "TOTAAL";

            // Commands are async lambdas wrapped in plain MvxCommand, so Execute returns before
            // the awaited work ends and exceptions are not returned to the caller.
            _submitCommand = new MvxCommand(async () => await SubmitScoreCard());
            // Pausing stores the card as it is, then pops the navigation stack back to
            // MainViewModel.
            _pauseCommand = new MvxCommand(async () =>
            {
                await ScoreCardService.PauseScoreCard(_scoreCard);
                await NavigationService.ChangePresentation(new PopToViewModelPresentationHint { ViewModelType = typeof(MainViewModel) })
                    .ConfigureAwait(false);
            });

            _noReturnCommand = new MvxCommand(async () =>
            {
                // Only qualifying cards ask for confirmation, because aborting them affects the
                // handicap; the abort runs only if the user confirms.
                if (ScoreCard is {IsQualifying: true})
                {
                    var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();

                    userInteraction.Confirm("Het afbreken van een ronde heeft negatieve gevolgen voor je handicap. In 'Voorwaarden' staan deze omschreven",
                        async () => await NoReturn().ConfigureAwait(false), "Ronde afbreken?", "OK", "Annuleren");
                }
                else
                {
                    await NoReturn().ConfigureAwait(false);
                }
            });

            // Toggles between the two views; the ViewState setter raises the change notices for
            // CurrentScores and TotalHitsText.
            SwitchViewStateCommand = new MvxCommand(() => { ViewState = ViewState == ScoreCardViewState.MyScores ? ScoreCardViewState.ScoresOfMarkee : ScoreCardViewState.MyScores; });

            // Runs whenever a hole's score changes: editability and resets are applied again
            // first, so the totals raised afterwards already reflect any holes that were reset.
            UpdateTotals = new MvxCommand<PresentableScore>(updatedScore =>
            {
                CorrectPlayedScores();
                RaisePropertyChanged(() => TotalHitsText);
                        
                UpdateTotalValues();
                
                PresentableScore = updatedScore;
            });
            
            StoreCurrentScoreCardCommand = new MvxCommand<int>(async holeIndex =>
            {   
                // Pauses only when the hole index differs from the last one stored and no pause is
                // running; a request skipped because of the busy flag leaves _previousHoleIndex
                // unchanged.
                if (holeIndex != _previousHoleIndex && !_isBusyPausingCard)
                {
                    _isBusyPausingCard = true;
                    _previousHoleIndex = holeIndex;
                    try
                    {
                        await ScoreCardService.PauseScoreCard(_scoreCard);
                    }
                    finally
                    {
                        // Cleared in finally so that a failed pause does not block every later
                        // store request.
                        _isBusyPausingCard = false;
                    }
                }
            });
        }
        
        /// <summary>
        /// Checks the card in order: a card that cannot be submitted gets an alert and stops; a
        /// card with unplayed holes needs confirmation; otherwise it submits at once.
        /// </summary>
        private async Task SubmitScoreCard()
        {
            if (ScoreCard == null)
                return;
                
            if (!ScoreCard.CanSubmit())
            {
                var message = "De eerste 10 holes";
                
                // The alert wording depends on how many score entries the card holds: fewer than
                // 10 gives the all-holes text, otherwise the first-10-holes text.
                if (ScoreCard.Scores.Count < 10)
                    message = "Alles holes";
                
                UserInteraction.Alert($"{message} dienen gespeeld te worden voordat je een scorekaart kunt indienen.", 
                    () => { }, "Incomplete scorekaart");

                return;
            }
            
            if (ScoreCard.HasUnplayedHoles())
            {
                // The count shows holes with a non-zero stroke count; for example, 18 entries with
                // 3 left at 0 strokes show 15.
                UserInteraction.Confirm($"Weet je zeker dat je een kaart wilt indienen met {ScoreCard.Scores.Count(c => c.NumberOfStrokes != 0)} gespeelde holes?", 
                    async () => await Submit().ConfigureAwait(false), "Incomplete scorekaart");
                return;
            }

            await Submit().ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the Score objects out of the presentable wrappers so the card carries the edits
        /// for both players, then passes the card itself to ScoreCardOverviewViewModel.
        /// </summary>
        private async Task Submit()
        {
            IsBusy = true;
            _scoreCard.Scores = YourScores.Select(c => c.Score).ToList();
            _scoreCard.ScoresOfMarkee = MarkeeScores.Select(c => c.Score).ToList();
            IsBusy = false;

            await NavigationService.Navigate<ScoreCard>(typeof(ScoreCardOverviewViewModel),
                ScoreCard).ConfigureAwait(false);
        }

        /// <summary>
        /// Reports the card as not returned (skipped when there is no card), clears the paused
        /// card, then goes back to MainViewModel for a non-qualifying card or opens the result
        /// screen with the card Id for a qualifying one.
        /// </summary>
        private async Task NoReturn()
        {
            try
            {
                ProgressIndicator.Show("Scorekaart gegevens worden verstuurd");
                
                if (_scoreCard != null)
                    await ScoreCardService.NoReturn(_scoreCard).ConfigureAwait(false);

                ProgressIndicator.Dismiss();

                await ScoreCardService.ClearPausedScoreCard().ConfigureAwait(false);

                if (ScoreCard.IsQualifying == false)
                {
                    await NavigationService.ChangePresentation(new PopToViewModelPresentationHint { ViewModelType = typeof(MainViewModel) })
                        .ConfigureAwait(false);
                    return;
                }

                await NavigationService.Navigate<ScorecardParameter>(typeof(ScoreCardResultViewModel),
                    new ScorecardParameter { ScorecardId = ScoreCard.Id }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "ScoreCardViewModel", "NoReturn");
                
                ProgressIndicator.Dismiss();

                UserInteraction.Alert("Het is op dit moment niet mogelijk om een scorekaart af te breken. Probeer het later nog een keer.",
                    () => { }, "Er is een fout opgetreden");
            }
        }

        private PresentableScore _presentableScore;

        public PresentableScore PresentableScore
        {
            get => _presentableScore;
            set => this.SetProperty(ref _presentableScore, value, nameof(PresentableScore));
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetProperty(ref _isBusy, value, nameof(IsBusy));
        }

        private bool _navigateToRoot;

        public void Prepare(bool navigateToRoot)
        {
            _navigateToRoot = navigateToRoot;
        }

        /// <summary>
        /// Loads the active card for the member id from settings and builds both presentable score
        /// lists; any exception dismisses the progress indicator and pops back to MainViewModel.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                ProgressIndicator.Show();
               
                var scoreCard = await ScoreCardService.GetActiveScoreCard(SettingsService.MemberId).ConfigureAwait(false);
                
                ProgressIndicator.Dismiss();

                if (scoreCard == null)
                {
                    // The alert pops back to MainViewModel only once the user dismisses it;
                    // execution goes on straight after showing it.
                    UserInteraction.Alert("Het is op dit moment niet mogelijk om een lid op te halen. Probeer het later nog een keer",
                        () =>
                        {
                            NavigationService
                                .ChangePresentation(new PopToViewModelPresentationHint {ViewModelType = typeof(MainViewModel)});
                        }, "Er is een fout opgetreden");
                }

                ScoreCard = scoreCard;
                
                YourScores = PresentableScore.CreatePresentableScores(_scoreCard.Scores, UpdateTotals, StoreCurrentScoreCardCommand);
                // The markee list is built with the extra false argument; the two lists are
                // created the same way apart from that argument.
                MarkeeScores = PresentableScore.CreatePresentableScores(_scoreCard.ScoresOfMarkee, UpdateTotals, StoreCurrentScoreCardCommand, false);

                // Set before CorrectPlayedScores so that the correction runs on the player's own
                // scores.
                ViewState = ScoreCardViewState.MyScores;

                CorrectPlayedScores();
            }
            catch (Exception ex)
            {
                _ = ex;
                
                ProgressIndicator.Dismiss();

                await NavigationService
                    .ChangePresentation(new PopToViewModelPresentationHint {ViewModelType = typeof(MainViewModel)})
                    .ConfigureAwait(false);
            }
        }

        private ObservableCollection<PresentableScore> YourScores { get; set; }
        
        private ObservableCollection<PresentableScore> MarkeeScores { get; set; }
        
        /// <summary>
        /// Switches with ViewState between the two lists, so code that reads CurrentScores works on
        /// whichever list the screen shows at that moment.
        /// </summary>
        public ObservableCollection<PresentableScore> CurrentScores => ViewState == ScoreCardViewState.MyScores
            ? YourScores
            : MarkeeScores;

        private string _holeHeadingText;

        public string HoleHeadingText
        {
            get => _holeHeadingText;
            set => this.SetProperty(ref _holeHeadingText, value, nameof(HoleHeadingText));
        }

        public string PauseText => "Scorekaart pauzeren";

        public string QuitText => "Ronde afbreken";

        public string MyScoreTab => "Mijn score";

        private string _parHeadingText;

        public string ParHeadingText
        {
            get => _parHeadingText;
            set => this.SetProperty(ref _parHeadingText, value, nameof(ParHeadingText));
        }

        private string _personalParHeadingText;

        public string PersonalParHeadingText
        {
            get => _personalParHeadingText;
            set => this.SetProperty(ref _personalParHeadingText, value, nameof(PersonalParHeadingText));
        }

        private string _numberOfStrokesHeadingText;

        public string NumberOfStrokesHeadingText
        {
            get => _numberOfStrokesHeadingText;
            set => this.SetProperty(ref _numberOfStrokesHeadingText, value, nameof(NumberOfStrokesHeadingText));
        }

        public string SubmitButtonText => "Afronden";

        public string TotalFooterText { get; internal set; }

        /// <summary>
        /// Raises change notices for every total-related property so the bound view reads them
        /// again from the card.
        /// </summary>
        public void UpdateTotalValues()
        {
            RaisePropertyChanged(() => IsAdjusted);
            RaisePropertyChanged(() => TotalHitsText);
            RaisePropertyChanged(() => AdjustedTotalHitsText);
            RaisePropertyChanged(() => TotalHitsTextColor);
        }

        public bool IsAdjusted => false;

        /// <summary>
        /// The first argument asks for the markee's totals when that view is shown; the card does
        /// the calculation.
        /// </summary>
        public string TotalHitsText => ScoreCard?.GetTotalHitsText(ViewState == ScoreCardViewState.ScoresOfMarkee, true);
        
        public string AdjustedTotalHitsText => "";
        
        public Color? TotalHitsTextColor => ScoreCard?.TotalHitsColor();

        private ScoreCardViewState _viewState;

        public ScoreCardViewState ViewState
        {
            get => _viewState;
            // Raises CurrentScores and TotalHitsText as well, because both are derived from the
            // view state.
            set
            {
                _viewState = value;
                RaisePropertyChanged(() => ViewState);
                RaisePropertyChanged(() => CurrentScores);
                RaisePropertyChanged(() => TotalHitsText);
            }
        }

        private ScoreCard _scoreCard;

        public ScoreCard ScoreCard
        {
            get => _scoreCard;
            // HasMarker and TotalHitsText are derived from the card, so they are raised together
            // with it.
            set
            {
                _scoreCard = value; 
                RaisePropertyChanged(() => ScoreCard);
                RaisePropertyChanged(() => HasMarker);
                RaisePropertyChanged(() => TotalHitsText);
            }
        }

        /// <summary>
        /// True only when the card has a MarkingFor object whose Id is not 0.
        /// </summary>
        public bool HasMarker => ScoreCard is {MarkingFor: { }} && ScoreCard.MarkingFor.Id != 0;

        private IMvxCommand _submitCommand;
        public IMvxCommand SubmitCommand => _submitCommand;

        private IMvxCommand _pauseCommand;
        public IMvxCommand PauseCommand => _pauseCommand;

        private IMvxCommand _noReturnCommand;
        public IMvxCommand NoReturnCommand => _noReturnCommand;

        public IMvxCommand SwitchViewStateCommand { get; internal set; }
        
        public MvxCommand<PresentableScore> UpdateTotals { get; internal set; }
        
        public MvxCommand<int> StoreCurrentScoreCardCommand { get; internal set; }

        /// <summary>
        /// Holes up to and including the first one with 0 strokes stay editable; every later hole
        /// is locked and reset. For example, strokes 4, 5, 0, 3 give index 2, so holes 0 to 2 are
        /// editable and hole 3 is reset. When no hole has 0 strokes, index is -1 and nothing
        /// changes.
        /// </summary>
        private void CorrectPlayedScores()
        {
            var firstScore = CurrentScores.FirstOrDefault(c => c.Score.NumberOfStrokes == 0);
            
            var index = CurrentScores.IndexOf(firstScore);
            
            if (index < 0)
                return;
            
            for (var i = 0; i < CurrentScores.Count; i++)
            {
                if (i <= index)
                {
                    Console.WriteLine($"CAN CHANGE {CurrentScores[i].HoleIndex}");
                    CurrentScores[i].CanChangeScore = true;
                }
                else
                {
                    CurrentScores[i].CanChangeScore = false;
                    Console.WriteLine($"RESET {CurrentScores[i].HoleIndex}");
                    CurrentScores[i].ResetScore();
                }
            }
        }
    }
}
