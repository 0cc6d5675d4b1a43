using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// Create stays null until the host assigns it. Calling it before then throws.
    /// </summary>
    public class IdentityManagerParameterFactory
    {
        /// <summary>
        /// FactoryMethod to generate identityManager paramaters
        /// </summary>
        public static Func<IIdentityManagerParameters> Create { get; set; }
    }
}
