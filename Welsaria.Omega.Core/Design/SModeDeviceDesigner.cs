using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// KNX individual addresses of bus devices; each change is saved before it returns.
    /// </summary>
    public static class SModeDeviceDesigner
    {
        /// <summary>
        /// Put the device on a line and segment with an individual address
        /// </summary>
        public static void UpdateIA(BusDevice device, Line line, int segment, int individualAddress)
        {
            device.physicalDevice.Line = line;
            device.physicalDevice.Segment = segment;
            device.physicalDevice.Ia = individualAddress;
            device.Save();
        }

        /// <summary>
        /// Change the individual address of the device on its line
        /// </summary>
        public static void UpdateIA(BusDevice device, int individualAddress)
        {
            UpdateIA(device, device.physicalDevice.Line, device.physicalDevice.Segment, individualAddress);
        }

        /// <summary>
        /// The first individual address (1..255) that no device of the line uses, 0 when none is left
        /// </summary>
        public static int GetFreeAddress(Line line)
        {
            var used = line?.GetDevices().Select(d => d.physicalDevice.Ia).ToList();
            return Enumerable.Range(1, 255).FirstOrDefault(a => used == null || !used.Contains(a));
        }

        /// <summary>
        /// Number of other devices of the line that hold the individual address (0: the address is free for the device)
        /// </summary>
        public static int CheckAddressFree(BusDevice device, Line line, int individualAddress)
        {
            return line.GetDevices().Count(d => d != device && d.physicalDevice.Ia == individualAddress);
        }

        /// <summary>
        /// Make the coupler the coupler of its line: it takes the address 0 of the line, on segment 1
        /// </summary>
        public static void ApplyLineCoupler(BusDevice device)
        {
            UpdateIA(device, device.physicalDevice.Line, 1, 0);
        }

        /// <summary>
        /// Make the coupler a repeater of its line: it stays on segment 1 with the repeater address
        /// </summary>
        public static void ApplyRepeater(BusDevice device, int repeaterAddress)
        {
            UpdateIA(device, device.physicalDevice.Line, 1, repeaterAddress);
        }
    }
}
