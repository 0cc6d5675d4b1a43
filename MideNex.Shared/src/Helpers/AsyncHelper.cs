using MideNex.Shared.Factories;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Helpers
{
    /// <summary>
    /// Async settings of the app, as set up through AsyncParametersFactory at startup.
    /// </summary>
    public static class AsyncHelper
    {
        public static IAsyncParameters Parameters => AsyncParametersFactory.Create();
    }
}
