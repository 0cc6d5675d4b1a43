/*
 * Holds the default ConfigureAwait setting for asynchronous calls.
 */
namespace MideNex.Shared.Interfaces
{
    public interface IAsyncParameters
    {
        bool DefaultConfigureAwait { get; set; }
    }
}
