/*
 * Lets the marker approve or reject a scorecard, identified by the parameter passed at navigation.
 * Initialize fetches the card through the scorecard manager and wraps its scores for display. It
 * then raises the derived course, date and totals properties. Accept asks for confirmation before
 * sending the approval, updating the badge count and closing the screen. Decline hands the loaded
 * card, member id, marker id and notification flag to the decline screen. Load or send failures
 * are logged and shown in an alert, and the screen stays open.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.ViewModels.MyGame.Scores;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class ValidateScoreCardViewModel : BaseLoadingViewModel,
        IMvxViewModel<ScorecardParameter>
    {
        /// <summary>
        /// Both are set by Prepare. The id selects the card to load, and the flag is passed on
        /// unchanged to the decline screen.
        /// </summary>
        private int _scorecardId;
        private bool _directNavigationFromNotification;

        [MvxInject]
        public Core.Services.IScoreCardManager ScoreCardService { get; set; }

        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        private MideNex.Shared.Models.ScoreCard.ScoreCard _scoreCard;
        public MideNex.Shared.Models.ScoreCard.ScoreCard ScoreCard
        {
            get => _scoreCard;
            set
            {
                // The setter raises FormattedDate but not FormattedCourse; Initialize raises
                // FormattedCourse itself after loading.
                _scoreCard = value;
                RaisePropertyChanged(() => ScoreCard);
                RaisePropertyChanged(() => FormattedDate);
            }
        }

        /// <summary>
        /// Replaced as a whole in Initialize. The internal setter raises no notification, so
        /// Initialize raises Scores explicitly after assigning it.
        /// </summary>
        public ObservableCollection<PresentableScore> Scores { get; internal set; }

        private string _playerLabel;
        public string PlayerLabel
        {
            get => _playerLabel;
            set
            {
                _playerLabel = value;
                RaisePropertyChanged(() => PlayerLabel);
            }
        }

        private string _courseLabel;
        public string CourseLabel
        {
            get => _courseLabel;
            set
            {
                _courseLabel = value;
                RaisePropertyChanged(() => CourseLabel);
            }
        }

        private string _dateLabel;
        public string DateLabel
        {
            get => _dateLabel;
            set
            {
                _dateLabel = value;
                RaisePropertyChanged(() => DateLabel);
            }
        }

        private string _holeHeadingText;
        public string HoleHeadingText
        {
            get => _holeHeadingText;
            set
            {
                _holeHeadingText = value;
                RaisePropertyChanged(() => HoleHeadingText);
            }
        }

        private string _parHeadingText;
        public string ParHeadingText
        {
            get => _parHeadingText;
            set
            {
                _parHeadingText = value;
                RaisePropertyChanged(() => ParHeadingText);
            }
        }

        private string _personalParHeadingText;
        public string PersonalParHeadingText
        {
            get => _personalParHeadingText;
            set
            {
                _personalParHeadingText = value;
                RaisePropertyChanged(() => PersonalParHeadingText);
            }
        }

        private string _numberOfStrokesHeadingText;
        public string NumberOfStrokesHeadingText
        {
            get => _numberOfStrokesHeadingText;
            set
            {
                _numberOfStrokesHeadingText = value;
                RaisePropertyChanged(() => NumberOfStrokesHeadingText);
            }
        }

        private string _acceptButtonText;
        public string AcceptButtonText
        {
            get => _acceptButtonText;
            set
            {
                _acceptButtonText = value;
                RaisePropertyChanged(() => AcceptButtonText);
            }
        }

        private string _declineButtonText;
        public string DeclineButtonText
        {
            get => _declineButtonText;
            set
            {
                _declineButtonText = value;
                RaisePropertyChanged(() => DeclineButtonText);
            }
        }


        public ValidateScoreCardViewModel()
        {
            Title = "Scorekaart goedkeuren";
            TrackId = TrackView.ScoreCardGoedkeuren;
            PlayerLabel = "Speler";
            CourseLabel = "Golfbaan";
            DateLabel = "Datum";
            HoleHeadingText = "HOLE";
            ParHeadingText = "PAR";
            PersonalParHeadingText = "+IK";
            NumberOfStrokesHeadingText = "SLAGEN";
            AcceptButtonText = "Goedkeuren";
            DeclineButtonText = "Afwijzen";
            TotalFooterText = "TOTAAL";
            // The confirmation text reads ScoreCard.MemberSummary.FirstName, so this command
            // expects a loaded card. AcceptScoreCard runs only when the user confirms with OK;
            // cancelling does nothing.
            AcceptCommand = new MvxCommand(() =>
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                    .Confirm(
                        $"Je gaat deze scorekaart goedkeuren.\n{ScoreCard.MemberSummary.FirstName} krijgt hiervan een melding.",
                        async () => { await AcceptScoreCard(); }, "Scorekaart goedkeuren", "OK", "Annuleren");
            });
            // Decline opens a separate screen instead of sending anything from here.
            DeclineCommand = new MvxAsyncCommand(NavigateToDecline);
        }

        /// <summary>
        /// Called before Initialize with the navigation parameter; only the id and the notification
        /// flag are kept.
        /// </summary>
        public void Prepare(ScorecardParameter parameter)
        {
            _scorecardId = parameter.ScorecardId;
            _directNavigationFromNotification = parameter.DirectNavigationFromNotification;
        }

        /// <summary>
        /// The order matters: load the card, raise FormattedCourse, build Scores from the card's
        /// scores, refresh the totals, then raise Scores. ShowContent turns true only when every
        /// step succeeds.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                ShowLoadingIndicator = true;
                InformationText = "Bezig met het ophalen van de scorekaart...";

                ScoreCard = await ScoreCardService.GetScoreCard(_scorecardId);
                await RaisePropertyChanged(() => FormattedCourse).ConfigureAwait(false);

                Scores = PresentableScore.CreatePresentableScores(ScoreCard.Scores);
                UpdateTotals();

                await RaisePropertyChanged(() => Scores).ConfigureAwait(false);

                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                ShowContent = true;
            }
            catch (ForbiddenException forbiddenException)
            {
                // A ForbiddenException gets its own message, saying the card can no longer be
                // validated, possibly because the marker changed. It is caught before the general
                // handler. The alert callback does nothing, so the screen stays open with the
                // message and no content.
                LogManager.Error(forbiddenException, nameof(ValidateScoreCardViewModel), nameof(Initialize));
                ShowLoadingIndicator = false;
                InformationText = "Het is niet meer mogelijk om de scorekaart te valideren. Mogelijk is de marker gewijzigd.";

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                    .Alert(InformationText, async () => { }, "Er is een fout opgetreden", "OK");
            }
            catch (Exception e)
            {
                // Any other failure shows the helper's text for the get-scorecard action, both in
                // InformationText and in an alert.
                LogManager.Error(e, nameof(ValidateScoreCardViewModel), nameof(Initialize));
                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetScoreCard);

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                    .Alert(InformationText, async () => { }, "Er is een fout opgetreden", "OK");
            }
        }

        private async Task NavigateToDecline()
        {
            // Reads ScoreCard.MemberId and ScoreCard.Marker.Id, so it expects a loaded card with a
            // marker. The notification flag from Prepare goes along unchanged.
            await NavigationService.Navigate<DeclineScoreCardViewModel, ScorecardParameter>(new ScorecardParameter
            {
                Scorecard = ScoreCard,
                MemberId = ScoreCard.MemberId,
                MarkerId = ScoreCard.Marker.Id,
                DirectNavigationFromNotification = _directNavigationFromNotification
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows the progress indicator, sends the approval with the card's member and marker ids,
        /// updates the badge count, dismisses the indicator and closes the screen. Each failure
        /// path dismisses the indicator before its alert.
        /// </summary>
        public async Task AcceptScoreCard()
        {
            try
            {
                ProgressIndicator.Show("Jouw keuze wordt verstuurd");

                await ScoreCardService.AcceptScoreCard(ScoreCard, ScoreCard.MemberId, ScoreCard.Marker.Id);

                // The badge count is updated only after the service call succeeds, and before the
                // indicator is dismissed.
                await UpdateBadgeCount(true).ConfigureAwait(false);
                ProgressIndicator.Dismiss();
                await NavigationService.Close(this);
            }
            catch (ForbiddenException forbiddenException)
            {
                // After a failure the screen is not closed, so the card stays on screen and can be
                // accepted again. Forbidden failures get their own message about a possibly
                // changed marker.
                LogManager.Error(forbiddenException, nameof(ValidateScoreCardViewModel), "_acceptCommand");
                ProgressIndicator.Dismiss();
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                    .Alert("Het is niet meer mogelijk om de scorekaart goed te keuren. Mogelijk is de marker gewijzigd", () => { }, "Er is een fout opgetreden",
                        "OK");
            }
            catch (Exception e)
            {
                LogManager.Error(e, nameof(ValidateScoreCardViewModel), "_acceptCommand");
                ProgressIndicator.Dismiss();
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                    .Alert("Het is door een onbekende fout op dit moment niet mogelijk jouw keuze te versturen. Probeer het later nog eens", () => { }, "Er is een fout opgetreden",
                        "OK");
            }
        }

        /// <summary>
        /// Returns a single space, not an empty string, while no card is loaded; the loaded form is
        /// course name, comma, city.
        /// </summary>
        public string FormattedCourse => ScoreCard == null ? " " : $"{ScoreCard.Course.Name}, {ScoreCard.Course.City}";

        public string FormattedDate
        {
            get
            {
                // Without a card this returns a single space, like FormattedCourse.
                if (ScoreCard == null) return " ";

                // The date uses the Dutch culture: day without a leading zero, full Dutch month
                // name and four-digit year. The time uses the current culture with a 24-hour
                // "HH:mm" pattern and is followed by "uur".
                var culture = new CultureInfo("nl");
                return $"{ScoreCard.Date.ToString("d MMMM yyyy", culture)}, {ScoreCard.Date.ToString("HH:mm")} uur";
            }
        }

        public string TotalFooterText { get; internal set; }

        /// <summary>
        /// Raises the four totals properties together. It is public, so callers outside Initialize
        /// can refresh the totals after the card changes.
        /// </summary>
        public void UpdateTotals()
        {
            RaisePropertyChanged(() => IsAdjusted);
            RaisePropertyChanged(() => TotalHitsText);
            RaisePropertyChanged(() => AdjustedTotalHitsText);
            RaisePropertyChanged(() => TotalHitsTextColor);
        }

        /// <summary>
        /// False while no card is loaded; otherwise the helper decides.
        /// </summary>
        public bool IsAdjusted => ScoreCard != null && ScorecardTotalsHelper.IsAdjusted(ScoreCard);

        public string TotalHitsText
        {
            get
            {
                // ScoreCard is read once into a local, so the null check and the helper call see
                // the same card. Each totals property returns null while no card is loaded.
                var scoreCard = ScoreCard;

                return scoreCard == null ? null : ScorecardTotalsHelper.GetTotalHitsText(scoreCard, false, false);
            }
        }

        public string AdjustedTotalHitsText
        {
            get
            {
                var scoreCard = ScoreCard;

                return scoreCard == null ? null : ScorecardTotalsHelper.GetAdjustTotalHitsText(scoreCard);
            }
        }

        public Color? TotalHitsTextColor
        {
            get
            {
                var scoreCard = ScoreCard;

                return scoreCard == null ? (Color?)null : ScorecardTotalsHelper.TotalHitsColor(scoreCard);
            }
        }

        /// <summary>
        /// Both are created in the constructor; the private setters keep them fixed.
        /// </summary>
        public IMvxCommand AcceptCommand { get; private set; }
        public IMvxCommand DeclineCommand { get; private set; }

    }
}
