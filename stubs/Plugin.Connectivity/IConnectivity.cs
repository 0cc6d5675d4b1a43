// Stands in for Plugin.Connectivity.Abstractions.IConnectivity (Xam.Plugin.Connectivity): the members the app calls.
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}
