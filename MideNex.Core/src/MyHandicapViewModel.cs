/*
 * Loads a handicap summary for the screen and turns it into bindable rows. Initialize shows a
 * loading state and awaits CreateHandicapIndexRecords, which fetches the summary from
 * ScoreCardManager, stores it (raising every property) and builds one HandicapIndexListItem per
 * summary entry through the IoC container. Any exception is logged and switches the screen to an
 * error state. CurrentHandicapText, LowHandicap, HasLowHandicap and ShowCapIndicator are all
 * computed from the stored response, and a command navigates from a row to its score card details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Core.Services;
using MideNex.Helpers;
using MideNex.ViewModels.MyGame.Handicap;
using MideNex.Shared;
using MideNex.Shared.Responses.ScoreCardService;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MideNex.Shared.Models;
using MideNex.Users.Application.Contracts;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex
{
    public class MyHandicapViewModel : BaseLoadingViewModel
    {
        /// <summary>
        /// Filled by MvvmCross property injection after construction, so it cannot be used inside
        /// the constructor.
        /// </summary>
        [MvxInject]
        public IGetProfileUseCase GetProfileUseCase { get; set; }

        [MvxInject]
        public IScoreCardManager ScoreCardManager { get; set; }

        private string _scoresHeaderText;
        public string ScoresHeaderText
        {
            get { return _scoresHeaderText; }
            set { SetProperty(ref _scoresHeaderText, value); }
        }

        private string _scoreDifferentialHeaderText;
        public string ScoreDifferentialHeaderText
        {
            get { return _scoreDifferentialHeaderText; }
            set { SetProperty(ref _scoreDifferentialHeaderText, value); }
        }

        public IMvxAsyncCommand<HandicapIndexListItem> NavigateToScoreCard { get; set; }

        bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        public string CurrentHandicapText
        {
            get
            {
                // Returns the empty string until a summary has been loaded.
                if (HandicapResponse != null)
                {
                    return HandicapResponse.HandicapIndex.ToString();
                }

                return "";
            }
        }

        List<HandicapIndexListItem> _handicapIndexScores;
        public List<HandicapIndexListItem> HandicapIndexScores
        {
            get { return _handicapIndexScores; }
            set
            {
                _handicapIndexScores = value;
                RaisePropertyChanged(() => HandicapIndexScores);
                // ShowContent follows the list: a null or empty list hides the content, so
                // assigning this property also toggles visibility.
                ShowContent = HandicapIndexScores != null && HandicapIndexScores.Any();
            }
        }

        Profile _profile;
        public Profile Profile
        {
            get { return _profile; }
            internal set
            {
                SetProperty(ref _profile, value);
                RaisePropertyChanged(nameof(CurrentHandicapText));
            }
        }

        public string LowHandicap
        {
            get
            {
                // Empty unless the response carries a low index; otherwise the value is placed
                // after a fixed label using the current culture's formatting.
                if (HandicapResponse != null && HasLowHandicap)
                {
                    return string.Format("LOW HANDICAP: {0}", HandicapResponse.LowHandicapIndex);
                }

                return "";
            }
        }

        public bool HasLowHandicap
        {
            get
            {
                return HandicapResponse != null && HandicapResponse.LowHandicapIndex != null;
            }
        }

        public bool ShowCapIndicator
        {
            get
            {
                // Hidden while loading even when the cap applies. Because it reads
                // ShowLoadingIndicator, Initialize raises it again at the end, after the indicator
                // has been turned off.
                return HandicapResponse != null && HandicapResponse.IsCapApplied && !ShowLoadingIndicator;
            }
        }

        GetHandicapIndexSummaryReponse _handicapResponse;
        GetHandicapIndexSummaryReponse HandicapResponse
        {
            get { return _handicapResponse; }
            set
            {
                _handicapResponse = value;
                // Several public properties are computed from this private response, so raising
                // all properties lets one assignment refresh every one of them.
                RaiseAllPropertiesChanged();
            }
        }


        public MyHandicapViewModel()
        {
            Title = "Mijn handicap";
            ScoresHeaderText = "SCORES";
            ScoreDifferentialHeaderText = "DAGRESULTAAT";

            TrackId = TrackView.MijnHandicap;

            NavigateToScoreCard = new MvxAsyncCommand<HandicapIndexListItem>(NavigateToScoreCardDetails);
        }

        public async override Task Initialize()
        {
            try
            {
                // Start the data retrieval process
                ShowLoadingIndicator = true;
                InformationText = "De gegevens worden opgehaald...";

                // The continuation may resume off the UI thread because of ConfigureAwait(false).
                await CreateHandicapIndexRecords().ConfigureAwait(false);

                // Raised explicitly because HandicapIndexScores is assigned only when the summary
                // has entries; when it has none, the view still gets a notification here.
                await RaisePropertyChanged(() => HandicapIndexScores).ConfigureAwait(false);

                ShowLoadingIndicator = false;
                InformationText = string.Empty;
            }
            catch (Exception e)
            {
                // Any exception from loading ends up here. Content is hidden, the loader is
                // stopped, and the information text is replaced by a generic fetch-data error.
                LogManager.Error(e, "MyHandicapViewModel", "Initialize");
                ShowErrorMessage = true;
                ShowContent = false;
                ShowLoadingIndicator = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
            }

            // Runs on both the success path and the error path, since ShowCapIndicator depends on
            // ShowLoadingIndicator, which has just changed.
            await RaisePropertyChanged(() => ShowCapIndicator);
        }


        async Task NavigateToScoreCardDetails(HandicapIndexListItem handicap)
        {
            // Passes only the selected row's score card id as the navigation parameter, so the row
            // must carry a Summary.
            await this.NavigationService.Navigate<int>(typeof(ScoreCardDetailsViewModel), handicap.Summary.ScoreCardId).ConfigureAwait(false);
        }

        private async Task CreateHandicapIndexRecords()
        {
            var result = await ScoreCardManager.GetHandicapIndexSummary().ConfigureAwait(false);
            HandicapResponse = result;

            var handicapIndexes = new List<HandicapIndexListItem>();

            // When the summary list is null or empty, HandicapIndexScores is left unchanged, so
            // ShowContent keeps its previous value.
            if (HandicapResponse.HandicapSummary != null && HandicapResponse.HandicapSummary.Count > 0)
            {
                foreach (HandicapSummary summary in HandicapResponse.HandicapSummary)
                {
                    // Each row is built through the IoC provider so that its own dependencies are
                    // resolved, and Prepare(summary) then supplies the item added to the list.
                    handicapIndexes.Add(MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<HandicapIndexListItem>().Prepare(summary));
                }

                HandicapIndexScores = handicapIndexes;
            }
        }
    }
}
