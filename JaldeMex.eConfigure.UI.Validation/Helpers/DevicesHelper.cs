using Welsaria.Omega.Core.Model;
using System.Linq;

namespace JaldeMex.Omega.UI.Validation.Helpers
{
    public static class DevicesHelper
    {
        /// <summary>
        /// Tests whether devices is started in programming mode.
        /// </summary>
        /// <param name="deviceMode">SModeDevice under test.</param>
        /// <returns>On if device programming mode is on, Off if not, Unknown in case of an error.</returns>
        public static ProgrammingMode IsInSmode(SModeDevice deviceMode)
        {
            // Gather basic data to look for answser.
            var topologyModel = ServiceAccessor.TopologyDesigner.Topology;
            var phylModel = ServiceAccessor.ActiveProjectManager.Project.Physical.Model;
            if (deviceMode == null || topologyModel == null || phylModel == null || topologyModel.BusDevices == null || !topologyModel.BusDevices.Any())
                return ProgrammingMode.Unknown;

            var address = Welsaria.Omega.Core.Design.LineDesigner.AddressToString(deviceMode.Line.Address) + "." + deviceMode.Ia;
            var device = topologyModel.BusDevices.FirstOrDefault(d => d.PhysicalDevice != null && Welsaria.Omega.Core.Design.LineDesigner.AddressToString(((SModeDevice)d.PhysicalDevice).Line.Address) + "." + ((SModeDevice)d.PhysicalDevice).Ia == address);

            // If it's the first scan, compare with last scan result.
            if (topologyModel.BusDevices.Count() <= 1) return device != null ? ProgrammingMode.On : ProgrammingMode.Off;

            // If it's not the first scan, compare with current topology model.
            if (!topologyModel.IsPhysicalDevicePresent(deviceMode)) return ProgrammingMode.Off;

            return device == null || device.DiagnosticTool == null ? ProgrammingMode.On : ProgrammingMode.Off;
        }
    }
}
