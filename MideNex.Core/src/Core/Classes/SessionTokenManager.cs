/*
 * Exposes the stored session token and lets callers log out. The account manager is resolved from
 * the MvvmCross container on each call, and false goes to its logoutAtParse parameter.
 */
using System;
using System.Threading.Tasks;
using MideNex.Shared.Factories;
using MvvmCross;
using MideNex.Core.Services;
namespace MideNex.Core.Classes
{
    public class SessionTokenManager : ISessionTokenManager
    {
        public string SessionToken => Helpers.Settings.SessionToken;

        public async Task RequestLogout()
        {
            var accountManager = Mvx.IoCProvider.Resolve<IAccountManager>();
            await accountManager.Logout(false);
        }

        public SessionTokenManager()
        {
        }
    }
}
