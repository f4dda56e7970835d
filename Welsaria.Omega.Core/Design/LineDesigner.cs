using System;
using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// KNX line addresses: "area.line" packed as area * 16 + line.
    /// </summary>
    public static class LineDesigner
    {
        public static string AddressToString(int address)
        {
            return (address >> 4) + "." + (address & 0x0F);
        }

        public static int StringToAddress(string address)
        {
            var parts = address.Split('.');
            return (int.Parse(parts[0]) << 4) + int.Parse(parts[1]);
        }

        // A KNX TP segment holds at most 64 devices
        private const int SegmentMaxDevices = 64;

        /// <summary>
        /// Bus consumption (mA) of the devices on a segment of the line
        /// </summary>
        public static double GetSegmentConsumption(Line line, int segment)
        {
            return line.GetDevices(segment).Sum(d => d.CatalogProduct?.Consumption ?? 0);
        }

        /// <summary>
        /// Can the segment take more consumption: the power of its power supplies covers its devices and the added consumption
        /// (plus the reserve)
        /// </summary>
        public static bool CheckSegmentConsumption(Line line, int segment, double addedConsumption, int reserve)
        {
            var power = line.GetDevices(segment).Sum(d => Tp1PowerSupplyDeviceDesigner.GetPower(d));
            return GetSegmentConsumption(line, segment) + addedConsumption + reserve <= power;
        }

        /// <summary>
        /// Null when the segment can take the added devices, else the segment and the number of devices it would hold
        /// </summary>
        public static Tuple<int, int> CheckSegmentPopulation(Line line, int segment, int addedDevices)
        {
            var population = line.GetDevices(segment).Count + addedDevices;
            return population > SegmentMaxDevices ? Tuple.Create(segment, population) : null;
        }
    }
}
