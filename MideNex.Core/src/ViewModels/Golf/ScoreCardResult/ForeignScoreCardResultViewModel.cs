/*
 * Shows the result screen for a scorecard that arrives fully formed through Prepare, so nothing is
 * fetched for the card itself. Initialize loads the member profile behind a loading indicator,
 * decides from IsQualifying whether sharing is offered, then fetches the sponsor banner and
 * finally creates the sponsor command. Heading and FormattedDate are computed from the stored card
 * on every read, so Prepare must have run before any binding reads them. The commands share the
 * heading text, open the sponsor target in a browser, or pop back to the main screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Web;
using MideNex.Core.Interfaces;
using MideNex.Core.PresentationHints;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Models.Sponsor;
using Mvx.Plugin.Style;
using MvvmCross.Commands;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Fenmenix.Mvx.Plugin.Connect;
using Xamarin.Essentials;
using MideNex.Core.ViewModels;

namespace MideNex.ViewModels.Golf.ScoreCardResult
{
    public class ForeignScoreCardResultViewModel : BaseLoadingViewModel, IMvxViewModel<ForeignScoreCard>
    {
        /// <summary>
        /// Set by GetSponsorImage and read by NavigateToSponsor; while it is null the sponsor
        /// command does nothing.
        /// </summary>
        SponsorImage _sponsorImage;
        public string _sponsorUrl;
        public MvxAsyncCommand _selectSponsorCommand;
        private bool _showErrorMessage;
        private bool _showShareButtons;

        private ForeignScoreCard _scoreCard;
        private Shared.Models.Profile _profile;
        private List<ScoreCardResultItem> _resultItems;
        private string _errorMessage;

        /// <summary>
        /// Body text for the share sheet; ShareLink sends it for every card, qualifying or not,
        /// with Heading as the title.
        /// </summary>
        public string ShareTextQualifyingRound = "Ik heb met de #appFairwayClub een qualifying ronde gespeeld";

        [MvxInject]
        public IAccountService AccountService { get; set; }

        [MvxInject]
        public IUserInteraction UserInteraction { get; set; }

        [MvxInject]
        public ISponsorService SponsorService { get; set; }

        [MvxInject]
        public IConnectPlugin ConnectPlugin { get; set; }
        
        public string ShareText => "Delen";

        public string ToMyGameButtonText => "Naar mijn spel";

        public IMvxCommand ShareCommand { get; internal set; }

        public IMvxCommand ToMyGameCommand { get; internal set; }

        public string SponsorUrl
        {
            get => _sponsorUrl;
            set => SetProperty(ref _sponsorUrl, value);
        }

        public MvxAsyncCommand SelectSponsorCommand
        {
            get => _selectSponsorCommand;
            set => SetProperty(ref _selectSponsorCommand, value);
        }

        public ForeignScoreCardResultViewModel()
        {
            Title = "Scorekaart afgerond";
            TrackId = TrackView.ScoreCardResultaat;

            ToMyGameCommand = new MvxCommand(NavigateToMyGame);

            ShareCommand = new MvxAsyncCommand(ShareLink);
        }

        public void Prepare(ForeignScoreCard scoreCard)
        {
            // Assigns the field directly, so no change notification is raised; ScoreCard, Heading
            // and FormattedDate are expected to be read by the view after this.
            _scoreCard = scoreCard;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                // The indicator and message stay visible while the profile request is pending;
                // both the success path and the catch turn the indicator off.
                ShowLoadingIndicator = true;
                InformationText = "Jouw resultaten worden opgehaald...";

                // Assigning through Profile also raises PhotoUrl, which is derived from it.
                this.Profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);

                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                ShowContent = true;

                // Qualifying scorecard
                ShowShareButtons = ScoreCard.IsQualifying;
            }
            catch (Exception ex)
            {
                // On failure ShowContent is not set, so the content stays hidden and only the
                // information text below explains the state.
                LogManager.Error(ex, nameof(ForeignScoreCardResultViewModel), nameof(Initialize));
                ShowLoadingIndicator = false;
                InformationText =
                    "Gefeliciteerd, je hebt zojuist een ronde gespeeld! Kom later terug om jouw resultaten en awards te zien.";
            }

            // Runs whether or not the profile loaded, so the banner can appear on the fallback
            // screen too.
            await GetSponsorImage().ConfigureAwait(false);

            await RaisePropertyChanged(() => ToMyGameCommand).ConfigureAwait(false);

            await RaisePropertyChanged(() => ToMyGameCommand);

            // Assigned only after the sponsor lookup finishes; SetProperty notifies the binding of
            // the new command.
            SelectSponsorCommand = new MvxAsyncCommand(NavigateToSponsor);
        }

        async Task NavigateToSponsor()
        {
            // The null-conditional covers both a banner that never loaded and one without a link;
            // in either case tapping does nothing and no event is tracked.
            if (!string.IsNullOrEmpty(_sponsorImage?.TargetUrl))
            {
                await Tracker.TrackEvent("click_callaway");
                ConnectPlugin.Browse(_sponsorImage.TargetUrl);
            }
        }

        async Task GetSponsorImage()
        {
            try
            {
                // Any exception here ends in the empty catch, so SponsorUrl keeps its previous
                // value and no banner is shown.
                var sponsorImage = await SponsorService.GetSponsorImage(new Guid("924944D4-2D44-43AB-B292-72AE4A3749C4")).ConfigureAwait(false);
                _sponsorImage = sponsorImage;
                // Each "{0}" placeholder in the banner template becomes "400x", so a template such
                // as "banner_{0}.png" yields "banner_400x.png".
                SponsorUrl = _sponsorImage.BannerUrl.Replace("{0}", "400x");
            }
            catch (Exception)
            {
            }
        }

        async Task ShareLink()
        {
            try
            {
                // Title comes from Heading, which reads ScoreCard; no link is attached, only the
                // title and the fixed text.
                var message = new ShareTextRequest { Title = Heading, Text = ShareTextQualifyingRound };

                await Share.RequestAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // An exception from the platform share sheet shows this alert and is logged, so
                // the command itself does not throw.
                UserInteraction.Alert("Het is helaas niet gelukt de link te delen");
                LogManager.Error(ex, nameof(ScoreCardResultViewModel), nameof(ShareCommand), "Occurrence_1");
            }
        }

        /// <summary>
        /// Pops the navigation stack back to MainViewModel rather than pushing a new screen, so
        /// this result screen and any screens above MainViewModel are removed.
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
                // Unlike ShowShareButtons, this setter raises PropertyChanged on every assignment,
                // even when the value is unchanged.
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }
        public bool ShowShareButtons
        {
            get => _showShareButtons;
            set
            {
                // SetProperty raises PropertyChanged only when the value actually changes.
                SetProperty(ref _showShareButtons, value);
            }
        }


        public ForeignScoreCard ScoreCard
        {
            get => _scoreCard;
            set
            {
                // FormattedDate and Heading are raised as well because both are computed from the
                // card on each read.
                _scoreCard = value;
                RaisePropertyChanged(() => ScoreCard);
                RaisePropertyChanged(() => FormattedDate);

                RaisePropertyChanged(() => Heading);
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
            get
            {
                // The wording depends on IsQualifying; the course name is HTML-decoded first, so
                // "&amp;" in the stored name shows as "&".
                if (!ScoreCard.IsQualifying)
                {
                    return $"Ik heb een oefenronde gespeeld op {HttpUtility.HtmlDecode(ScoreCard.CourseName)}";
                }

                return $"Ik heb een qualifying ronde gespeeld op {HttpUtility.HtmlDecode(ScoreCard.CourseName)}";
            }
        }

        /// <summary>
        /// Reads through Profile each time; the Profile setter raises this property's change.
        /// </summary>
        public string PhotoUrl => Profile.PhotoUrl;

        public string FormattedDate
        {
            get
            {
                // Dutch culture is fixed regardless of device language: day without leading zero,
                // full Dutch month name, four-digit year and 24-hour time.
                var cultureInfo = new CultureInfo("nl");
                return ScoreCard.Date.ToString("d MMMM yyyy, HH:mm", cultureInfo);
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
    }
}
