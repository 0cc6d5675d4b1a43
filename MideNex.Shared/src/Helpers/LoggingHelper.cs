using MideNex.Shared.Factories;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Helpers
{
    /// <summary>
    /// The app's logger, as set up through LoggingFactory at startup.
    /// </summary>
    public static class LoggingHelper
    {
        public static ILogger Logger => LoggingFactory.Create();
    }
}
