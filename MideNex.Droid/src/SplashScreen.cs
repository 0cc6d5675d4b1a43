using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;
using System;
using System.Threading.Tasks;
using Android.OS;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MideNex.PresentationHints;
using MideNex.Core.Services;
using MideNex.Shared.Interfaces;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Way.Xam.Plugin.Notifications;
using Plugin.CurrentActivity;
using Acr.UserDialogs;
using MideNex.Core;
using Fenmenix.Plugin.DeepLink;

namespace MideNex.Droid
{
    /// <summary>
    /// NoHistory drops the splash from the back stack once another activity starts, so Back never
    /// returns to it.
    /// </summary>
    [Activity(
        Label = "@string/app_name",
        MainLauncher = true,
        Icon = "@mipmap/ic_launcher_round",
        Theme = "@style/BaseTheme.Splash",
        NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        /// <summary>
        /// This flag is per instance. It stops a repeated OnResume on the same splash from opening
        /// Notifications twice, and is set when the notification went to the app start as its hint.
        /// </summary>
        private bool HasNavigatedToNotifications = false;
        public SplashScreen()
            : base(Resource.Layout.splash_screen)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // These plugins are initialised with this activity after base.OnCreate and before
            // OnResume, which is where navigation and dialogs first need them.
            Platform.Init(this, bundle);
            CrossCurrentActivity.Current.Init(Application);
            CrossCurrentActivity.Current.Activity = this;
            UserDialogs.Init(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            var deepLinkService = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IDeepLinkService>() as DeepLinkService;
            // The link GetAppStartHint stored, unless the app start has handled it already. A null
            // request or an empty Url means there is no link.
            DeepLinkRequest deeplinkData = deepLinkService.DeepLinkRequest;
            
            try
            {
                // The notification check runs before the deep-link check, and both can fire on the
                // same resume.
                if(NotificationProcessor.HasNotification(this.Intent) && !HasNavigatedToNotifications)
                {
                    HasNavigatedToNotifications = true;
                    RunAsyncNavigation(MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IMvxNavigationService>().Navigate<NotificationsViewModel, NotificationParameter>(new NotificationParameter() { NavigateFromVm = true }));
                }
               
                if(deeplinkData != null && !String.IsNullOrEmpty(deeplinkData.Url))
                {
                    HandleDeeplink();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("@@@ FAIL RESOLVING NAVIGATION");
            }
        }

        /// <summary>
        /// The wait runs on the thread pool so OnResume does not block. Exceptions thrown there
        /// never reach the catch in OnResume.
        /// </summary>
        private void RunAsyncNavigation(Task navigation)
        {
            Task.Run(() =>
            { 
                navigation.ConfigureAwait(false).GetAwaiter().GetResult();
            });
        }

        /// <summary>
        /// MvvmCross asks for the start hint here. A launch from a push notification gives a hint
        /// with the notification's extras; a failure to set the token is logged without stopping
        /// startup.
        /// </summary>
        protected override object GetAppStartHint(object hint = null)
        {
            var deepLinkService = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IDeepLinkService>() as DeepLinkService;
            DeepLinkRequest deeplinkData = deepLinkService.SetDeepLink(this.Intent);

            try
            {
                ((SettingsService)MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ISettingsService>()).AzureNotificationToken = "notificationTokenWasSet";
            }
            catch (Exception ex)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "SplashScreen", "TriggerFirstNavigate");
            }

            if (NotificationProcessor.HasNotification(this.Intent))
            {
                HasNavigatedToNotifications = true;
                var variables = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<MideNex.Core.Constants.IEnvironmentVariables>();
                hint = new MvxNotificationPresentationHint
                {
                    HasNotification = true,
                    Action = NotificationProcessor.GetValueFromIntent(this.Intent, variables.NotificationAction),
                    ReferenceId = NotificationProcessor.GetValueFromIntent(this.Intent, variables.NotificationReferenceId),
                    NotificationId = NotificationProcessor.GetValueFromIntent(this.Intent, variables.NotificationNotificationId)
                };
            }

            return hint;
        }

        private void HandleDeeplink()
        {
            var appStart = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IMvxAppStart>() as CustomAppStart;
            // This is fire-and-forget: the result and any exception from the deep-link navigation
            // are not observed here.
            Task.Run(async () => { return await appStart.HandleDeeplinkNavigation(); });
        }
    }
}
