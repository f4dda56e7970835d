namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Represents a USB bus interface for ETS user settings.
    /// </summary>
    public class EtsUsbBusInterface : EtsBusInterface
    {
        /// <summary>
        /// Gets the serial device path of the interface.
        /// </summary>
        public string DevicePath { get; }

        /// <summary>
        /// Gets the manufacturer id of the interface. 0 is the KNX Association manufacturer ID.
        /// </summary>
        public ushort ManufacturerId { get; }

        /// <summary>
        /// Initializes a new bus interface from the given parameters.
        /// </summary>
        /// <param name="individualAddress">The assigned individual address to ETS.</param>
        /// <param name="manufacturerId">The manufacturer id of the interface.</param>
        /// <param name="devicePath">The serial device path of the interface.</param>
        public EtsUsbBusInterface(string individualAddress, ushort manufacturerId, string devicePath) :
            base(individualAddress)
        {
            // The path is kept as given, including null or empty; assignment order does not matter
            // since neither property depends on the other.
            DevicePath = devicePath;
            // Any ushort value is accepted without checking it against known manufacturer IDs.
            ManufacturerId = manufacturerId;
        }
    }
}
