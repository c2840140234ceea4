// Stand-in for the Xam.Plugin.Connectivity package (Plugin.Connectivity): network state of this machine.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly IConnectivity current = new ConnectivityImplementation();

        public static IConnectivity Current => current;
    }

    class ConnectivityImplementation : IConnectivity
    {
        /// <summary>True when any network interface of this machine is up; the loopback interface counts.</summary>
        public bool IsConnected =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);

        /// <summary>Opens a TCP connection to host:port; false when it fails or takes longer than msTimeout.</summary>
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(host, port);
                    var finished = await Task.WhenAny(connect, Task.Delay(msTimeout)).ConfigureAwait(false);
                    if (finished != connect)
                        return false;
                    await connect.ConfigureAwait(false);
                    return client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
