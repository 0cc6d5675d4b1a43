/*
 * Signs a member in and out and keeps the local session in Settings. A credential login goes
 * through AuthenticateAndLogin into Login, which stores the token, loads the profile, records the
 * member ids, sets the logged-in flag and registers a notification tag. Logout can end the session
 * on the server, then clears notification state, resets Settings and returns navigation to the
 * introduction screen. ForceLogin runs that logout in the background.
 */
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Interfaces.Services;
using MvvmCross;
using MvvmCross.IoC;
using MideNex.Helpers;
using MideNex.Core.ViewModels;
using MideNex.Core.PresentationHints;
using MvvmCross.Navigation;
using Way.Xam.Plugin.Notifications.Abstractions;
using System.Collections.Generic;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class AccountManager : IAccountManager
    {
        [MvxInject] public IAccountService AccountService { get; set; }
        [MvxInject] public INotificationManager NotificationManager { get; set; }
        [MvxInject] public IMvxNavigationService NavigationService { get; set; }
        [MvxInject] public INotificationHandleService NotificationHandleService { get; set; }
        
        public void OnRegisterForNotifications()
        {
            // Replaces the tag set with one tag built from the member GUID, so Login must store
            // MemberGuidId before calling this.
            NotificationHandleService.UpdateTags(new List<string>{$"2-{Settings.MemberGuidId}"});
        }

        public void Unregister()
        {
            NotificationManager.ClearNotifications();
        }

        public async Task AuthenticateAndLogin(string email, string password)
        {
            var loginResponse = await AccountService.LoginAsync(email, password).ConfigureAwait(false);
            await Login(loginResponse.MemberId, loginResponse.SessionToken);
        }

        public async Task Login(System.Guid memberId, string sessionToken)
        {
            // The token is stored before the profile request; if that request throws, the token
            // stays set, IsLoggedIn is not set and the exception reaches the caller.
            Settings.SessionToken = sessionToken;
            var profileResponse = await AccountService.GetProfileAsync(memberGuid: memberId).ConfigureAwait(false);

            Settings.MemberId = profileResponse.MemberId;
            Settings.MemberGuidId = profileResponse.MemberGuid;

            Settings.IsLoggedIn = true;
            
            OnRegisterForNotifications();
        }

        public async Task Logout(bool logoutAtParse)
        {
            if (logoutAtParse)
            {
                // Runs before ResetSettings, while the current token can still be read from
                // Settings.
                await AccountService.LogoutAsync(Settings.SessionToken).ConfigureAwait(false);
            }
            Unregister();
            Settings.ResetSettings();
            await NavigationService.ChangePresentation(new SetRootViewPresentationHint()).ConfigureAwait(false);
            await NavigationService.Navigate<IntroductionViewModel>().ConfigureAwait(false);           
        }

        public void ForceLogin()
        {
            // Not awaited, so this returns before logout finishes; an exception anywhere in
            // Logout(true) leads to a second full pass with logoutAtParse false.
            System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {
                        await Logout(true);
                    }
                    catch (System.Exception)
                    {
                        // Server logout failed; still clear the local session and navigate.
                        await Logout(false);
                    }
                }
            );
        }
    }
}
