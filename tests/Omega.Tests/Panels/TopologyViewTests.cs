using System.Linq;
using JaldeMex.Omega.Services.KnxTopology;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Xunit;

namespace Omega.Tests.Panels
{
    /// <summary>
    /// The KNX topology view reads its areas and lines from KnxTopologyManager (KnxTopologyViewModel can't be loaded under
    /// Mono): couplers and power supplies that left the panels (a deleted panel moves its devices to the building) go back into one.
    /// </summary>
    public class TopologyViewTests
    {
        [Fact]
        public void CouplersAndPowerSuppliesOutsideAPanelAreMovedBackIntoOne()
        {
            using (var project = new TopologyProject())
            {
                var first = project.AddDevice("MTN649204", "First");
                var second = project.AddDevice("MTN649204", "Second");
                KnxTopologyManager.RefreshIntegratorTopology();
                KnxTopologyManager.AddDeviceToSegment(KnxTopologyManager.NotAssociatedDevices.Single(d => d.BusDevice.Id == first.Id), 1, 1, 1);
                KnxTopologyManager.AddDeviceToSegment(KnxTopologyManager.NotAssociatedDevices.Single(d => d.BusDevice.Id == second.Id), 2, 1, 1);
                var moved = project.Installation.GetBusDevices(BusType.TP).Where(d => d.IsLineCoupler())
                    .Concat(project.Installation.GetBusDevices(BusType.TP1_POWER_SUPPLY)).ToList();
                Assert.True(moved.Count >= 4);
                foreach (var device in moved)
                {
                    DomainDesigner.MoveDevice(project.Building, device);
                }

                KnxTopologyManager.RefreshIntegratorTopology();

                Assert.All(moved, d => Assert.Same(project.Panel, d.Domain));
            }
        }
    }
}
