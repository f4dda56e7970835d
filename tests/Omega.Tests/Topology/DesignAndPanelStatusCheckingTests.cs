using System.Linq;
using JaldeMex.Omega.Services.Commissioning;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Xunit;

namespace Omega.Tests.Topology
{
    public class DesignAndPanelStatusCheckingTests
    {
        [Fact]
        public void UnlinkedKnxDevicesAndUnlinkedUnconnectedLoadsAreReportedButNotCouplers()
        {
            using (var project = new TopologyProject())
            {
                var actuator = project.AddDevice("MTN649204", "Actuator");
                project.AddDevice("MTN680329", "Coupler");
                var load = DomainDesigner.CreatePowerDevice(project.Panel, LibraryManager.PowerProducts.First(), "Light");

                var errors = DesignAndPanelStatusCheckingManager.CheckDesignAndPanelsDevices(project.Installation)
                    .Select(e => (e.Item1.Id, e.Item2.ErrorType)).ToList();

                Assert.Equal(new[]
                {
                    (load.Id, DesignAndPanelError.DesignAndPanelErrorType.UnlinkedLoad),
                    (actuator.Id, DesignAndPanelError.DesignAndPanelErrorType.UnlinkedDevice),
                    (load.Id, DesignAndPanelError.DesignAndPanelErrorType.UnconnectedLoad)
                }, errors);
                Assert.Empty(DesignAndPanelStatusCheckingManager.CheckDesignAndPanelsLinks(project.Installation));
                Assert.Empty(DesignAndPanelStatusCheckingManager.CheckDesignAndPanelsDevices(null));
            }
        }
    }
}
