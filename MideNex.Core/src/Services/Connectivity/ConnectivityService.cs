/*
 * Thin pass-through to the Plugin.Connectivity CrossConnectivity API for platform support, current
 * connection state and host reachability.
 */
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;

namespace MideNex.Services.Connectivity
{
    public class ConnectivityService : IConnectivityService
    {
        public bool IsSupported
        {
            get { return CrossConnectivity.IsSupported; }
        }

        public bool IsConnected
        {
            get { return CrossConnectivity.Current.IsConnected; }
        }

        public async Task<bool> IsReachable(string baseUrl, int port)
        {
            // Probes baseUrl on the given port with a 3000 ms timeout and returns the plugin's
            // answer.
            return await CrossConnectivity.Current.IsRemoteReachable(baseUrl, port, 3000);
        }
    }
}
