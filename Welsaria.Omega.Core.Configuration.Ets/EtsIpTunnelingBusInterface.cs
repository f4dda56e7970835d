using System.Net;
using System.Net.NetworkInformation;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Represents an IP Tunneling bus interface for ETS user settings.
    /// </summary>
    public class EtsIpTunnelingBusInterface : EtsBusInterface
    {
        /// <summary>
        /// Gets the mac address of the interface.
        /// </summary>
        public PhysicalAddress MacAddress { get; }

        /// <summary>
        /// Gets the ip address of the interface.
        /// </summary>
        public IPAddress IpAddress { get; }

        /// <summary>
        /// Gets the ip port of the interface.
        /// </summary>
        public ushort IpPort { get; }

        /// <summary>
        /// Initializes a new bus interface from the given parameters.
        /// </summary>
        /// <param name="individualAddress">The assigned individual address to ETS.</param>
        /// <param name="macAddress">The mac address of the interface.</param>
        /// <param name="ipAddress">The ip address of the interface.</param>
        /// <param name="ipPort">The ip port of the interface.</param>
        public EtsIpTunnelingBusInterface(string individualAddress, PhysicalAddress macAddress, IPAddress ipAddress, ushort ipPort) :
            base(individualAddress)
        {
            // None of the values are validated, so a null MAC or IP address is kept as is; all
            // three properties are get-only and cannot change after construction.
            MacAddress = macAddress;
            IpAddress = ipAddress;
            // The ushort type limits the port to 0 through 65535, and zero is accepted unchanged.
            IpPort = ipPort;
        }
    }
}
