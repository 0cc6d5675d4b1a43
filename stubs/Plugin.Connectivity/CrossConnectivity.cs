// Stands in for Plugin.Connectivity (Xam.Plugin.Connectivity): connected unless the setting MIDENEX_OFFLINE says offline; reachability is a real TCP connect.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;
using StandIns;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => !HostSettings.IsSet(HostSettings.Offline);

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (!IsConnected)
                return false;
            // A host may come with its scheme or path, as in "https://host/api".
            host = host.Contains("://") ? new Uri(host).Host : host.Split('/')[0];
            using var client = new TcpClient();
            try
            {
                var connect = client.ConnectAsync(host, port);
                return await Task.WhenAny(connect, Task.Delay(msTimeout)) == connect && client.Connected;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
