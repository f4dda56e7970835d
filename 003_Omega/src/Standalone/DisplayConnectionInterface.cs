using System.Net;
using System.Net.NetworkInformation;
using Welsaria.Omega.Core.Configuration.Ets;

namespace JaldeMex.Omega.Services.Standalone.NetworkInterfaces
{
    /// <summary>
    /// A KNX bus interface that the user can commission through: a KNXnet/IP interface ("Ethernet") or a USB one.
    /// </summary>
    public class DisplayConnectionInterface
    {
        public const string Ethernet = "Ethernet";
        public const string Usb = "USB";

        public string Name { get; set; }

        /// <summary>"Ethernet" or "USB".</summary>
        public string Type { get; set; }

        /// <summary>Individual address of the interface on the bus, e.g. 1.1.255.</summary>
        public string Address { get; set; }

        public IPAddress IpAddress { get; set; }
        public ushort IpPort { get; set; }
        public PhysicalAddress MacAddress { get; set; }

        public string DevicePath { get; set; }
        public ushort ManufacturerId { get; set; }

        /// <summary>
        /// The interface as ETS connects through it.
        /// </summary>
        public EtsBusInterface ToEtsBusInterface()
        {
            if (Type == Ethernet)
            {
                return new EtsIpTunnelingBusInterface(Address, MacAddress, IpAddress, IpPort);
            }
            return new EtsUsbBusInterface(Address, ManufacturerId, DevicePath);
        }

        public override string ToString() => $"{Name} ({Type} {Address})";
    }
}
