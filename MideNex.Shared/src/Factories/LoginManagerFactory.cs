using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// GetOrCreate is null until assigned. Its name suggests it may return a shared login instance
    /// rather than a new one.
    /// </summary>
    public class LoginManagerFactory
    {
        /// <summary>
        /// Gets or sets the login manager.
        /// </summary>
        /// <value>
        /// The login manager.
        /// </value>
        public static Func<ILogin> GetOrCreate { get; set; }
    }
}
