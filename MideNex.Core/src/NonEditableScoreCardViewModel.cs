/*
 * Shows a read-only score card chosen by id: Prepare stores the id passed on navigation, and each
 * time the view is appearing LoadScoreCard fetches the card, splits its hole scores into played
 * and non-played PresentableScore lists and raises every property. Totals and the adjusted flag
 * are computed on read from the loaded ScoreCard through ScorecardTotalsHelper, so the view picks
 * them up when all properties are raised after loading. HasNoScores, ShowEmptyText and ShowScores
 * depend on the loading flag and are raised by hand before and after the load.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Drawing = System.Drawing;
using MideNex.Core.Services;
using MideNex.PresentationHints;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using MideNex.Helpers;
using MideNex.ViewModels.MyGame.Scores;

namespace MideNex
{
    public class NonEditableScoreCardViewModel : BaseLoadingViewModel, IMvxViewModel<ScorecardParameter>
    {
        private int _scoreCardId;
        private bool _showErrorMessage;
        private ScoreCard _scoreCard;
        private string _holeHeadingText;
        private string _parHeadingText;
        private string _personalParHeadingText;
        private string _numberOfStrokesHeadingText;
        private string _stablefordHeadingText;
        private string _nonPlayedHolesHeadingText;

        [MvxInject] public IScoreCardManager ScoreCardService { get; set; }

        public NonEditableScoreCardViewModel()
        {
            Title = "Scorekaart";
            HoleHeadingText = "HOLE";
            ParHeadingText = "PAR";
            PersonalParHeadingText = "+IK";
            NumberOfStrokesHeadingText = "SLAGEN";
            StablefordHeadingText = "STABLEFORD";
            NonPlayedHolesHeadingText = "NIET GESPEELDE HOLES";
            TotalFooterText = "TOTAAL";
        }

        /// <summary>
        /// Called during navigation before the view appears, so _scoreCardId is set by the time
        /// LoadScoreCard runs.
        /// </summary>
        public void Prepare(ScorecardParameter parameters)
        {
            _scoreCardId = parameters.ScorecardId;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Reloads each time the view is about to appear; the task is started without being
            // awaited.
            MvxNotifyTask.Create(LoadScoreCard());
        }

        public bool ShowNonPlayedHolesHeadingText
        {
            // Depends on NonPlayedScores, which LoadScoreCard fills on the main thread before
            // raising all properties.
            get { return NonPlayedScores.Count > 0; }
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

        public bool HasNoScores
        {
            // True when no card is loaded, when its score collection is null, or when it holds
            // zero scores.
            get { return _scoreCard?.Scores == null || _scoreCard.Scores.Any() == false; }
        }

        public bool ShowEmptyText
        {
            // ShowEmptyText and ShowScores never both hold, and both are false while loading.
            get { return HasNoScores && ShowLoadingIndicator == false; }
        }

        public bool ShowScores
        {
            get { return HasNoScores == false && ShowLoadingIndicator == false; }
        }

        public string EmptyScorecardText
        {
            get { return "Deze scorekaart heeft geen beschikbare holes"; }
        }

        public ScoreCard ScoreCard
        {
            get { return _scoreCard; }
            set
            {
                _scoreCard = value;
                RaisePropertyChanged(() => ScoreCard);
            }
        }

        /// <summary>
        /// Filled by LoadScoreCard with the holes that have at least one stroke; holes with zero
        /// strokes go to NonPlayedScores.
        /// </summary>
        public List<PresentableScore> Scores { get; internal set; }

        public List<PresentableScore> NonPlayedScores { get; internal set; }

        public string HoleHeadingText
        {
            get { return _holeHeadingText; }
            set
            {
                _holeHeadingText = value;
                this.RaisePropertyChanged(() => HoleHeadingText);
            }
        }

        public string ParHeadingText
        {
            get { return _parHeadingText; }
            set
            {
                _parHeadingText = value;
                this.RaisePropertyChanged(() => ParHeadingText);
            }
        }

        public string PersonalParHeadingText
        {
            get { return _personalParHeadingText; }
            set
            {
                _personalParHeadingText = value;
                this.RaisePropertyChanged(() => PersonalParHeadingText);
            }
        }

        public string NumberOfStrokesHeadingText
        {
            get { return _numberOfStrokesHeadingText; }
            set
            {
                _numberOfStrokesHeadingText = value;
                this.RaisePropertyChanged(() => NumberOfStrokesHeadingText);
            }
        }

        public string StablefordHeadingText
        {
            get { return _stablefordHeadingText; }
            set
            {
                _stablefordHeadingText = value;
                RaisePropertyChanged(() => StablefordHeadingText);
            }
        }

        public string NonPlayedHolesHeadingText
        {
            get { return _nonPlayedHolesHeadingText; }
            // Uses SetProperty, which raises the change notification only when the value differs.
            set { SetProperty(ref _nonPlayedHolesHeadingText, value); }
        }
        
        public string TotalFooterText { get; internal set; }

        public string TotalHitsText
        {
            get
            { 
                if (ScoreCard != null)
                {
                    return ScorecardTotalsHelper.GetTotalHitsText(ScoreCard, false);
                }

                // Empty string rather than null when no card is loaded yet.
                return "";
            }
        }
        
        public Drawing.Color TotalHitsTextColor
        {
            get
            {
                // Unlike the text totals, there is no null check here; ScoreCard is handed to the
                // helper as is.
                return ScorecardTotalsHelper.TotalHitsColor(ScoreCard);
            }
        }

        public bool IsAdjusted
        {
            get
            {
                return ScorecardTotalsHelper.IsAdjusted(ScoreCard);
            }
        }

        public string AdjustedTotalHitsText
        {
            get
            {               
                if (ScoreCard != null)
                {
                    return ScorecardTotalsHelper.GetAdjustTotalHitsText(ScoreCard);
                }
                return "";
            }
        }

        public string TotalStablefordText
        {
            get
            {
                if (ScoreCard != null && ScoreCard.Scores != null)
                {
                    // Sums the Stableford points of every hole; a total of zero shows the same
                    // dash as a missing card, e.g. points 2, 3 and 0 give "5" while all zeros give
                    // "-".
                    var total = ScoreCard.Scores.Sum(c => c.Stableford);

                    return total != 0 ? total.ToString() : "-";
                }
                return "-";
            }
        }
        
        private async Task LoadScoreCard()
        {
            try
            {
                ShowLoadingIndicator = true;
                // Raised by hand because these getters read ShowLoadingIndicator, so both the
                // empty text and the scores are hidden while loading.
                await this.RaisePropertyChanged(() => HasNoScores);
                await this.RaisePropertyChanged(() => ShowEmptyText);
                await this.RaisePropertyChanged(() => ShowScores);
                InformationText = "De gegevens worden opgehaald...";
                
                // If the service throws, the catch block shows the error text and ScoreCard keeps
                // its previous value.
                ScoreCard = await ScoreCardService.GetScoreCard(_scoreCardId);
                
                //Base.RaisePropertyChanged must be on main thread.
                await InvokeOnMainThreadAsync(async () =>
                {
                    var presentableScores = PresentableScore.CreatePresentableScores(ScoreCard.Scores.ToList())
                        .ToList();
                    // Splits by stroke count: for example 18 holes of which 9 have zero strokes
                    // give 9 entries in Scores and 9 in NonPlayedScores.
                    Scores = presentableScores.Where(c => c.NumberOfStrokes > 0).ToList();
                    NonPlayedScores = presentableScores.Where(c => c.NumberOfStrokes == 0).ToList();
                    // Refreshes every binding at once, including the totals, colour, adjusted flag
                    // and non-played heading that are computed from the new card and lists.
                    await this.RaiseAllPropertiesChanged().ConfigureAwait(false);
                    ShowLoadingIndicator = false;
                    InformationText = string.Empty;
                }).ConfigureAwait(false);
                
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, new[]
                {
                    nameof(NonEditableScoreCardViewModel), nameof(Initialize)
                });
                // ShowErrorMessage does not feed HasNoScores, ShowEmptyText or ShowScores; the
                // finally block re-raises those after the loading flag has dropped.
                ShowErrorMessage = true;
                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
            }
            finally
            {
                await this.RaisePropertyChanged(() => HasNoScores);
                await this.RaisePropertyChanged(() => ShowEmptyText);
                await this.RaisePropertyChanged(() => ShowScores);
            }
        }
    }
}
