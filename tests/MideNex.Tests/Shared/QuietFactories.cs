using System;
using MideNex.Shared.Factories;
using MideNex.Shared.Interfaces;

namespace MideNex.Tests.Shared
{
    /// <summary>
    /// The logger and async settings the Shared helpers read through their factories.
    /// </summary>
    public class QuietFactories : ILogger, IAsyncParameters
    {
        public bool DefaultConfigureAwait { get; set; }
        public void Error(Exception ex, params string[] args) { }
        public void Warning(Exception ex, params string[] args) { }
        public void Debug(string message) { }

        public static void Set()
        {
            var quiet = new QuietFactories();
            LoggingFactory.Create = () => quiet;
            AsyncParametersFactory.Create = () => quiet;
        }
    }
}
