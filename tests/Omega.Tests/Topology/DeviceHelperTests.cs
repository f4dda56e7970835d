using JaldeMex.Omega.CommonProtocol;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Topology
{
    public class DeviceHelperTests
    {
        private static SModeDevice Knx(BusDevice device) => (SModeDevice)device.PhysicalDevice;

        [Fact]
        public void ADeviceIsCreatedIntoALineAndCopiedOntoTheSegmentAsked()
        {
            using (var project = new TopologyProject())
            {
                var line = JaldeMex.Omega.Services.KnxTopology.KnxTopologyManager.CreateLine(17);
                var created = DeviceHelper.CreateDevice(project.Panel, TopologyProject.Product("MTN649204"), "Actuator", line, 1);
                Assert.Equal(new[] { 17, 1, 1 }, new[] { Knx(created).Line.Address, Knx(created).Segment, Knx(created).Ia });

                var copy = DeviceHelper.CopyDevice(project.Panel, created, line, 2);
                var knxCopy = new JaldeMex.Omega.KNX.KnxDevice().CopyDevice(project.Panel, created, line, 3);

                Assert.Equal("Actuator", copy.Name);
                Assert.Equal(created.CatalogProduct, copy.CatalogProduct);
                Assert.Equal(new[] { 17, 2, 2 }, new[] { Knx(copy).Line.Address, Knx(copy).Segment, Knx(copy).Ia });
                Assert.Equal(3, Knx(knxCopy).Segment);
                Assert.Equal(3, project.Panel.GetBusDevices(Welsaria.Omega.Core.Library.Products.BusType.TP).Count);
            }
        }
    }
}
