/*
 * Implements device copying for KNX by passing every argument unchanged to the domain designer's
 * KNX copy routine and returning its result.
 */
using JaldeMex.Omega.CommonProtocol;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.KNX
{
    public class KnxDevice : IDevice
    {
        public BusDevice CopyDevice(Domain domain, BusDevice device, Line line, int segment)
        {
            return DomainDesigner.CopyKnxDevice(domain, device, line, segment);
        }
    }
}
