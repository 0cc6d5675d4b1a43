/*
 * Shows the details of one scorecard, looked up by the integer id it is navigated with. Prepare
 * stores that id and Initialize then loads the card through ScoreCardService, so Prepare has to
 * run first. Setting ScoreCard raises a change for every property, which refreshes the many
 * read-only display values derived from it. Those values are null-safe and give an empty string, a
 * dash, zero or a fixed Dutch text until a card is loaded. Commands open a read-only scorecard
 * view, pick a new marker and save it, and delete a non-qualifying card after the user confirms.
 */
using System;
using MvvmCross.Base;
using MideNex.PresentationHints;
using MideNex.Helpers;
using System.Globalization;
using MideNex.Shared.Enums;
using System.Drawing;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Models;
using MideNex.Shared.Extensions;

namespace MideNex
{
    using System.Threading.Tasks;

    using MvvmCross.Commands;
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;

    using MideNex.Shared.Interfaces.Services;
    using MideNex.Shared;
    using MideNex.Shared.Helpers;

    using MideNex.Core.Interfaces;

    /// <summary>
    /// Takes the scorecard id as its navigation parameter through IMvxViewModel&lt;int&gt;, and
    /// uses the loading, content and information-text state of BaseLoadingViewModel while the card
    /// is fetched.
    /// </summary>
    public class ScoreCardDetailsViewModel
        : BaseLoadingViewModel,
          IMvxViewModel<int>
    {
        /// <summary>
        /// Set only by Prepare and read once by Initialize to fetch the card.
        /// </summary>
        private int _scorecardId;
        bool _showErrorMessage;
        private ScoreCard _scoreCard;
        private string _dateAndLocationHeading;
        private string _scoreHeading;
        private string _scoreDetailsHeading;
        private string _remarkHeading;
        private string _markerHeading;
        private string _scoreCardHeading;
        private string _dateLabel;
        private string _courseLabel;
        private string _loopLabel;
        private string _scoreCardLabel;
        private string _playingHandicapLabel;
        private string _qualifyingLabel;
        private string _handicapLabel;
        private string _handicapSubLabel;
        private string _stablefordLabel;
        private string _teeLabel;
        private string _markerLabel;
        private string _approvedLabel;
        private string _cardNumberLabel;
        private string _handicapWhatIfLabel;
        private string _scoreDifferentialLabel;
        private string _totalNumberOfStrokesLabel;
        public string _adjustedGrossScoreLabel;

        private string _deleteScoreCardButtonText;
        private string _deleteScoreCardText;
        private string _confirmDeleteScoreCardText;
        private string _cancelDeleteScoreCardText;
        private string _isCompetitionLabel;
        private string _playingConditionsLabel;

        private IMvxCommand _viewScoreCardCommand;
        private IMvxCommand _changeMarkerCommand;
        private IMvxCommand _promptDeleteScoreCardCommand;
        private IMvxCommand _deleteScoreCardCommand;

        [MvxInject]
        public IScoreCardService ScoreCardService { get; set; }

        [MvxInject]
        public ILoopService LoopService { get; set; }

        /// <summary>
        /// Fills the fixed Dutch captions and builds the four commands once, so bindings always see
        /// the same command instances.
        /// </summary>
        public ScoreCardDetailsViewModel()
        {
            Title = "Score";

            TrackId = TrackView.ScoreCardDetail;
            DateAndLocationHeading = "SPEELINFO";
            DateLabel = "Datum";
            CourseLabel = "Golfbaan";
            LoopLabel = "Lus";
            TeeLabel = "Tee";
            QualifyingLabel = "Qualifying";
            IsCompetitionLabel = "Wedstrijdkaart";
            RemarkHeading = "OPMERKINGEN";
            ScoreHeading = "SCORE";
            ScoreCardLabel = "Scorekaart";
            ScoreDetailsHeading = "DETAILS SCORE";
            PlayingHandicapLabel = "Baanhandicap";
            StablefordLabel = "Stableford (STB)";
            TotalNumberOfStrokesLabel = "Totaal aantal slagen";
            AdjustedGrossScoreLabel = "Aangepaste bruto score";
            PlayingConditionsLabel = "Spelcondities (PCC)";
            ScoreDifferentialLabel = "Dagresultaat (SD)";
            HandicapLabel = "Handicap";
            HandicapSubLabel = "na goedkeuring";
            MarkerHeading = "MARKER";
            MarkerLabel = "Marker";
            ApprovedLabel = "Goedgekeurd";
            HandicapWhatIfLabel = "Als je een qualifying kaart had gespeeld, was dit nu je handicap";
            DeleteScoreCardButtonText = "Kaart verwijderen";

            // The marker command can only run while CanChangeMarker holds, which depends on the
            // status of the loaded card.
            _viewScoreCardCommand = new MvxAsyncCommand(ShowNonEditableScoreCard);
            _changeMarkerCommand = new MvxAsyncCommand(NavigateToMarkerSelection, () => CanChangeMarker);

            // Deleting takes two steps: the prompt command asks for confirmation, and only its
            // confirm callback runs the delete command.
            _promptDeleteScoreCardCommand = new MvxCommand(PromptDeleteScoreCard);
            _deleteScoreCardCommand = new MvxAsyncCommand(DeleteScoreCard);
        }

        /// <summary>
        /// Needs ScoreCard to be loaded, because the id passed on comes from the card itself and
        /// not from _scorecardId.
        /// </summary>
        private async Task ShowNonEditableScoreCard()
        {
            await NavigationService.Navigate<ScorecardParameter>(typeof(NonEditableScoreCardViewModel), new ScorecardParameter { ScorecardId = ScoreCard.Id }).ConfigureAwait(false);
        }

        /// <summary>
        /// Waits for the marker selection screen to return the Member that was picked.
        /// </summary>
        private async Task NavigateToMarkerSelection()
        {
            var marker = await NavigationService.Navigate<SelectMyMarkerViewModel, Member>().ConfigureAwait(false);
            // A null result means the selection screen closed without a choice, so the card is
            // left unchanged.
            if (marker != null)
            {
                await ChangeMarkerOnScoreCard(marker);
            }
        }

        private void PromptDeleteScoreCard()
        {
            // The user-interaction service is resolved from the IoC container at call time instead
            // of being injected.
            MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Confirm(
                "Let op! Deze actie kan niet ongedaan worden gemaakt.",
                () => { DeleteScoreCardCommand.Execute(); },
                "Kaart verwijderen?",
                "Ja, verwijder",
                "Annuleren");
        }

        /// <summary>
        /// Runs only for a non-qualifying card, which matches ShowDeleteScoreCardButton, so a
        /// qualifying card is never deleted here.
        /// </summary>
        private async Task DeleteScoreCard()
        {
            if (!ScoreCard.IsQualifying)
            {
                try
                {
                    var result = await ScoreCardService.DeleteScoreCardAsync(ScoreCard.Id).ConfigureAwait(false);

                    // A true result closes this screen, because the card it shows no longer
                    // exists; false falls through to the same alert that an exception gives.
                    if (result)
                    {
                        CloseCommand.Execute();
                        return;
                    }

                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is helaas niet gelukt om de scorekaart te verwijderen.");
                }
                catch (Exception ex)
                {
                    // The exception is logged and the user only sees the generic failure alert.
                    LogManager.Error(ex, ex.Message);
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is helaas niet gelukt om de scorekaart te verwijderen.");
                }
            }
        }

        /// <summary>
        /// Copies the chosen member onto the card and saves it, rolling the marker back if the
        /// update fails.
        /// </summary>
        private async Task ChangeMarkerOnScoreCard(Member marker)
        {
            // A card without a Marker object is not changed, since the update edits the existing
            // marker.
            if (ScoreCard?.Marker != null)
            {
                // currentMarker refers to the same object as ScoreCard.Marker, so restoring its
                // fields in the catch block also restores the card.
                var currentMarker = ScoreCard.Marker;
                var previousId = currentMarker.Id;
                var previousFirstName = currentMarker.FirstName;
                var previousLastName = currentMarker.LastName;
                var previousFullName = currentMarker.FullName;

                try
                {
                    // The existing Marker object is edited in place rather than replaced. Its
                    // previous id and names are kept aside, so the catch block can put them back.
                    ScoreCard.Marker.Id = marker.Id;
                    ScoreCard.Marker.FirstName = marker.FirstName;
                    ScoreCard.Marker.LastName = marker.SurName;
                    ScoreCard.Marker.FullName = marker.FullName;
                    // The whole card is sent to the service, not just the marker.
                    await ScoreCardService.UpdateScoreCardAsync(ScoreCard);
                    // MarkerName is raised by hand because the card is edited in place and the
                    // ScoreCard setter does not run.
                    await RaisePropertyChanged(() => MarkerName).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Puts the saved id and names back, so the screen keeps showing the marker
                    // that is still stored after a failed update.
                    currentMarker.Id = previousId;
                    currentMarker.FirstName = previousFirstName;
                    currentMarker.LastName = previousLastName;
                    currentMarker.FullName = previousFullName;

                    if (ScoreCard != null)
                    {
                        ScoreCard.Marker = currentMarker;
                    }                    

                    LogManager.Error(ex);
                }
            }
        }

        /// <summary>
        /// Only stores the id; no data is fetched until Initialize runs.
        /// </summary>
        public void Prepare(int scorecardId)
        {
            _scorecardId = scorecardId;
        }

        /// <summary>
        /// Loads the card and sets the loading, content and error flags so the view can show a
        /// spinner, the details or an error text.
        /// </summary>
        public async override Task Initialize()
        {
            // The base initialization runs before anything here.
            await base.Initialize();

            try
            {
                ShowLoadingIndicator = true;
                InformationText = "De gegevens worden opgehaald...";

                // Any failure in the fetch is handled by the catch below, which hides the content
                // and shows an error message.
                var scoreCard = await ScoreCardService.GetScoreCardAsync(_scorecardId).ConfigureAwait(false);
                // Going through the property setter refreshes every bound value derived from the
                // card.
                ScoreCard = scoreCard;

                // The content is shown only after the card has been assigned.
                ShowContent = true;
                InformationText = string.Empty;
            }
            catch (Exception ex)
            {
                // The class and method names are passed to the log as context.
                LogManager.Error(ex, nameof(ScoreCardDetailsViewModel), nameof(Initialize));
                ShowErrorMessage = true;
                ShowContent = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
            }
            finally
            {
                // The loading indicator is cleared whether or not the fetch succeeded.
                ShowLoadingIndicator = false;
            }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        /// <summary>
        /// False while no card is loaded.
        /// </summary>
        public bool IsQualifying
        {
            get { return ScoreCard != null && ScoreCard.IsQualifying; }
        }

        /// <summary>
        /// A status of ApprovedWaitingForPCC counts as not approved here, while the Approved text
        /// shows "Ja" for it.
        /// </summary>
        public bool IsQualifyingAndNotApproved
        {
            get { return IsQualifying && (ScoreCard.Status != ScoreCardStatus.Approved); }
        }

        /// <summary>
        /// Nearly every other value is computed from this card, which is why its setter raises a
        /// change for all properties.
        /// </summary>
        public ScoreCard ScoreCard
        {
            get => _scoreCard;
            set
            {
                SetProperty(ref _scoreCard, value);
                // Needed because derived properties such as Progress, MarkerName and
                // TotalNumberOfStrokes have no setters of their own to raise changes.
                this.RaiseAllPropertiesChanged();
            }
        }

        public string DateAndLocationHeading
        {
            get => _dateAndLocationHeading;
            set
            {
                _dateAndLocationHeading = value;
                this.RaisePropertyChanged(() => DateAndLocationHeading);
            }
        }

        public string ScoreHeading
        {
            get => _scoreHeading;
            set
            {
                _scoreHeading = value;
                this.RaisePropertyChanged(() => ScoreHeading);
            }
        }

        public string ScoreDetailsHeading
        {
            get => _scoreDetailsHeading;
            set
            {
                _scoreDetailsHeading = value;
                this.RaisePropertyChanged(() => ScoreDetailsHeading);
            }
        }

        public string RemarkHeading
        {
            get => _remarkHeading;
            set => SetProperty(ref _remarkHeading, value);
        }

        /// <summary>
        /// Null while no card is loaded; ShowRemark depends on it.
        /// </summary>
        public string Remarks => ScoreCard?.Remark;

        public string MarkerHeading
        {
            get => _markerHeading;
            set
            {
                _markerHeading = value;
                this.RaisePropertyChanged(() => MarkerHeading);
            }
        }

        public string ScoreCardHeading
        {
            get => _scoreCardHeading;
            set
            {
                _scoreCardHeading = value;
                this.RaisePropertyChanged(() => ScoreCardHeading);
            }
        }

        public string DateLabel
        {
            get => _dateLabel;
            set
            {
                _dateLabel = value;
                this.RaisePropertyChanged(() => DateLabel);
            }
        }

        public string CourseLabel
        {
            get => _courseLabel;
            set
            {
                _courseLabel = value;
                this.RaisePropertyChanged(() => CourseLabel);
            }
        }

        public string LoopLabel
        {
            get => _loopLabel;
            set => SetProperty(ref _loopLabel, value);
        }

        public string ScoreCardLabel
        {
            get => _scoreCardLabel;
            set
            {
                _scoreCardLabel = value;
                this.RaisePropertyChanged(() => ScoreCardLabel);
            }
        }

        public string PlayingHandicapLabel
        {
            get => _playingHandicapLabel;
            set
            {
                SetProperty(ref _playingHandicapLabel, value);
                RaisePropertyChanged(() => PlayingHandicapLabel);
            }
        }

        /// <summary>
        /// Another name for Progress, so it is null in the same cases.
        /// </summary>
        public decimal? HandicapDifference => Progress;
        
        public string QualifyingLabel
        {
            get => _qualifyingLabel;
            set
            {
                _qualifyingLabel = value;
                this.RaisePropertyChanged(() => QualifyingLabel);
            }

        }

        public string HandicapLabel
        {
            get => _handicapLabel;
            set
            {
                _handicapLabel = value;
                this.RaisePropertyChanged(() => HandicapLabel);
            }
        }

        public string HandicapSubLabel
        {
            get => _handicapSubLabel;
            set
            {
                _handicapSubLabel = value;
                this.RaisePropertyChanged(() => HandicapSubLabel);
            }
        }

        public string StablefordLabel
        {
            get => _stablefordLabel;
            set
            {
                _stablefordLabel = value;
                this.RaisePropertyChanged(() => StablefordLabel);
            }
        }

        public string TeeLabel
        {
            get => _teeLabel;
            set
            {
                _teeLabel = value;
                this.RaisePropertyChanged(() => TeeLabel);
            }
        }

        public string MarkerLabel
        {
            get => _markerLabel;
            set
            {
                _markerLabel = value;
                this.RaisePropertyChanged(() => MarkerLabel);
            }
        }

        public string ApprovedLabel
        {
            get => _approvedLabel;
            set
            {
                _approvedLabel = value;
                this.RaisePropertyChanged(() => ApprovedLabel);
            }
        }

        public string CardNumberLabel
        {
            get => _cardNumberLabel;
            set
            {
                _cardNumberLabel = value;
                this.RaisePropertyChanged(() => CardNumberLabel);
            }
        }

        /// <summary>
        /// Shown only for a non-qualifying card whose handicap after approval is below 54, for
        /// example 36.2 but not 54.
        /// </summary>
        public bool ShowWhatIfLabel
        {
            get { return ScoreCard != null && !ScoreCard.IsQualifying && ScoreCard.HandicapAfterApproval < 54; }
        }

        public string HandicapWhatIfLabel
        {
            get => _handicapWhatIfLabel;
            set => SetProperty(ref _handicapWhatIfLabel, value);
        }

        /// <summary>
        /// These labels are set without their own change event, so a binding only sees a new value
        /// when all properties are raised, for example when ScoreCard is assigned.
        /// </summary>
        public string ScoreDifferentialLabel
        {
            get => _scoreDifferentialLabel;
            set => _scoreDifferentialLabel = value;
        }

        public string TotalNumberOfStrokesLabel
        {
            get => _totalNumberOfStrokesLabel;
            set => _totalNumberOfStrokesLabel = value;
        }

        public string AdjustedGrossScoreLabel
        {
            get => _adjustedGrossScoreLabel;
            set => _adjustedGrossScoreLabel = value;
        }

        public string DeleteScoreCardButtonText
        {
            get => _deleteScoreCardButtonText;
            set => SetProperty(ref _deleteScoreCardButtonText, value);
        }

        public string DeleteScoreCardText
        {
            get => _deleteScoreCardText;
            set => SetProperty(ref _deleteScoreCardText, value);
        }

        public string ConfirmDeleteScoreCardText
        {
            get => _confirmDeleteScoreCardText;
            set => SetProperty(ref _confirmDeleteScoreCardText, value);
        }

        public string CancelDeleteScoreCardText
        {
            get => _cancelDeleteScoreCardText;
            set => SetProperty(ref _cancelDeleteScoreCardText, value);
        }

        public string IsCompetitionLabel
        {
            get => _isCompetitionLabel;
            set => _isCompetitionLabel = value;
        }

        public string PlayingConditionsLabel
        {
            get => _playingConditionsLabel;
            set => _playingConditionsLabel = value;
        }

        /// <summary>
        /// The delete button is offered only for a loaded, non-qualifying card, the same rule that
        /// DeleteScoreCard checks again.
        /// </summary>
        public bool ShowDeleteScoreCardButton => ScoreCard != null && !ScoreCard.IsQualifying;

        /// <summary>
        /// Changing the marker is allowed while the card is New, InProgress or WaitingForApproval;
        /// any other status, or no card, disables the command.
        /// </summary>
        public bool CanChangeMarker => ScoreCard != null && (ScoreCard.Status == ScoreCardStatus.WaitingForApproval || ScoreCard.Status == ScoreCardStatus.New || ScoreCard.Status == ScoreCardStatus.InProgress);
        
        /// <summary>
        /// Returns a single space instead of an empty string while no card is loaded.
        /// </summary>
        public string FormattedDate
        {
            get
            {
                if (ScoreCard == null)
                {
                    return " ";
                }
                else
                {
                    // The Dutch culture gives a Dutch month name; with the pattern this produces
                    // the day, the full month, the year and a 24-hour time after a comma.
                    var ci = new CultureInfo("nl");
                    return ScoreCard.Date.ToString("d MMMM yyyy, HH:mm", ci);
                }
            }
        }

        /// <summary>
        /// Turns the qualifying flag into "Ja" or "Nee", or an empty string without a card.
        /// </summary>
        public string IsScoreCardQualifying
        {
            get
            {
                if (ScoreCard == null)
                {
                    return string.Empty;
                }

                if (ScoreCard.IsQualifying == false)
                {
                    return "Nee";
                }
                else
                {
                    return "Ja";
                }
            }
        }

        public string IsCompetitionString
        {
            get
            {
                if (ScoreCard == null)
                {
                    return string.Empty;
                }

                if (ScoreCard.IsCompetition == false)
                {
                    return "Nee";
                }
                else
                {
                    return "Ja";
                }
            }
        }

        public bool IsCompetition
        {
            get => ScoreCard != null && ScoreCard.IsCompetition;
        }

        /// <summary>
        /// The handicap change caused by this card, after approval minus before it; null without a
        /// card or when the handicap before the card was not classified as EgaHandicap.
        /// </summary>
        public decimal? Progress
        {
            get
            {
                if (ScoreCard == null || ScoreCard.HandicapBeforeScoreCardClassification != HandicapClassification.EgaHandicap)
                {
                    return null;
                }
                else
                {
                    // For example 18.4 before and 17.9 after gives -0.5, an improvement.
                    return ScoreCard.HandicapAfterApproval - ScoreCard.HandicapBeforeScoreCard;
                }
            }
        }

        /// <summary>
        /// A null Progress compares unequal to 0 under lifted comparison, so this is also true when
        /// Progress is null.
        /// </summary>
        public bool ShowProgressView => Progress != 0;

        /// <summary>
        /// Shows the size of the change without a sign; the direction is given by
        /// ProgressArrowImage and ProgressBackgroundColor.
        /// </summary>
        public string FormattedProgress
        {
            get
            {
                if (ScoreCard != null && Progress.HasValue)
                {
                    // With -0.5 the value 0.5 is formatted; a positive change is formatted as is.
                    if (Progress < 0)
                    {
                        return NumberFormatter.FormatDecimal(Progress.Value * -1);
                    }
                    else
                    {
                        return NumberFormatter.FormatDecimal(Progress.Value);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Sums the stroke counts of all holes on the card, for example 4, 5 and 3 give 12; zero
        /// with no card or no scores.
        /// </summary>
        public int TotalNumberOfStrokes
        {
            get
            {
                if (ScoreCard == null || ScoreCard.Scores == null || ScoreCard.Scores.Count == 0)
                {
                    return 0;
                }

                int strokes = 0;

                foreach (var score in ScoreCard.Scores)
                {
                    strokes += score.NumberOfStrokes;
                }

                return strokes;
            }
        }

        /// <summary>
        /// Works like TotalNumberOfStrokes but sums the adjusted strokes of each hole.
        /// </summary>
        public int AdjustedGrossScore
        {
            get
            {
                if (ScoreCard == null || ScoreCard.Scores == null || ScoreCard.Scores.Count == 0)
                {
                    return 0;
                }

                int strokes = 0;

                foreach (var score in ScoreCard.Scores)
                {
                    strokes += score.AdjustedStrokes;
                }

                return strokes;
            }
        }

        /// <summary>
        /// Gives a fixed text without a card and while the card waits for its PCC value, and the
        /// PCC number otherwise.
        /// </summary>
        public string PlayingConditions
        {
            get
            {
                if (ScoreCard == null)
                {
                    return "Nog niet bekend";
                }

                // In this status the card is approved but the playing conditions value is not yet
                // final.
                if(ScoreCard.Status == ScoreCardStatus.ApprovedWaitingForPCC)
                {
                    return "In afwachting";
                }

                return ScoreCard.PCC.ToString();
            }
        }

        /// <summary>
        /// Zero when no card is loaded, so the view shows 0 instead of an empty value.
        /// </summary>
        public decimal ScoreDifferential
        {
            get
            {
                if (ScoreCard == null)
                {
                    return 0;
                }
                return ScoreCard.ScoreDifferential;
            }
        }

        /// <summary>
        /// A negative Progress, a lower handicap, gives green; zero, a positive change and null all
        /// give red.
        /// </summary>
        public Color ProgressBackgroundColor => Progress < 0 ? Colors.SecondaryGreen : Colors.PrimaryRed;

        /// <summary>
        /// Follows the same rule as the colour: only a negative Progress points down.
        /// </summary>
        public string ProgressArrowImage => Progress < 0 ? "icon-arrow-down" : "icon-arrow-up";

        /// <summary>
        /// Falls back to GeenTee while no card is loaded.
        /// </summary>
        public Tee TeeEnum => ScoreCard != null ? ScoreCard.Tee : Shared.Enums.Tee.GeenTee;

        public string Tee => ScoreCard?.Tee.Name() ?? string.Empty;

        /// <summary>
        /// Builds the icon name from the enum name in lower case, for example GeenTee gives
        /// icon-tee-geentee.
        /// </summary>
        public string TeeImage => ScoreCard != null ? string.Format("icon-tee-{0}", ScoreCard.Tee.ToString().ToLower()) : string.Empty;

        /// <summary>
        /// Empty when the card, its marker or the marker's full name is missing.
        /// </summary>
        public string MarkerName
        {
            get
            {
                if (ScoreCard == null || ScoreCard.Marker == null || String.IsNullOrEmpty(ScoreCard.Marker.FullName))
                {
                    return String.Empty;
                }
                else
                {
                    // A non-qualifying card shows the not-applicable text even when a marker is
                    // stored.
                    var returnedName = ScoreCard.IsQualifying ? ScoreCard.Marker.FullName : "Niet van toepassing";
                    return returnedName;
                }
            }
        }

        /// <summary>
        /// "Ja" covers both Approved and ApprovedWaitingForPCC; a non-qualifying card has no
        /// approval and shows the not-applicable text.
        /// </summary>
        public string Approved
        {
            get
            {
                if (ScoreCard == null)
                {
                    return string.Empty;
                }

                if (ScoreCard.IsQualifying == false)
                {
                    return "Niet van toepassing";
                }
                else if (ScoreCard.Status == Shared.Enums.ScoreCardStatus.Approved || ScoreCard.Status == Shared.Enums.ScoreCardStatus.ApprovedWaitingForPCC)
                {
                    return "Ja";
                }
                else
                {
                    return "Nee";
                }
            }
        }

        /// <summary>
        /// A qualifying card shows the handicap after approval, any other card the handicap from
        /// before the card.
        /// </summary>
        public string HandicapQualifyingOrNonQualifying
        {
            get
            {
                if (ScoreCard == null)
                {
                    return String.Empty;
                }

                if (ScoreCard.IsQualifying == true)
                {
                    return NumberFormatter.FormatDecimal(ScoreCard.HandicapAfterApproval);
                }

                return NumberFormatter.FormatDecimal(ScoreCard.HandicapBeforeScoreCard);
            }
        }

        /// <summary>
        /// Empty string while no card is loaded.
        /// </summary>
        public string HandicapAfterApproval => ScoreCard != null ? NumberFormatter.FormatDecimal(ScoreCard.HandicapAfterApproval) : String.Empty;

        /// <summary>
        /// True only when the card has a non-empty remark.
        /// </summary>
        public bool ShowRemark => !string.IsNullOrEmpty(Remarks);

        /// <summary>
        /// Shows a dash when there is no card or no loop name.
        /// </summary>
        public string LoopName
        {
            get
            {
                if (ScoreCard == null || string.IsNullOrEmpty(ScoreCard.LoopName))
                {
                    return "-";
                }
                else
                {
                    return ScoreCard.LoopName;
                }
            }
        }

        /// <summary>
        /// The commands are read-only properties over the instances built in the constructor.
        /// </summary>
        public IMvxCommand ViewScoreCardCommand => _viewScoreCardCommand;

        public IMvxCommand ChangeMarkerCommand => _changeMarkerCommand;

        public IMvxCommand PromptDeleteScoreCardCommand => _promptDeleteScoreCardCommand;

        public IMvxCommand DeleteScoreCardCommand => _deleteScoreCardCommand;
    }
}
