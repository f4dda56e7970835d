using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using JaldeMex.Omega.UI.Commissioning.Network;

namespace JaldeMex.Omega.UI.Commissioning.ChangeNetwork
{
    /// <summary>
    /// Tells whether a controller answers on the network: its REST interface takes a connection.
    /// </summary>
    public static class PingPong
    {
        private const int TimeoutMs = 1000;

        public static async Task<bool> PingHost(string ip)
        {
            var api = new Uri(NetworkConfigurator.GetControllerApi(ip));
            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(api.Host, api.Port);
                    return await Task.WhenAny(connect, Task.Delay(TimeoutMs)) == connect && client.Connected;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
