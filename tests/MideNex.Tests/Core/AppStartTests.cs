/*
 * Runs App.Initialize and the CustomAppStart it registers inside a fresh MvvmCross container, with
 * the test instance serving as loader, presenter, push hub and environment. Every navigation of
 * the start passes through LoadViewModel, which only records a name in _shown. Each test therefore
 * checks the screens opened as one exact list. Initialize sets the app version first, and Dispose
 * removes it after each test.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenmenix.Plugin.DeepLink;
using MideNex.Common;
using MideNex.Helpers;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Way.Xam.Plugin.Notifications.Abstractions;
using Xunit;

namespace MideNex.Tests.Core
{
    /// <summary>
    /// App.Initialize with the IoC options and registrations of the phone's Setup, and the CustomAppStart
    /// it registers. This class is the view presenter, the push hub and the environment; the view models
    /// it loads are named only.
    /// </summary>
    public class AppStartTests : IMvxViewModelLoader, IMvxViewPresenter, INotificationHandleService, IAppEnvironmentProvider, IDisposable
    {
        /// <summary>
        /// Each entry is a view model type name, plus a space and the id when the parameter is an
        /// int. Comparing the whole list also catches extra navigations.
        /// </summary>
        private readonly List<string> _shown = new List<string>();
        /// <summary>
        /// A real deep link service, so that a test can set a pending link before the start and
        /// read DeepLinkRequest afterwards.
        /// </summary>
        private readonly DeepLinkService _deepLinks = new DeepLinkService();

        public AppStartTests()
        {
            MvxIoCProvider.Initialize(new MvxIocOptions { PropertyInjectorOptions = MvxPropertyInjectorOptions.MvxInject });
            // The test instance is passed as the view model loader, which sends every navigation
            // of the app start into LoadViewModel below.
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(null, this));
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(this);
            Mvx.IoCProvider.RegisterSingleton<INotificationHandleService>(this);
            Mvx.IoCProvider.RegisterSingleton<IDeepLinkService>(_deepLinks);
            Mvx.IoCProvider.RegisterSingleton<IAppEnvironmentProvider>(this);
        }

        /// <summary>
        /// The version is set before App is built and initialized. The resolved app start is cast,
        /// so any other IMvxAppStart registration fails with InvalidCastException.
        /// </summary>
        private static CustomAppStart Initialize(string version = "1.2.4")
        {
            Environment.SetEnvironmentVariable("MIDENEX_APP_VERSION", version);
            var app = new App();
            Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
            return (CustomAppStart)Mvx.IoCProvider.Resolve<IMvxAppStart>();
        }

        /// <summary>
        /// Both cases start with IsFirstRun set and member 42. On 1.2.3 the member stays 42, while
        /// on 1.2.4 it ends at -1, the value ResetSettings leaves. In both cases the first-run flag
        /// ends false.
        /// </summary>
        [Theory]
        [InlineData("1.2.3", 42)]
        [InlineData("1.2.4", -1)]
        public void A_first_run_resets_the_settings_only_from_version_124(string version, int memberId)
        {
            Settings.IsFirstRun = true;
            Settings.MemberId = 42;

            Initialize(version);

            Assert.Equal((false, memberId), (Settings.IsFirstRun, Settings.MemberId));
        }

        /// <summary>
        /// The last case shows that a logged-in user reaches the main screen even without having
        /// seen the onboarding.
        /// </summary>
        [Theory]
        [InlineData(false, false, "OnBoardingViewModel")]
        [InlineData(true, false, "IntroductionViewModel")]
        [InlineData(false, true, "MainViewModel")]
        public async Task The_first_screen_follows_the_onboarding_and_the_login(bool seenOnBoarding, bool loggedIn, string screen)
        {
            // Initialize can itself change settings, as the first test shows, so each case's
            // values are set after it and before StartAsync.
            var start = Initialize();
            Settings.HasSeenOnBoarding = seenOnBoarding;
            Settings.IsLoggedIn = loggedIn;

            await start.StartAsync();

            Assert.Equal(new[] { screen }, _shown);
        }

        [Fact]
        public async Task A_deep_link_that_no_route_takes_opens_the_main_screen()
        {
            var start = Initialize();
            Settings.IsLoggedIn = true;
            // No route takes this path, so the start is expected to fall back to the main screen
            // and clear the pending request.
            _deepLinks.SetDeepLink("https://app.example/onbekend");

            await start.StartAsync();

            Assert.Equal(new[] { "MainViewModel" }, _shown);
            Assert.Null(_deepLinks.DeepLinkRequest);
        }

        /// <summary>
        /// A numeric reference travels as an int parameter, which gives "TimelineReactionsViewModel
        /// 7". The friend request screen gets no parameter, and the reference "x" opens nothing.
        /// </summary>
        [Theory]
        [InlineData("TimelineLikeNotification", "7", "TimelineReactionsViewModel 7")]
        [InlineData("FriendRequestNotification", "7", "NotificationsViewModel")]
        [InlineData("AwardNotification", "x", null)]
        public async Task A_notification_opens_the_screen_of_its_action_when_its_reference_is_a_number(string action, string referenceId, string screen)
        {
            await Initialize().HandleNotification(new MvxNotificationPresentationHint { HasNotification = true, Action = action, ReferenceId = referenceId });

            Assert.Equal(screen == null ? new string[0] : new[] { screen }, _shown);
        }

        /// <summary>
        /// Environment variables are process-wide, so the version must not outlive the test.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("MIDENEX_APP_VERSION", null);

        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState) => LoadViewModel<object>(request, null, savedState);

        public IMvxViewModel<TParameter> LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState)
        {
            _shown.Add(request.ViewModelType.Name + (param is int id ? " " + id : ""));
            return new Screen<TParameter>();
        }

        /// <summary>
        /// These report success and do nothing, which leaves _shown as the only trace of
        /// navigation.
        /// </summary>
        public Task<bool> Show(MvxViewModelRequest request) => Task.FromResult(true);
        public Task<bool> ChangePresentation(MvxPresentationHint hint) => Task.FromResult(true);
        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint { }
        public AppEnvironment AppEnvironment => AppEnvironment.Development;
        public void UpdateTags(List<string> tags) { }
        public void UpdateBadge(int counter) { }
        public void RegisterAndRequestPermissions(string hubPath, string connectionString) { }

        private class Screen<TParameter> : MvxViewModel<TParameter>
        {
            public override void Prepare(TParameter parameter) { }
        }
    }
}
