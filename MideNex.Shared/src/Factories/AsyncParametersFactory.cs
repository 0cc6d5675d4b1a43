using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Factories
{
    /// <summary>
    /// Instance factory
    /// </summary>
    public class AsyncParametersFactory
    {
        /// <summary>
        /// Method to create a new return func
        /// </summary>
        public static System.Func<IAsyncParameters> Create { get; set; }
    }
}
