using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products.Tp1PowerSupply;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// KNX TP1 power supplies of the lines.
    /// </summary>
    public static class Tp1PowerSupplyDeviceDesigner
    {
        /// <summary>
        /// Power (mA) the device supplies to its segment, 0 when it is no power supply
        /// </summary>
        public static double GetPower(BusDevice device)
        {
            return device.CatalogProduct == null ? 0 : GetPower(device.CatalogProduct);
        }

        /// <summary>
        /// Power (mA) the product supplies, 0 when it is no power supply
        /// </summary>
        public static double GetPower(CatalogProduct product)
        {
            return (product.Product.Extension as Tp1PowerSupplyProduct)?.Power ?? 0;
        }

        /// <summary>
        /// Number of power supplies on a segment of the line (0: the segment has none)
        /// </summary>
        public static int CheckSegmentFree(Line line, int segment)
        {
            return line.GetDevices(segment).Count(d => GetPower(d) > 0);
        }
    }
}
