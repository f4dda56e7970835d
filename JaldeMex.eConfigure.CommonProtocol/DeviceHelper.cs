using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.CommonProtocol
{
    /// <summary>
    /// Each method passes its arguments unchanged to DomainDesigner and returns that call's result.
    /// </summary>
    public static class DeviceHelper
    {
        public static BusDevice CopyDevice(Domain domain,BusDevice device, Line line, int segment)
        {
            return DomainDesigner.CopyKnxDevice(domain, device, line, segment);
        }

        /// <summary>
        /// When ia is omitted it is passed on as null.
        /// </summary>
        public static BusDevice CreateDevice(Domain domain, CatalogProduct prod, string name, Line line, int segment, int? ia = null)
        {
            return DomainDesigner.CreateKnxDevice(domain, prod, name, line, segment, ia);
        }
    }

    /// <summary>
    /// Its single method has the same signature as DeviceHelper.CopyDevice.
    /// </summary>
    public interface IDevice
    {
        BusDevice CopyDevice(Domain domain, BusDevice device, Line line, int segment);
    }
}
