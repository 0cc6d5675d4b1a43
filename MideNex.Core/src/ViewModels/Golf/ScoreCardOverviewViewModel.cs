/*
 * Shows a scorecard handed in through Prepare as a summary screen, with fixed Dutch labels, the
 * tee, the qualifying status and the marker, and lets the player pick a marker and finish the
 * card. Prepare has to run before any derived property or the marker command's can-execute check
 * is read, because they all dereference ScoreCard directly. Initialize then looks up the loop name
 * from the card's course and loop ids. Finishing goes through StartScoreCard, which checks the
 * marker and completeness and asks for confirmation; only on confirmation does SubmitScoreCard
 * send the card, clear the paused card and open the result screen by card id.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using MideNex.Core;
using MideNex.Core.Interfaces;
using MideNex.Core.PresentationHints;
using MideNex.Core.Services;
using MideNex.PresentationHints;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.ViewModels.Golf
{
    /// <summary>
    /// Receives its ScoreCard through IMvxViewModel&lt;ScoreCard&gt;, so navigation to this screen
    /// must pass a card as the parameter.
    /// </summary>
    public class ScoreCardOverviewViewModel : BaseViewModel, IMvxViewModel<ScoreCard>
    {
        #region Fields
        private string _isQualifyingText;
        private string _isQualifyingValueText;
        private string _dateText;

        private string _myMarkerButtonText;
        private string _markingForButtonText;
        private string _markingForOptionalButtonText;
        private string _startButtonText;
        private string _changeDateButtonText;

        /// <summary>
        /// The card this screen works on. It is set by Prepare and later changed in place when a
        /// marker is chosen, rather than replaced.
        /// </summary>
        private ScoreCard _scoreCard;
        private string _loopName;

        /// <summary>
        /// Both commands are built once in the constructor and exposed only through read-only
        /// properties.
        /// </summary>
        private IMvxCommand _startCommand;
        private IMvxCommand _myMarkerCommand;
        #endregion

        #region Services

        /// <summary>
        /// Services are filled by property injection, so they are set after the object is built and
        /// are not yet available inside the constructor.
        /// </summary>
        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }

        [MvxInject]
        public IAccountService AccountService { get; set; }

        [MvxInject]
        public ILoopService LoopService { get; set; }

        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        #endregion

        #region Properties
        public string IsQualifyingText
        {
            get => _isQualifyingText;
            set => SetProperty(ref _isQualifyingText, value);
        }

        public string IsQualifyingValueText
        {
            get => _isQualifyingValueText;
            set => SetProperty(ref _isQualifyingValueText, value);
        }

        public string DateText
        {
            get => _dateText;
            set => SetProperty(ref _dateText, value);
        }

        public string MyMarkerButtonText
        {
            get => _myMarkerButtonText;
            set => SetProperty(ref _myMarkerButtonText, value);
        }

        public string MarkingForButtonText
        {
            get => _markingForButtonText;
            set => SetProperty(ref _markingForButtonText, value);
        }

        public string MarkingForOptionalButtonText
        {
            get => _markingForOptionalButtonText;
            set => SetProperty(ref _markingForOptionalButtonText, value);
        }

        public string StartButtonText
        {
            get => _startButtonText;
            set => SetProperty(ref _startButtonText, value);
        }

        public string ChangeDateButtonText
        {
            get => _changeDateButtonText;
            set => SetProperty(ref _changeDateButtonText, value);
        }

        /// <summary>
        /// TeeText, TeeImage, IsQualifyingValue and MyMarkerShowArrow are computed from the card,
        /// so the setter raises them as well to refresh their bindings.
        /// </summary>
        public ScoreCard ScoreCard
        {
            get => _scoreCard;
            set
            {
                SetProperty(ref _scoreCard, value);
                RaisePropertyChanged(() => TeeText);
                RaisePropertyChanged(() => TeeImage);
                RaisePropertyChanged(() => IsQualifyingValue);
                RaisePropertyChanged(() => MyMarkerShowArrow);
            }
        }

        public string LoopName
        {
            get => _loopName;
            set => SetProperty(ref _loopName, value);
        }

        public string TeeText => string.Format("Tee {0}",
            Shared.Helpers.TeeHelper.GetNameForTee(ScoreCard.Tee).ToLower());

        /// <summary>
        /// Appends the lowercased string form of the tee, so a tee whose ToString is Yellow gives
        /// icon-selected-tee-yellow.
        /// </summary>
        public string TeeImage => string.Format("icon-selected-tee-{0}",
            ScoreCard.Tee.ToString().ToLower());

        public string IsQualifyingValue
        {
            get
            {
                if (ScoreCard.IsQualifying)
                {
                    return "Ja";
                }

                return "Nee";
            }
        }

        public string MarkingForValueText
        {
            get
            {
                // A missing MarkingFor, or one whose first name is blank, shows "Niet opgegeven";
                // otherwise only the first name is shown.
                if (ScoreCard.MarkingFor == null
                    || string.IsNullOrWhiteSpace(ScoreCard.MarkingFor.FirstName))
                {
                    return "Niet opgegeven";
                }

                return ScoreCard.MarkingFor.FirstName;
            }
        }

        /// <summary>
        /// Non-qualifying cards never show the arrow. Qualifying cards show it while no marker with
        /// a first name is set; unlike the check in StartScoreCard, a last name alone does not
        /// count here.
        /// </summary>
        public bool MyMarkerShowArrow
        {
            get
            {
                if (!ScoreCard.IsQualifying)
                {
                    return false;
                }

                return ScoreCard.Marker == null || string.IsNullOrWhiteSpace(ScoreCard.Marker.FirstName);
            }
        }

        public IMvxCommand StartCommand => _startCommand;

        public IMvxCommand MyMarkerCommand => _myMarkerCommand;

        #endregion

        #region Lifecycle

        public ScoreCardOverviewViewModel()
        {
            // Identifies this screen through the TrackView value.
            TrackId = TrackView.ScoreCardOverzicht;

            IsQualifyingText = "Qualifying";
            DateText = "Datum";

            MyMarkerButtonText = "Mijn marker is";
            MarkingForButtonText = "Ik ben marker voor";
            MarkingForOptionalButtonText = "optioneel";

            StartButtonText = "Afronden";
            ChangeDateButtonText = "Pas aan";

            Title = "Overzicht scorekaart";

            _startCommand = new MvxCommand(StartScoreCard);
            // The can-execute lambda reads ScoreCard, so it can only be evaluated once Prepare has
            // set the card; non-qualifying cards keep the command disabled.
            _myMarkerCommand = new MvxAsyncCommand(NavigateToSelectMyMarker, () => ScoreCard.IsQualifying);
        }

        public void Prepare(ScoreCard scorecardParameter)
        {
            ScoreCard = scorecardParameter;
            // Bound controls re-query CanExecute only when told to, so this refreshes the marker
            // button once the card's IsQualifying value is known.
            _myMarkerCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs after Prepare, so ScoreCard is already set. If the loop lookup fails, the error is
        /// only logged and LoopName stays unset.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                LoopName = (await LoopService.GetLoop(ScoreCard.Course.Id, ScoreCard.LoopId)).Name;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(ScoreCardOverviewViewModel), nameof(Initialize));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Checks run in a fixed order and each failure returns early: the qualifying marker first,
        /// then CanSubmit, then the choice of confirmation text. Nothing is submitted without the
        /// user confirming.
        /// </summary>
        private void StartScoreCard()
        {
            if (ScoreCard.IsQualifying == true)
            {
                // For a qualifying card, a marker counts as chosen if either its first or its last
                // name is non-blank.
                if (ScoreCard.Marker == null
                    || (string.IsNullOrWhiteSpace(ScoreCard.Marker.FirstName)
                        && string.IsNullOrWhiteSpace(ScoreCard.Marker.LastName)))
                {
                    var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();

                    userInteraction.Alert("Om een qualifying round te spelen moet je eerst een marker selecteren",
                        () => { }, "Selecteer een marker", "OK");

                    return;
                }
            }

            if (!ScoreCard.CanSubmit())
            {
                var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();

                userInteraction.Alert("De scorekaart is nog niet volledig ingevuld", () => { }, "Scorekaart niet volledig", "OK");

                return;
            }

            // Both branches submit only when OK is pressed. They differ only in the warning text,
            // which depends on whether holes remain unplayed.
            if (ScoreCard.HasUnplayedHoles())
            {
                var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();
                userInteraction.Confirm("Let op! Niet alle scores zijn ingevuld. Wilt u alsnog de scorekaart indienen?", async () => { await SubmitScoreCard(); }, "Scorekaart niet volledig", "OK", "Annuleren");
            }
            else
            {
                var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();

                userInteraction.Confirm("Wanneer je afrondt kan je je slagen niet meer aanpassen", async () =>
                {
                    await SubmitScoreCard();
                }, "Weet je zeker dat je wilt afronden?", "OK", "Annuleren");

            }

        }

        /// <summary>
        /// Submit comes first and clearing the paused card second. An exception from either skips
        /// the remaining steps, including navigation, and the catch logs it and alerts the user.
        /// </summary>
        private async Task SubmitScoreCard()
        {
            try
            {
                ProgressIndicator.Show("Scorekaart gegevens worden verstuurd");

                await ScoreCardService.SubmitScoreCard(ScoreCard).ConfigureAwait(false);
                // This runs only after the submission completes, so a failed submit leaves the
                // paused card in place.
                await ScoreCardService.ClearPausedScoreCard().ConfigureAwait(false);

                ProgressIndicator.Dismiss();

                new MvxBundle().Data.Add(ClosePresentationHint.CLOSE, ClosePresentationHint.CLOSE);
                // Only the card id is passed, so the result screen has to work from that id alone.
                await NavigationService.Navigate<ScorecardParameter>(typeof(ScoreCardResult.ScoreCardResultViewModel), new ScorecardParameter { ScorecardId = this.ScoreCard.Id }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The error is logged under the name StartScoreCard, the command the user started
                // from.
                LogManager.Error(ex, nameof(ScoreCardOverviewViewModel), nameof(StartScoreCard));
                ProgressIndicator.Dismiss();

                var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();
                userInteraction.Alert("Het is op dit moment niet mogelijk om een scorekaart af te ronden. Probeer het later nog een keer", () => { }, "Er is een fout opgetreden", "OK");
            }
            finally
            {
                // Runs on every path, so the indicator is closed even if the alert code in the
                // catch throws.
                ProgressIndicator.Dismiss();
            }
        }

        /// <summary>
        /// The selection screen returns a Member. A null result leaves the card's marker unchanged.
        /// </summary>
        private async Task NavigateToSelectMyMarker()
        {
            var result = await NavigationService.Navigate<SelectMyMarkerViewModel, Member>().ConfigureAwait(false);

            if (result != null)
            {
                UpdateScoreCardWithNewMarker(result);
            }
        }

        /// <summary>
        /// Creates the marker summary if the card has none, then overwrites all four of its fields.
        /// Note that Member.SurName maps to LastName.
        /// </summary>
        private void UpdateScoreCardWithNewMarker(Member marker)
        {
            if (ScoreCard.Marker == null)
            {
                ScoreCard.Marker = new MemberSummary();
            }

            ScoreCard.Marker.Id = marker.Id;
            ScoreCard.Marker.FirstName = marker.FirstName;
            ScoreCard.Marker.LastName = marker.SurName;
            ScoreCard.Marker.FullName = marker.FullName;

            // Only the Marker's fields change, so the ScoreCard reference stays the same. Raising
            // ScoreCard refreshes bindings on the card itself but skips the setter, so the derived
            // properties are not re-raised by it; MyMarkerShowArrow is raised on its own.
            RaisePropertyChanged(() => ScoreCard);
            RaisePropertyChanged(() => MyMarkerShowArrow);
        }
        #endregion
    }
}
