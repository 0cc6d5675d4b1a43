/*
 * Chooses and performs the app's first navigation, then optionally adds a second navigation from a
 * push notification or deep link. NavigateToFirstViewModel picks onboarding, the main screen or
 * the introduction from login and onboarding settings. For a follow-up target, it subscribes a
 * handler to the navigation service's AfterNavigate event and then navigates to MainViewModel.
 * When that handler fires, it unsubscribes itself and opens the target tab, page or screen on a
 * background task. The pending hint and deep-link URI are held in fields between the subscription
 * and the handler.
 */
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using System.Threading.Tasks;
using MvvmCross;
using MideNex.Core.Services;
using MideNex.Core.Constants;
using System;
using Way.Xam.Plugin.Notifications.Abstractions;
using MideNex.Shared.Interfaces;
using MvvmCross.Presenters.Hints;
using MideNex.ViewModels.Friends;
using Fenmenix.Plugin.DeepLink;
using MvvmCross.Navigation.EventArguments;
using MideNex.PresentationHints;
using MideNex.Core.ViewModels;
using MideNex.Shared;
using MideNex.Helpers;

namespace MideNex
{
    public class CustomAppStart : MvxAppStart
    {
        private readonly ISettingsService _settingsService;
        private readonly IAccountManager _accountManager;
        private readonly IDeepLinkService _deepLinkService;
        private readonly INotificationManager _notificationService;
        private readonly INotificationHandleService _notificationHandleService;
        private readonly ILogger _logManager;
        private readonly IEnvironmentVariables _environmentVariables;
        /// <summary>
        /// Set to true at the end of NavigateToFirstViewModel, except when a deep link has already
        /// handled the navigation and returned early.
        /// </summary>
        private bool _hasFullyStarted;
        /// <summary>
        /// Deep-link URI stored by HandleDeeplinkNavigation for NavigateToUrl to read after the
        /// main screen appears.
        /// </summary>
        private Uri _currentUrlRequest;
        public CustomAppStart(IMvxApplication application,
            IMvxNavigationService navigationService,
            ISettingsService settingsService,
            IAccountManager accountManager,
            IDeepLinkService deepLinkService,
            INotificationManager notificationService,
            INotificationHandleService notificationHandleService,
            IEnvironmentVariables environmentVariables,
            ILogger logManager) : base(application, navigationService)
        {
            _settingsService = settingsService;
            _notificationHandleService = notificationHandleService;
            _environmentVariables = environmentVariables;
            _accountManager = accountManager;
            _deepLinkService = deepLinkService;
            _notificationService = notificationService;
            _logManager = logManager;
        }

        /// <summary>
        /// Same probe as App.ValidateSettings: it reads MemberId and resets all settings if that
        /// read throws.
        /// </summary>
        public void ValidateSettings()
        {
            try
            {
                var id = Settings.MemberId;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().Error(ex, nameof(App), nameof(ValidateSettings));
                Settings.ResetSettings();
            }
        }


        /// <summary>
        /// Startup hint kept until NavigateToMenuAndNotifications handles and clears it.
        /// </summary>
        private object _currentHint;
        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            // Saved first because the notification handler runs later, after the main navigation
            // has happened.
            _currentHint = hint;
            ValidateSettings();
            _notificationHandleService.RegisterAndRequestPermissions(_environmentVariables.HubPath, _environmentVariables.ConnectionString);

            // Onboarding shows only for a user who is neither logged in nor onboarded. A
            // logged-out user who has already seen it gets the introduction instead.
            if (!_settingsService.HasSeenOnBoarding && !_settingsService.IsLoggedIn)
            {
                await NavigationService.Navigate<OnBoardingViewModel>().ConfigureAwait(false);
            }
            else if (_settingsService.IsLoggedIn)
            {
                _accountManager.OnRegisterForNotifications();

                // With a notification, the handler is attached before the main navigation below,
                // so it fires once MainViewModel has been navigated to.
                if (HasNotification(hint))
                {
                    NavigationService.AfterNavigate += NavigateToMenuAndNotifications;
                }
                else
                {
                    try
                    {
                        // A handled deep link has already navigated to MainViewModel, so the
                        // method returns. An unhandled link or a thrown exception falls through to
                        // the plain main navigation.
                        if (await HandleDeeplinkNavigation().ConfigureAwait(false))
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logManager.Error(ex, new[] { nameof(CustomAppStart), "HandleDeepLink" });
                    }
                }
                await NavigationService.Navigate<MainViewModel>().ConfigureAwait(false);
            }
            else
            {
                await NavigationService.Navigate<IntroductionViewModel>().ConfigureAwait(false);
            }

            _hasFullyStarted = true;
        }

        /// <summary>
        /// Does nothing unless the hint is a notification hint whose ReferenceId parses as an int.
        /// A hint with ReferenceId "abc" therefore opens no screen at all.
        /// </summary>
        public async Task HandleNotification(object hint)
        {
            if (hint != null)
            {
                var notificationHint = hint as MvxNotificationPresentationHint;
                if (notificationHint != null && notificationHint != null && notificationHint.HasNotification)
                {
                    var action = notificationHint.Action;

                    if (notificationHint.HasNotification)
                    {
                        var notificationType = _notificationService.GetNotificationTypeOfAction(action);

                        if (int.TryParse(notificationHint.ReferenceId, out var referenceId))
                        {
                            // The read mark is queued only when NotificationId is also numeric;
                            // navigation still proceeds without it.
                            if (!string.IsNullOrEmpty(notificationHint.NotificationId) && int.TryParse(notificationHint.NotificationId, out var notificationId))
                            {
                                _notificationService.AddNotificationReadToQueue(notificationId);
                            }

                            // Both timeline types open the reactions screen for the same reference
                            // id, awards open the award screen, and every other type shows the
                            // notifications list.
                            switch (notificationType)
                            {
                                case Shared.Enums.NotificationType.TimelineLike:
                                    await NavigateToTimelineReactions(referenceId).ConfigureAwait(false);
                                    break;
                                case Shared.Enums.NotificationType.TimelineItem:
                                    await NavigateToTimelineReactions(referenceId).ConfigureAwait(false);
                                    break;
                                case Shared.Enums.NotificationType.Award:
                                    await NavigateToAwards(referenceId).ConfigureAwait(false);
                                    break;
                                default:

                                    //Show screen with notifications when non deeplink is added for compatibility
                                    await NavigateToNotifications();
                                    break;
                            }

                        }

                    }
                }
            }
        }

        /// <summary>
        /// True only for an MvxNotificationPresentationHint whose HasNotification is set; any other
        /// hint, or null, gives false.
        /// </summary>
        public bool HasNotification(object hint)
        {
            if (hint != null)
            {
                var notificationHint = hint as MvxNotificationPresentationHint;
                if (notificationHint != null && notificationHint != null && notificationHint.HasNotification)
                {
                    var action = notificationHint.Action;
                    return notificationHint.HasNotification;
                }

            }

            return false;
        }

        /// <summary>
        /// Returns true only after it has navigated to MainViewModel, with any follow-up handler
        /// already attached. False tells the caller to do the main navigation itself.
        /// </summary>
        public async Task<bool> HandleDeeplinkNavigation()
        {
            if (this._settingsService.IsLoggedIn)
            {
                // The second scheme is tried only if the first lookup returns false, and both
                // lookups fill the same out variable.
                if ((this._deepLinkService.GetAndConsumeDeepLink("com.example.midenex", out var deeplinkRequest, false) ||
                    this._deepLinkService.GetAndConsumeDeepLink("http", out deeplinkRequest, false)) && deeplinkRequest != null)
                {
                    // The Uri constructor throws for a relative or malformed URL;
                    // NavigateToFirstViewModel catches and logs that exception.
                    var uri = new Uri(deeplinkRequest.Url);
                    if (uri != null)
                    {
                        // Matching on the path is exact and case-sensitive: "/vrienden" opens
                        // friends, while "/Vrienden" or "/vrienden/" falls to the default case.
                        switch (uri.AbsolutePath)
                        {
                            // Timeline paths attach no handler, so only the main screen is shown.
                            case "/tijdlijn":
                            case "/tijdslijn":
                                break;
                            case "/vrienden":
                            case "/vrienden/mijn-vrienden":
                                NavigationService.AfterNavigate += NavigateToFriends;
                                break;
                            case "/mijnspel":
                            case "/mijn-spel/handicap":
                            case "/dashboard":
                                NavigationService.AfterNavigate += NavigateToMyGame;
                                break;
                            case "/golfen":
                            case "/starttijden":
                            case "/golfgo":
                                NavigationService.AfterNavigate += NavigateToGolfen;
                                break;
                            case "/profiel":
                            case "/mijnprofiel":
                                NavigationService.AfterNavigate += NavigateToProfile;
                                break;
                            case "/prestaties/handicap-ranking":
                            case "/handicapranking":
                                NavigationService.AfterNavigate += NavigateToHandicapRanking;
                                break;
                            default:
                                // An unknown path is used only if the navigation service can route
                                // it; otherwise false is returned before any navigation.
                                if (!await NavigationService.CanNavigate(uri.AbsolutePath).ConfigureAwait(false))
                                {
                                    return false;
                                }

                                _currentUrlRequest = uri;
                                NavigationService.AfterNavigate += NavigateToUrl;
                                break;
                        }

                        await NavigationService.Navigate<MainViewModel>().ConfigureAwait(false);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Every AfterNavigate handler removes itself first, so it reacts to the first navigation
        /// event only. It then does its work inside Task.Run, so the event returns at once.
        /// </summary>
        private void NavigateToUrl(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToUrl;

            if (_currentUrlRequest != null)
            {
                Task.Run(async () =>
                {
                    // Waits 1.5 seconds after the main navigation before routing to the stored
                    // path.
                    await Task.Delay(1500);
                    await NavigationService.Navigate(_currentUrlRequest.AbsolutePath).ConfigureAwait(false);
                });
            }
        }

        private void NavigateToMenuAndNotifications(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToMenuAndNotifications;

            Task.Run(async () =>
            {

                await HandleNotification(_currentHint).ConfigureAwait(false);
                // Cleared after handling so a later run of the handler does not reuse the same
                // hint.
                _currentHint = null;
            });
        }

        private void NavigateToFriends(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToFriends;

            Task.Run(async () =>
            {
                await Task.Delay(2500).ConfigureAwait(false);
                // Friends waits 2.5 seconds, longer than the 1.5 seconds the other handlers use,
                // and then switches page through ChangePresentation instead of pushing a new view
                // model.
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(FriendsViewModel)));
            });
        }

        private void NavigateToHandicapRanking(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToHandicapRanking;

            Task.Run(async () =>
            {
                await Task.Delay(1500).ConfigureAwait(false);
                // Unlike the page-switching handlers, this one pushes the ranking screen with
                // Navigate.
                await NavigationService.Navigate<HandicapRankingViewModel>();
            });
        }

        private void NavigateToMyGame(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToMyGame;

            Task.Run(async () =>
            {
                await Task.Delay(1500).ConfigureAwait(false);
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(MyGameViewModel)));
            });
        }

        private void NavigateToGolfen(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToGolfen;

            Task.Run(async () =>
            {
                await Task.Delay(1500).ConfigureAwait(false);
                // The golf, tee-time and golfgo paths all land on the scorecard start page.
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(ScoreCardStartViewModel)));
            });
        }

        private void NavigateToProfile(object sender, IMvxNavigateEventArgs e)
        {
            NavigationService.AfterNavigate -= NavigateToProfile;

            Task.Run(async () =>
            {
                await Task.Delay(1500).ConfigureAwait(false);
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(ProfileViewModel)));
            });
        }

        private async Task NavigateToNotifications()
        {
            await NavigationService.Navigate<NotificationsViewModel, NotificationParameter>(new NotificationParameter { NavigateFromVm = false }).ConfigureAwait(false);
        }

        /// <summary>
        /// The timeline and award helpers both pass the notification's reference id as the
        /// navigation parameter.
        /// </summary>
        private async Task NavigateToTimelineReactions(int referenceId)
        {
            await NavigationService.Navigate<TimelineReactionsViewModel, int>(referenceId).ConfigureAwait(false);
        }

        private async Task NavigateToAwards(int referenceId)
        {
            await NavigationService.Navigate<AwardViewModel, int>(referenceId).ConfigureAwait(false);
        }
    }
}
