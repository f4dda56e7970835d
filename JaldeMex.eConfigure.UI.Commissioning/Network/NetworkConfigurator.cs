using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using JaldeMex.Omega.UI.Commissioning.ChangeNetwork;

namespace JaldeMex.Omega.UI.Commissioning.Network
{
    /// <summary>
    /// Where this computer reaches a controller in its factory settings: the base path of its REST interface and the
    /// network interface it is found through.
    /// </summary>
    public static class NetworkConfigurator
    {
        /// <summary>
        /// Setting (appSettings or environment) that gives the controller's REST base path instead of https://{ip}/api.
        /// </summary>
        public const string ControllerApiBasePathSetting = "ControllerApiBasePath";

        private const int PingTries = 5;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The network interface the controller was found through; null when none.
        /// </summary>
        public static NetworkInterface ControllerNetwork { get; private set; }

        public static string GetControllerApi(string ip)
        {
            return ConfigurationManager.AppSettings[ControllerApiBasePathSetting]
                   ?? Environment.GetEnvironmentVariable(ControllerApiBasePathSetting)
                   ?? $"https://{ip}/api";
        }

        /// <summary>
        /// Looks for the controller at ip and for the network interface of this computer that reaches it.
        /// </summary>
        public static async Task<bool> TryFindControllerNetworkInterface(string ip, CancellationToken token)
        {
            for (var i = 0; i < PingTries && !token.IsCancellationRequested; i++)
            {
                if (await PingPong.PingHost(ip))
                {
                    var host = Dns.GetHostAddresses(new Uri(GetControllerApi(ip)).Host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                    ControllerNetwork = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up &&
                        n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork && SameSubnet(a.Address, host, a.IPv4Mask)));
                    logger.Info($"Controller {ip} found through {ControllerNetwork?.Name ?? "a routed network"}");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Forgets the network interface the controller was found through.
        /// </summary>
        public static Task ResetNetworkConfiguration(CancellationToken token)
        {
            ControllerNetwork = null;
            return Task.CompletedTask;
        }

        private static bool SameSubnet(IPAddress a, IPAddress b, IPAddress mask)
        {
            var m = mask?.GetAddressBytes() ?? new byte[] { 255, 0, 0, 0 };
            var x = a.GetAddressBytes();
            var y = b.GetAddressBytes();
            return Enumerable.Range(0, 4).All(i => (x[i] & m[i]) == (y[i] & m[i]));
        }
    }
}
