/*
 * Defines account sessions: login by email and password, login with an existing member ID and
 * session token, logout with a flag, and notification registration.
 */
using System;
using System.Threading.Tasks;
namespace MideNex.Core.Services
{
    public interface IAccountManager
    {
        void OnRegisterForNotifications();
        void Unregister();

        Task AuthenticateAndLogin(string email, string password);
        Task Login(Guid memberId, string sessionToken);
        Task Logout(bool logoutAtParse);

        void ForceLogin();
    }
}
