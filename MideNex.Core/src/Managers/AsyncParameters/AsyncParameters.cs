/*
 * Holds the DefaultConfigureAwait setting that callers read through the IAsyncParameters
 * interface.
 */
using MideNex.Shared.Interfaces;

namespace MideNex.Managers.AsyncParameters
{
    public class AsyncParameters : IAsyncParameters
    {
        bool _defaultConfigureAwait;

        public bool DefaultConfigureAwait
        {
            get => true;
            set => _defaultConfigureAwait = value;
        }
    }
}
