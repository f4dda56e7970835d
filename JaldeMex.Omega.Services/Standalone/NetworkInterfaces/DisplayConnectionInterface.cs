using System.Net;
using System.Net.NetworkInformation;
using Welsaria.Omega.Core.Configuration.Ets;

namespace JaldeMex.Omega.Services.Standalone.NetworkInterfaces
{
    /// <summary>
    /// A KNX bus interface that the user can commission through: a KNXnet/IP interface ("Ethernet").
    /// </summary>
    public class DisplayConnectionInterface
    {
        public const string Ethernet = "Ethernet";

        public string Name { get; set; }

        /// <summary>"Ethernet".</summary>
        public string Type { get; set; }

        /// <summary>Individual address of the interface on the bus, e.g. 1.1.255.</summary>
        public string Address { get; set; }

        public IPAddress IpAddress { get; set; }
        public ushort IpPort { get; set; }
        public PhysicalAddress MacAddress { get; set; }

        /// <summary>
        /// The interface as ETS connects through it.
        /// </summary>
        public EtsBusInterface ToEtsBusInterface()
        {
            return new EtsIpTunnelingBusInterface(Address, MacAddress, IpAddress, IpPort);
        }

        public override string ToString() => $"{Name} ({Type} {Address})";
    }
}
