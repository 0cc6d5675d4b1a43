/*
 * Settings object carrying one flag, DefaultConfigureAwait, exposed through IAsyncParameters.
 */
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Models
{
    public class AsyncParameters : IAsyncParameters
    {
        public bool DefaultConfigureAwait { get; set; }
    }
}
