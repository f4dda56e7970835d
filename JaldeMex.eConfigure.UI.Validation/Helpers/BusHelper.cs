using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.Omega.UI.Validation.Model;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using BusDevice = JaldeMex.Omega.UI.Validation.Model.BusDevice;

namespace JaldeMex.Omega.UI.Validation.Helpers
{
    /// <summary>
    /// What the validation tools do on the bus (through the runtime network of ETS) and how they match it with the project.
    /// </summary>
    public static class BusHelper
    {
        // KNX device object (interface object 0) and its programming mode property (PID_PROGMODE)
        private const byte DeviceObject = 0;
        private const byte PidProgMode = 54;

        /// <summary>
        /// "area.line.device" of a 16-bit individual address
        /// </summary>
        public static string AddressToString(int individualAddress)
        {
            return LineDesigner.AddressToString(individualAddress >> 8) + "." + (individualAddress & 0xFF);
        }

        /// <summary>
        /// The 16-bit individual address of "area.line.device" (area and line 0-15, device 0-255), null when not in that form
        /// </summary>
        public static int? ParseAddress(string address)
        {
            var parts = (address ?? string.Empty).Split('.');
            if (parts.Length != 3 || !int.TryParse(parts[0], out var area) || !int.TryParse(parts[1], out var line) || !int.TryParse(parts[2], out var device)
                || area < 0 || area > 15 || line < 0 || line > 15 || device < 0 || device > 255)
            {
                return null;
            }
            return area << 12 | line << 8 | device;
        }

        /// <summary>
        /// The individual address of a project device, null when it is on no line
        /// </summary>
        public static int? GetIndividualAddress(Welsaria.Omega.Core.Model.BusDevice device)
        {
            var physical = (SModeDevice)device.PhysicalDevice;
            return physical?.Line == null ? (int?)null : physical.Line.Address << 8 | physical.Ia;
        }

        /// <summary>
        /// The device answering at the address: with the project device there, if any
        /// </summary>
        public static BusDevice ToBusDevice(Installation installation, int individualAddress, DiagnosticToolType tool)
        {
            var device = installation.GetLines().SelectMany(l => l.GetDevices()).FirstOrDefault(d => GetIndividualAddress(d) == individualAddress);
            return new BusDevice(individualAddress, device, tool);
        }

        /// <summary>
        /// Pings every address of the line: the devices that answer
        /// </summary>
        public static async Task<List<BusDevice>> ScanLineAsync(IEtsRuntimeNetwork network, Installation installation, int lineAddress, DiagnosticToolType tool, CancellationToken token)
        {
            var found = new List<BusDevice>();
            for (int device = 0; device <= 255 && !token.IsCancellationRequested; device++)
            {
                int individualAddress = lineAddress << 8 | device;
                if (await network.PingAsync(individualAddress).ConfigureAwait(false))
                {
                    found.Add(ToBusDevice(installation, individualAddress, tool));
                }
            }
            return found;
        }

        /// <summary>
        /// Reads the programming mode of the device (Unknown when the device refuses)
        /// </summary>
        public static async Task<ProgrammingMode> ReadProgrammingModeAsync(IEtsRuntimeNetwork network, int individualAddress)
        {
            try
            {
                var data = await network.ReadPropertyAsync(individualAddress, DeviceObject, PidProgMode, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, 1).ConfigureAwait(false);
                return (data[0] & 0x01) == 0x01 ? ProgrammingMode.On : ProgrammingMode.Off;
            }
            catch (InvalidOperationException)
            {
                return ProgrammingMode.Unknown;
            }
        }

        /// <summary>
        /// Switches the programming mode (and its LED) of the device on or off
        /// </summary>
        public static Task WriteProgrammingModeAsync(IEtsRuntimeNetwork network, int individualAddress, bool on)
        {
            return network.WritePropertyAsync(individualAddress, DeviceObject, PidProgMode, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, new[] { (byte)(on ? 0x01 : 0x00) });
        }
    }
}
