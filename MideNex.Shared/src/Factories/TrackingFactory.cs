using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// Create is null until assigned, so it has to be configured before any tracking takes place.
    /// </summary>
    public class TrackingFactory
    {
        /// <summary>
        /// Method to create a new return func
        /// </summary>
        public static Func<ITracker> Create { get; set; }
    }
}
