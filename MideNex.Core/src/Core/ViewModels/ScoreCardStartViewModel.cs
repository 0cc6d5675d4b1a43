/*
 * Drives the golf start screen: it decides whether to resume an existing scorecard, start a new
 * one, or choose a course, and builds the heading text. On each appearance it loads the member
 * profile and the active scorecard, then looks up the device location to find a nearby course.
 * ActiveScoreCard, HasScoreCardInReview, ShowOption and CourseCloseBy together determine CanStart,
 * CanResume and HasFoundCourse. Each setter re-raises those derived properties, and the heading is
 * rebuilt whenever one of its inputs changes. The start command follows the same flags to pick a
 * navigation target.
 */
using System;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;
using System.Linq.Expressions;
using MideNex.Services.Location;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Base;
using MideNex.ViewModels.GolfGo;
using MideNex.Shared.Helpers;
using MideNex.Helpers;
using MideNex.Services.ScoreCard.Exceptions;
using MideNex.PresentationHints;
using MvvmCross.ViewModels;
using MideNex.Shared.Enums;
using MideNex.Core.Services;

namespace MideNex.Core.ViewModels
{
    public class ScoreCardStartViewModel : BaseLoadingViewModel
    {
        private string _headingText = string.Empty;
        private bool _showOption = false;
        private bool _hasScoreCardInReview;
        private ScoreCard _activeScoreCard;
        private Profile _profile;

        #region Services
        [MvxInject] public ILocationService LocationService { get; set; }
        [MvxInject] public ILocationPermissionService LocationPermissionService { get; set; }
        [MvxInject] public IAccountService AccountService { get; set; }
        [MvxInject] public IScoreCardManager ScoreCardManager { get; set; }

        public MvxNotifyTask ProfileNotifier { get; set; }
        #endregion

        public string ResumeButtonText { get; }
        public string NewScoreCardButtonText { get; }
        public string ChangeCourseButtonText { get; }
        public string TeeTimesButtonText { get; }
        public string TermsButtonText { get; }
        public string PrivacyButtonText { get; }

        /// <summary>
        /// Static so the same title can be read without an instance; the constructor copies it into
        /// Title.
        /// </summary>
        public static string StaticTitle { get; private set; } = "Golfen";

        public ScoreCardStartViewModel()
        {
            Title = StaticTitle;
            TrackId = TrackView.Golfen;

            NewScoreCardButtonText = "Nieuwe scorekaart";
            ResumeButtonText = "Hervat mijn ronde";
            ChangeCourseButtonText = "Wijzig golfbaan";
            TeeTimesButtonText = "Starttijd reserveren";
            TermsButtonText = "Voorwaarden";
            PrivacyButtonText = "Privacy";

            ChangeCourseCommand = new MvxAsyncCommand(ChangeCourse);
            TermsButtonCommand = new MvxAsyncCommand(NavigateToTerms);
            PrivacyButtonCommand = new MvxAsyncCommand(NavigateToPrivacy);
            StartCommand = new MvxAsyncCommand(DetermineStartNavigation);
            StartTeeTimeCommand = new MvxAsyncCommand(NavigateToTeeTimes);
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// Runs on every appearance, so the scorecard state is checked again after returning from
        /// another screen. ProfileNotifier exposes the check's progress to the view, which is why
        /// its change is raised after replacing it.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            ProfileNotifier = MvxNotifyTask.Create(async () => await CheckStartScoreCardAvailability(Helpers.Settings.MemberGuidId));
            MvxNotifyTask.Create(GetLocation);
            RaisePropertyChanged(() => ProfileNotifier);
        }

        public string LocationInformationText
        {
            get
            {
                return "Locatie zoeken";
            }
        }


        /// <summary>
        /// A null location skips the nearby-course lookup, leaving CourseCloseBy as it was.
        /// </summary>
        private async Task GetLocation()
        {
            var location = await LocationService
                .GetLocation(GeolocationAccuracy.Low, TimeSpan.FromMinutes(5))
                .ConfigureAwait(false);

            if (location != null)
                CheckForCourseCloseBy(location);
        }

        /// <summary>
        /// Options stay hidden until both lookups finish, so neither start nor resume can be shown
        /// from a half-loaded state. The profile is fetched before the scorecard; each lookup
        /// updates the heading as it finishes.
        /// </summary>
        internal async Task CheckStartScoreCardAvailability(Guid memberId)
        {
            ShowOption = false;
            ShowLoadingIndicator = true;
            await GetProfile(memberId).ConfigureAwait(false);
            await GetActiveScoreCard().ConfigureAwait(false);
            ShowOption = true;
            ShowLoadingIndicator = false;
        }


        /// <summary>
        /// Changing visibility re-raises the button flags, since CanStart and CanResume both depend
        /// on it.
        /// </summary>
        public bool ShowOption
        {
            get => _showOption;
            set
            {
                _showOption = value;
                UpdateButtonProperties();
            }
        }

        public MvxAsyncCommand StartCommand { get; }
        public IMvxCommand TermsButtonCommand { get; }
        public IMvxCommand PrivacyButtonCommand { get; }
        public MvxAsyncCommand ChangeCourseCommand { get; }
        public MvxAsyncCommand StartTeeTimeCommand { get; }


        /// <summary>
        /// Resume a scorecard in the Progress state
        /// </summary>
        private async Task ResumeScoreCard()
        {
            var service = Mvx.IoCProvider.Resolve<IScoreCardService>();
            await service.TrackScoreCardEvent( "score_card_resume", ActiveScoreCard).ConfigureAwait(false);
            await NavigationService.Navigate<bool>(typeof(ScoreCardViewModel), false).ConfigureAwait(false);
        }

        private async Task ChangeCourse()
        {
            await NavigationService.Navigate<SelectCourseViewModel>();
        }

        /// <summary>
        /// Terms and privacy open in the browser rather than through navigation.
        /// </summary>
        private async Task NavigateToTerms() => await Browser.OpenAsync(EnvironmentVariables.TermsAndConditionsLink);

        private async Task NavigateToPrivacy() => await Browser.OpenAsync(EnvironmentVariables.PrivacyLink);

        /// <summary>
        /// The event is recorded before navigating to the course and city search.
        /// </summary>
        private async Task NavigateToTeeTimes()
        {
            await Tracker.TrackEvent("tee_time_start").ConfigureAwait(false);
            await NavigationService.Navigate<SearchCoursesOrCitiesViewModel>().ConfigureAwait(false);
        }

        /// <summary>
        /// Resume takes priority over starting. A start goes straight to loop selection for a
        /// nearby course if one was found, otherwise to the course list. If neither flag is true
        /// the command does nothing.
        /// </summary>
        private async Task DetermineStartNavigation()
        {
            if (CanResume)
            {
                await ResumeScoreCard();
            }
            else if (CanStart)
            {
                if (CourseCloseBy != null)
                {
                    var parameter = new CourseParameter { CourseId = CourseCloseBy.Id };
                    await NavigationService.Navigate<SelectLoopViewModel, CourseParameter>(parameter).ConfigureAwait(false);
                }
                else
                {
                    await NavigationService.Navigate<SelectCourseViewModel>().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Start is offered when there is no active card and options are shown, or when the active
        /// card is in review. Example: a card with a status other than InProgress makes both this
        /// true and CanResume false.
        /// </summary>
        public bool CanStart => (ActiveScoreCard == null && ShowOption) || (ActiveScoreCard != null && HasScoreCardInReview);

        /// <summary>
        /// Resume needs a card that is still in progress and visible options.
        /// </summary>
        public bool CanResume => !HasScoreCardInReview && ActiveScoreCard != null && ShowOption;

        private async Task GetActiveScoreCard()
        {
            // Cleared first, so any failed lookup leaves no card from an earlier appearance.
            ActiveScoreCard = null;

            try
            {
                var card = await ScoreCardManager.GetActiveScoreCard(SettingsService.MemberId).ConfigureAwait(false);
                ActiveScoreCard = card;

                // Any status other than InProgress counts as in review.
                HasScoreCardInReview = ActiveScoreCard.Status != ScoreCardStatus.InProgress;
            }
            catch (PausedScoreCardNotFoundException)
            {
                HasScoreCardInReview = false;
            }
            catch (Exception ex)
            {
                // Other failures are only logged; HasScoreCardInReview keeps its previous value.
                LogManager.Error(ex);
            }

            // Runs on every outcome, so the heading reflects whatever card state resulted.
            UpdateHeadingText();
        }

        /// <summary>
        /// The setter is internal, so outside this assembly the value only changes through the
        /// scorecard lookup.
        /// </summary>
        public bool HasScoreCardInReview
        {
            get => _hasScoreCardInReview;
            internal set
            {
                _hasScoreCardInReview = value;
                UpdateButtonProperties();
            }
        }

        public ScoreCard ActiveScoreCard
        {
            get => _activeScoreCard;
            set
            {
                _activeScoreCard = value;
                UpdateButtonProperties();
            }
        }

        /// <summary>
        /// Raised by name because these properties are computed and have no setters that would
        /// notify.
        /// </summary>
        private void UpdateButtonProperties()
        {
            RaisePropertyChanged("HasFoundCourse");
            RaisePropertyChanged("CanStart");
            RaisePropertyChanged("CanResume");
            RaisePropertyChanged("HasFoundCourse");
            RaisePropertyChanged("ShowOption");
        }

        /// <summary>
        /// A plain auto-property that raises nothing itself, so the code that assigns it must call
        /// UpdateButtonProperties and UpdateHeadingText.
        /// </summary>
        public CourseSummary CourseCloseBy { get; set; }

        /// <summary>
        /// Returns at once without awaiting: the lookup is queued to run on the main thread and
        /// applies its result when it finishes. Errors inside the lookup are logged and leave the
        /// previous course in place.
        /// </summary>
        public void CheckForCourseCloseBy(Location location)
        {
            try
            {
                Task.Run(() => InvokeOnMainThread(async () =>
                {
                    try
                    {
                        var courseCloseBy = await GeoHelper.GetCourseCloseBy(location.Latitude, location.Longitude);
                        CourseCloseBy = courseCloseBy;
                        UpdateButtonProperties();
                        UpdateHeadingText();
                    }
                    catch (Exception ex)
                    {
                        LogManager.Error(ex, "ScoreCardStartViewModel", "CheckForCourseCloseBy");
                    }
                }));
            }
            catch (TaskCanceledException) { }
        }

        /// <summary>
        /// A nearby course counts only while a new start is allowed; it drives the view's
        /// found-course display.
        /// </summary>
        public bool HasFoundCourse => (CourseCloseBy != null) && CanStart;

        /// <summary>
        /// The profile is fetched only while none is held, so later appearances reuse it. After a
        /// failure it stays null and is tried again on the next appearance.
        /// </summary>
        private async Task GetProfile(Guid memberId)
        {
            try
            {
                if (Profile == null)
                {
                    var profile = await AccountService.GetProfileAsync(memberId).ConfigureAwait(false);
                    Profile = profile;

                    UpdateHeadingText();
                }
            }
            catch (Exception exc)
            {
                LogManager.Error(exc, nameof(ScoreCardStartViewModel), nameof(GetProfile));
            }
        }

        public Profile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
        }

        /// <summary>
        /// Builds the heading from the profile, the review flag, the active card and the nearby
        /// course, any of which may be null.
        /// </summary>
        public void UpdateHeadingText()
        {
            HeadingText = ScoreCardStatusHelper.GetScoreCardHeaderText(Profile, HasScoreCardInReview, ActiveScoreCard, CourseCloseBy);
        }

        public string HeadingText
        {
            get => _headingText;
            set => SetProperty(ref _headingText, value);
        }
    }
}
