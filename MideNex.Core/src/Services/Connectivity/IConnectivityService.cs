/*
 * Defines connectivity: a support flag, current connected state, and an asynchronous reachability
 * check against a URL and port.
 */
using System.Threading.Tasks;

namespace MideNex.Services.Connectivity
{
    public interface IConnectivityService
    {
        bool IsSupported { get; }
        Task<bool> IsReachable(string baseUrl, int port);
        bool IsConnected { get; }
    }
}
