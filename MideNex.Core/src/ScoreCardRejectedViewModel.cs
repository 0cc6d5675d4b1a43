/*
 * Shows a scorecard that the marker rejected and lets the player edit the scores and submit it
 * again. Prepare stores the scorecard id. Initialize fetches the scorecard and wraps its scores in
 * PresentableScore rows that share the UpdateTotals command, and TotalHitsText sums the strokes
 * across those rows. SubmitCommand asks for confirmation, copies the edited rows back into the
 * fetched scorecard, submits it and closes the screen.
 */
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MideNex.Core.Services;
using System.Linq;
using System;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.IoC;
using MideNex.Shared.Exceptions.Forbidden;
using System.Collections.ObjectModel;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.PresentationHints;

namespace MideNex
{
    public class ScoreCardRejectedViewModel : BaseLoadingViewModel, IMvxViewModel<ScorecardParameter>
    {
        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }

        /// <summary>
        /// Set in Prepare, which must run before Initialize uses it for the fetch.
        /// </summary>
        private int _scorecardId;
        private string _popupText;
        private string _courseLabel;
        private string _dateLabel;
        private string _markerLabel;
        private string _reasonLabel;
        private string _holeHeadingText;
        private string _parHeadingText;
        private string _personalParHeadingText;
        private string _numberOfStrokesHeadingText;
        private string _submitButtonText;
        private bool _showLoadingIndicatorInButton;
        private ScoreCard _scoreCard;
        private IMvxCommand _submitCommand;
        private PresentableScore _presentableScore;

        public ScoreCardRejectedViewModel()
        {
            Title = "Afgekeurde scorekaart";
            TrackId = TrackView.ScoreCardAfgekeurd;

            PopupText = "Pas je scorekaart aan en dien opnieuw in om goedgekeurd te kunnen worden";
            CourseLabel = "Golfbaan";
            DateLabel = "Datum";
            MarkerLabel = "Marker";
            ReasonLabel = "Motivatie";

            HoleHeadingText = "HOLE";
            ParHeadingText = "PAR";
            PersonalParHeadingText = "+IK";
            NumberOfStrokesHeadingText = "SLAGEN";
            SubmitButtonText = "Opnieuw indienen";

            TotalFooterText = "TOTAAL";

            // Re-raises TotalHitsText so the total is summed again from the rows, then stores the
            // row it was given in PresentableScore.
            UpdateTotals = new MvxCommand<PresentableScore>(updatedScore => {
                RaisePropertyChanged(() => TotalHitsText);
                PresentableScore = updatedScore;
            });

            // Opens a confirmation dialog first. The submit happens only in the confirm callback,
            // so cancelling leaves the scorecard untouched.
            _submitCommand = new MvxCommand(() => {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Confirm("Wanneer je opnieuw indient wordt de scorekaart opnieuw naar je marker verstuurd", async () => {
                    try
                    {
                        this.ShowLoadingIndicatorInButton = true;

                        // Copies each row's Score back into the scorecard before submitting, so
                        // the edited values are what gets sent. This replaces the scorecard's
                        // Scores with a new list.
                        this._scoreCard.Scores = Scores.Select(c => c.Score).ToList();
                        await ScoreCardService.SubmitScoreCard(this._scoreCard);

                        this.ShowLoadingIndicatorInButton = false;

                        // The screen closes only after a successful submit. On failure it stays
                        // open with the edits intact, so the user can try again.
                        await NavigationService.Close(this);
                    }
                    catch (Exception ex)
                    {
                        // The button's loading state is reset before logging and alerting, so the
                        // button does not stay in its loading state.
                        this.ShowLoadingIndicatorInButton = false;
                        LogManager.Error(ex, new[] { "ScoreCardRejectedViewModel", "_submitCommand" });
                        MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart af te ronden. Probeer het later nog een keer", () => { }, "Er is een fout opgetreden", "OK");
                    }
                }, "Weet je zeker dat je de scores juist hebt aangepast?", "OK", "Annuleren");                
            });
        }

        public void Prepare(ScorecardParameter parameter)
        {
            this._scorecardId = parameter.ScorecardId;
        }

        /// <summary>
        /// Runs after Prepare; the fetch depends on the id stored there.
        /// </summary>
        public override async Task Initialize() {
            await base.Initialize();

            try {
                ShowLoadingIndicator = true;

                InformationText = "Bezig met het ophalen van de scorekaart...";

                ScoreCard = await ScoreCardService.GetScoreCard(this._scorecardId);
                // Rows are built from the fetched scores and given UpdateTotals. Scores has no
                // notifying setter, so it and the properties computed from it are raised
                // explicitly below.
                Scores = PresentableScore.CreatePresentableScores(ScoreCard.Scores, UpdateTotals, null);

                await RaisePropertyChanged(() => Scores).ConfigureAwait(false);
                // Unlike FormattedDate, FormattedCourse is not raised by the ScoreCard setter, so
                // it is raised here.
                await RaisePropertyChanged(() => FormattedCourse).ConfigureAwait(false);
                await RaisePropertyChanged(() => TotalHitsText).ConfigureAwait(false);

                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                ShowContent = true;

            }
            catch (ForbiddenException forbidden)
            {
                // ForbiddenException gets its own message. In both catch clauses ShowContent stays
                // false, so only the information text is shown.
                LogManager.Error(forbidden, new[] { "ScoreCardRejectedViewModel", "Initialize" });

                ShowLoadingIndicator = false;
                InformationText = "De scorekaart bestaat mogelijk niet meer. Deze actie is niet meer nodig.";
            } catch (Exception ex) {
                LogManager.Error(ex, new[] { "ScoreCardRejectedViewModel", "Initialize" });

                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetScoreCard);
            }
        }

        public ObservableCollection<PresentableScore> Scores { get; internal set; }

        /// <summary>
        /// SetProperty notifies only when the value actually changes. The setters further down that
        /// call RaisePropertyChanged directly notify on every assignment.
        /// </summary>
        public string PopupText {
            get { return _popupText; }
            set { SetProperty(ref _popupText, value); }
        }

        public string CourseLabel {
            get { return _courseLabel; }
            set { SetProperty(ref _courseLabel, value); }
        }

        public string DateLabel {
            get { return _dateLabel; }
            set { SetProperty(ref _dateLabel, value); }
        }

        public string MarkerLabel {
            get { return _markerLabel; }
            set { SetProperty(ref _markerLabel, value); }
        }

        public string ReasonLabel {
            get { return _reasonLabel; }
            set { SetProperty(ref _reasonLabel, value); }
        }

        public string HoleHeadingText {
            get { return _holeHeadingText; }
            set { SetProperty(ref _holeHeadingText, value); }
        }

        public string ParHeadingText {
            get { return _parHeadingText; }
            set
            {
                _parHeadingText = value;
                RaisePropertyChanged(nameof(ParHeadingText));
            }
        }

        public string PersonalParHeadingText {
            get { return _personalParHeadingText; }
            set
            {
                _personalParHeadingText = value;
                RaisePropertyChanged(nameof(PersonalParHeadingText));
            }
        }

        public string NumberOfStrokesHeadingText {
            get { return _numberOfStrokesHeadingText; }
            set
            {
                _numberOfStrokesHeadingText = value;
                RaisePropertyChanged(nameof(NumberOfStrokesHeadingText));
            }
        }

        public string SubmitButtonText {
            get { return _submitButtonText; }
            set
            {
                _submitButtonText = value;
                RaisePropertyChanged(() => this.SubmitButtonText);
            }
        }

        public string TotalFooterText { get; internal set; }

        /// <summary>
        /// Sums NumberOfStrokes over all rows and shows a dash before loading or when the sum is
        /// zero. Rows of 4, 5 and 3 strokes give "12"; rows that are all 0 give "-".
        /// </summary>
        public string TotalHitsText
        {
            get {
                if (Scores == null)
                    return "-";

                var totalStrokes = Scores.Sum(c => c.NumberOfStrokes);

                return totalStrokes != 0 ? totalStrokes.ToString() : "-";
            }
        }

        public bool ShowLoadingIndicatorInButton {
            get { return _showLoadingIndicatorInButton; }
            set
            {
                _showLoadingIndicatorInButton = value;
                RaisePropertyChanged(() => ShowLoadingIndicatorInButton);
            }
        }

        /// <summary>
        /// Setting the scorecard also refreshes FormattedDate, which is built from its Date.
        /// </summary>
        public ScoreCard ScoreCard
        {
            get { return this._scoreCard; }
            set
            {
                this._scoreCard = value;
                RaisePropertyChanged(() => ScoreCard);
                RaisePropertyChanged(() => this.FormattedDate);
            }
        }

        /// <summary>
        /// Returns a single space while no scorecard is loaded. Otherwise it returns the course
        /// name and city joined by a comma.
        /// </summary>
        public string FormattedCourse
        {
            get
            {
                if (this.ScoreCard == null)
                    return " ";

                return string.Format("{0}, {1}", this.ScoreCard.Course.Name, this.ScoreCard.Course.City);
            }
        }

        public string FormattedDate
        {
            get
            {
                if (this.ScoreCard == null)
                    return " ";

                // Only the date part uses the nl culture, which gives the full month name in that
                // language. The time uses the current culture with a 24-hour HH:mm pattern, and
                // the format string adds a literal suffix after it.
                var culture = new System.Globalization.CultureInfo("nl");
                return string.Format("{0}, {1} uur", this.ScoreCard.Date.ToString("d MMMM yyyy", culture), this.ScoreCard.Date.ToString("HH:mm"));
            }
        }

        public IMvxCommand SubmitCommand => this._submitCommand;

        public MvxCommand<PresentableScore> UpdateTotals { get; internal set; }
        public PresentableScore PresentableScore {
            get => _presentableScore;
            set => SetProperty(ref _presentableScore, value);
        }
    }
}
