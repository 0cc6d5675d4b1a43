/*
 * Holds a settable session token for ISessionTokenManager; RequestLogout throws
 * NotImplementedException on every call instead of returning a Task.
 */
using System;
using System.Threading.Tasks;
using MideNex.Shared.Factories;

namespace MideNex.Shared.Models.Parse
{
    public class SessionTokenManager : ISessionTokenManager
    {
        public string SessionToken { get; set; }

        public Task RequestLogout()
        {
            throw new NotImplementedException("Should have a platform specific implentation");
        }
    }
}
