using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// Instance factory
    /// </summary>
    public class GatewayParameterFactory
    {
        /// <summary>
        /// Method to create a new return func
        /// </summary>
        public static Func<IGatewayParameters> Create { get; set; }
    }
}
