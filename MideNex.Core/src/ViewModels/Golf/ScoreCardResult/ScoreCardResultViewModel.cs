/*
 * Shows the result of a scorecard known only by its id: Prepare stores the id, and Initialize
 * fetches the card and then the member profile behind a loading indicator. Assigning ScoreCard
 * drives the rest of the screen, raising FormattedDate, choosing Heading from the qualifying flag
 * and status, and asking the scorecard service to turn the card into ResultItems. Share buttons
 * appear only for qualifying rounds whose status is not NoReturn. After loading, the sponsor
 * banner is fetched; each time the view appears a games-played counter is bumped, and once the
 * review flag is set a review prompt shows until the user accepts or declines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Web;
using MideNex.Core.Interfaces;
using MideNex.Core.PresentationHints;
using MideNex.Core.Services;
using MideNex.Core.ViewModels;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Sponsor;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Fenmenix.Mvx.Plugin.Connect;
using Xamarin.Essentials;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.ViewModels.Golf.ScoreCardResult
{
    public class ScoreCardResultViewModel : BaseLoadingViewModel,
        IMvxViewModel<ScorecardParameter>
    {
        /// <summary>
        /// Holds the last banner fetched; NavigateToSponsor does nothing until this has a non-empty
        /// TargetUrl.
        /// </summary>
        SponsorImage _sponsorImage;
        public MvxAsyncCommand _selectSponsorCommand;
        public string _sponsorUrl;

        /// <summary>
        /// Copied from the navigation parameter in Prepare and used by Initialize to fetch the
        /// card.
        /// </summary>
        private int _scoreCardId;
        private bool _showErrorMessage;
        private bool _showShareButtons;

        private ScoreCard _scoreCard;

        private Shared.Models.Profile _profile;
        private List<ScoreCardResultItem> _resultItems;
        private string _heading;
        private string _shareText;
        private string _errorMessage;
        private string _toMyGameButtonText;

        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }

        [MvxInject]
        public IAccountService AccountService { get; set; }

        [MvxInject]
        public IUserInteraction UserInteraction { get; set; }

        [MvxInject]
        public ISponsorService SponsorService { get; set; }

        [MvxInject]
        public IConnectPlugin ConnectPlugin { get; set; }

        public MvxAsyncCommand SelectSponsorCommand
        {
            get => _selectSponsorCommand;
            set => SetProperty(ref _selectSponsorCommand, value);
        }

        public string SponsorUrl
        {
            get => _sponsorUrl;
            set => SetProperty(ref _sponsorUrl, value);
        }

        /// <summary>
        /// Sent as the share text for every card, with Heading as the title and the card's ShareUrl
        /// as the link.
        /// </summary>
        public string ShareTextQualifyingRound = "Ik heb met de #appFairwayClub een qualifying ronde gespeeld";

        public ScoreCardResultViewModel()
        {
            Title = "Scorekaart afgerond";
            ToMyGameButtonText = "Naar mijn spel";
            ShareText = "Delen";
            TrackId = TrackView.ScoreCardResultaat;

            ToMyGameCommand = new MvxCommand(NavigateToMyGame);

            ShareCommand = new MvxAsyncCommand(ShareLink);
            
            // Created in the constructor so the banner binding has a command from the start; it
            // does nothing until GetSponsorImage has stored a banner with a target.
            SelectSponsorCommand = new MvxAsyncCommand(NavigateToSponsor);
        }

        public void Prepare(ScorecardParameter parameter)
        {
            // Only the id is kept; the card is loaded in Initialize, so ScoreCard is null until
            // then.
            _scoreCardId = parameter.ScorecardId;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                ShowLoadingIndicator = true;
                InformationText = "Jouw resultaten worden opgehaald...";

                // Goes through the ScoreCard setter, which builds Heading and ResultItems, so both
                // are ready before the loading indicator is hidden.
                ScoreCard = await ScoreCardService.GetScoreCard(_scoreCardId);

                // Requested only after the card loads; if either call throws, the catch below runs
                // and neither ShowContent nor ShowShareButtons is set.
                this.Profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);

                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                ShowContent = true;

                // Qualifying scorecard
                ShowShareButtons = ScoreCard.IsQualifying && ScoreCard.Status != ScoreCardStatus.NoReturn;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(ScoreCardResultViewModel), nameof(Initialize));
                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                // Replaces the information text with the error panel; the content stays hidden
                // because ShowContent is set only on success.
                ShowErrorMessage = true;
                ErrorMessage =
                    "Gefeliciteerd, je hebt zojuist een ronde gespeeld! Kom later terug om jouw resultaten en awards te zien.";
            }
            
            // Runs after both success and failure, so a banner can show next to the error message.
            await GetSponsorImage().ConfigureAwait(false);
            
            await RaisePropertyChanged(() => ToMyGameCommand).ConfigureAwait(false);
        }

        async Task GetSponsorImage()
        {
            try
            {
                // Any exception is swallowed, which leaves SponsorUrl as it was and keeps the
                // banner hidden.
                var sponsorImage = await SponsorService.GetSponsorImage(new Guid("924944D4-2D44-43AB-B292-72AE4A3749C4")).ConfigureAwait(false);
                _sponsorImage = sponsorImage;
                // Each "{0}" in the banner template becomes "400x", e.g. "banner_{0}.png" gives
                // "banner_400x.png".
                SponsorUrl = _sponsorImage.BannerUrl.Replace("{0}", "400x");
            }
            catch (Exception)
            {
            }
        }

        async Task NavigateToSponsor()
        {
            // A missing banner and a banner without a link both skip tracking and browsing.
            if (!string.IsNullOrEmpty(_sponsorImage?.TargetUrl))
            {
                await Tracker.TrackEvent("click_callaway");
                ConnectPlugin.Browse(_sponsorImage.TargetUrl);
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Incremented on every appearance of this view, including returning to it, not only
            // when a new card is loaded.
            Settings.NumberOfGamesPlayed++;

            // Exact equality, so the flag is set only when the counter goes from 4 to 5; later
            // appearances (6, 7, …) leave it alone, and it stays true until the prompt clears it.
            if (Settings.NumberOfGamesPlayed == 5)
            {
                Settings.ShowAppStoreDialog = true;
            }

            // Called on every appearance; it returns early unless the flag is set.
            StoreReview();
        }

        async Task ShareLink()
        {
            try
            {
                // Uri attaches the card's share link, so the share sheet carries a title, the
                // fixed text and the link.
                var message = new ShareTextRequest { Title = Heading, Text = ShareTextQualifyingRound, Uri = ScoreCard.ShareUrl };

                await Share.RequestAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // An exception from the platform share sheet shows this alert and is logged; the
                // command itself does not throw.
                UserInteraction.Alert("Het is helaas niet gelukt de link te delen");
                LogManager.Error(ex, nameof(ScoreCardResultViewModel), nameof(ShareCommand), "Occurrence_1");
            }
        }

        /// <summary>
        /// Pops back to MainViewModel rather than pushing it, which removes this screen from the
        /// stack.
        /// </summary>
        void NavigateToMyGame()
        {
            // Navigate to My games
            NavigationService.ChangePresentation(new PopToViewModelPresentationHint { ViewModelType = typeof(MainViewModel) }
            );
        }

        public bool ShowErrorMessage
        {
            get => _showErrorMessage;
            set
            {
                // Raises PropertyChanged on every assignment, even when the value is unchanged;
                // ShowShareButtons behaves the same way.
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        public bool ShowShareButtons
        {
            get => _showShareButtons;
            set
            {
                _showShareButtons = value;
                RaisePropertyChanged(() => ShowShareButtons);
            }
        }

        public ScoreCard ScoreCard
        {
            get => _scoreCard;
            set
            {
                // The field is set first so that the notifications and Heading logic below read
                // the new card.
                _scoreCard = value;
                RaisePropertyChanged(() => ScoreCard);
                RaisePropertyChanged(() => FormattedDate);

                // Three cases: a qualifying card with status NoReturn gets the abandoned-card
                // heading without a course; any other qualifying card names the course; a practice
                // round names the course too. Course names are HTML-decoded, so "&amp;" shows as
                // "&".
                if (ScoreCard.IsQualifying)
                {
                    if (ScoreCard.Status == ScoreCardStatus.NoReturn)
                    {
                        Heading = $"Je hebt je scorekaart afgebroken";
                    }
                    else
                    {
                        Heading = $"Ik heb een qualifying ronde gespeeld op {HttpUtility.HtmlDecode(ScoreCard.Course.Name)}";
                    }
                }
                else
                {
                    Heading = $"Ik heb een oefenronde gespeeld op {HttpUtility.HtmlDecode(ScoreCard.Course.Name)}";
                }

                // The service converts the card into list rows; assigning ResultItems raises its
                // own change notification.
                ResultItems = ScoreCardService.ConvertScoreCardResults(_scoreCard);
            }
        }

        public Shared.Models.Profile Profile
        {
            get => _profile;
            set
            {
                _profile = value;
                RaisePropertyChanged(() => Profile);
                RaisePropertyChanged(() => PhotoUrl);
            }
        }

        public List<ScoreCardResultItem> ResultItems
        {
            get => _resultItems;
            set
            {
                _resultItems = value;
                RaisePropertyChanged(() => ResultItems);
            }
        }

        public string Heading
        {
            get => _heading;
            set
            {
                _heading = value;
                RaisePropertyChanged(() => Heading);
            }
        }

        /// <summary>
        /// Derived from Profile and re-raised by the Profile setter.
        /// </summary>
        public string PhotoUrl => Profile.PhotoUrl;

        public string FormattedDate
        {
            get
            {
                // Bindings can read this before Initialize has loaded the card, so a null card
                // yields an empty string instead of formatting.
                if (ScoreCard == null)
                {
                    return string.Empty;
                }

                // Dutch culture is fixed: day without leading zero, full Dutch month name,
                // four-digit year and 24-hour time.
                var cultureInfo = new CultureInfo("nl");
                return ScoreCard.Date.ToString("d MMMM yyyy, HH:mm", cultureInfo);
            }
        }

        public string ShareText
        {
            get => _shareText;
            set
            {
                _shareText = value;
                RaisePropertyChanged(() => ShareText);
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public string ToMyGameButtonText
        {
            get => _toMyGameButtonText;
            set
            {
                _toMyGameButtonText = value;
                RaisePropertyChanged(() => ToMyGameButtonText);
            }
        }

        public IMvxCommand ShareCommand { get; internal set; }

        public IMvxCommand ToMyGameCommand { get; internal set; }

        private void StoreReview()
        {
            // Returns immediately while the flag is false, which is the state after either
            // clearing choice below.
            if (!Settings.ShowAppStoreDialog)
            {
                return;
            }

            var userInteraction = MvxIoCProvider.Instance.Resolve<IUserInteraction>();
            // Arguments are the message, the callback, the title and then the positive, neutral
            // and negative button labels; the callback receives the value of the tapped button.
            userInteraction.MultipleChoiceAlert("Als je deze app met plezier gebruikt, geef dan je oordeel in de App Store.",
                dialogButtonClicked =>
                {
                    // Positive opens the store review and clears the flag; Negative only clears
                    // it; any other button, such as the neutral "remind me later" label, leaves
                    // the flag set, so the prompt returns on the next appearance.
                    switch (dialogButtonClicked)
                    {
                        case (int)DialogButtonTypes.Positive:
                            var openin = MvxIoCProvider.Instance.Resolve<IOpenStore>();
                            openin.ReviewApp();
                            Settings.ShowAppStoreDialog = false;
                            break;
                        case (int)DialogButtonTypes.Negative:
                            Settings.ShowAppStoreDialog = false;
                            break;
                    }
                }, "Vind jij de fairwayclub.example app ook zo gaaf?", "Natuurlijk!", "Herinner mij later", "Nee, bedankt");
        }
    }
}
