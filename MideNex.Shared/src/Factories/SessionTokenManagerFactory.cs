/*
 * Exposes a public static delegate field for producing session token managers.
 */
using System;

namespace MideNex.Shared.Factories
{
    public class SessionTokenManagerFactory
    {
        public static Func<ISessionTokenManager> Create;
    }
}
