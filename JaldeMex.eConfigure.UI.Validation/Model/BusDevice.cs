using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Resources;

namespace JaldeMex.Omega.UI.Validation.Model
{
    /// <summary>
    /// A device that answered on the bus, with the project device of its individual address (none: unknown device).
    /// </summary>
    public class BusDevice
    {
        public BusDevice(int individualAddress, Welsaria.Omega.Core.Model.BusDevice device, DiagnosticToolType? diagnosticTool)
        {
            IndividualAddress = individualAddress;
            Device = device;
            DiagnosticTool = diagnosticTool;
        }

        /// <summary>
        /// The individual address as a 16-bit number (area, line, device: 4, 4 and 8 bits)
        /// </summary>
        public int IndividualAddress { get; }

        /// <summary>
        /// The individual address, "area.line.device"
        /// </summary>
        public string Address => BusHelper.AddressToString(IndividualAddress);

        /// <summary>
        /// The project device at this address, null when the project has none
        /// </summary>
        public Welsaria.Omega.Core.Model.BusDevice Device { get; }

        /// <summary>
        /// The KNX side (line, address) of the project device
        /// </summary>
        public object PhysicalDevice => Device?.PhysicalDevice;

        public bool IsUnknown => Device == null;

        public string Name => Device?.Name ?? Resources_Validation.txtUnknownDeviceName;

        /// <summary>
        /// The tool that found the device
        /// </summary>
        public DiagnosticToolType? DiagnosticTool { get; }
    }
}
