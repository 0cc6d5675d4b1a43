using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// Create is null until assigned, so any logging through it needs startup to set it first.
    /// </summary>
    public class LoggingFactory
    {
        /// <summary>
        /// Method to create a new return func
        /// </summary>
        public static Func<ILogger> Create { get; set; }
    }
}
