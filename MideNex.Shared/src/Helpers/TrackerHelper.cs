using MideNex.Shared.Factories;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Helpers
{
    /// <summary>
    /// The app's tracker, as set up through TrackingFactory at startup.
    /// </summary>
    public static class TrackerHelper
    {
        public static ITracker Tracker => TrackingFactory.Create();
    }
}
