using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.KnxTopology.Exceptions;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.Services.ProjectManagement;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Topology
{
    public class KnxTopologyManagerTests
    {
        private static SModeDevice Knx(BusDevice device) => (SModeDevice)device.PhysicalDevice;

        private static List<BusDevice> Supplies(Line line, int segment) =>
            line.GetDevices(segment).Where(d => d.BusType == BusType.TP1_POWER_SUPPLY).ToList();

        private static KnxDevice NotAssociated(BusDevice device) =>
            KnxTopologyManager.NotAssociatedDevices.Single(d => d.BusDevice.Id == device.Id);

        [Fact]
        public void ElectricianTopologyAddressesTheDevicesOfTheOpenProjectOnLine11WithTheSmallestFittingSupply()
        {
            // twice: the manager works on the project open now, not on the first one it saw
            for (int round = 0; round < 2; round++)
            {
                using (var project = new TopologyProject())
                {
                    var devices = Enumerable.Range(1, 10).Select(i => project.AddDevice("MTN649204", "Actuator " + i)).ToList();

                    KnxTopologyManager.ExecuteElectricianTopology();

                    var line = project.Line("1.1");
                    Assert.Empty(KnxTopologyManager.NotAssociatedDevices);
                    Assert.All(devices, d => Assert.Same(line, Knx(d).Line));
                    Assert.All(devices, d => Assert.Equal(1, Knx(d).Segment));
                    Assert.Equal(10, devices.Select(d => Knx(d).Ia).Where(ia => ia > 0).Distinct().Count());
                    Assert.Equal("1.1." + Knx(devices[0]).Ia, NotAssociatedOrAssociated(devices[0]).PhysicalAddress);
                    // 70 mA: the 80 mA supply keeps its 10 % reserve
                    Assert.Equal(80, Tp1PowerSupplyDeviceDesigner.GetPower(Supplies(line, 1).Single()));
                }
            }
        }

        private static KnxDevice NotAssociatedOrAssociated(BusDevice device) =>
            KnxTopologyManager.AssociatedDevices.Concat(KnxTopologyManager.NotAssociatedDevices).Single(d => d.BusDevice.Id == device.Id);

        [Fact]
        public void ASecondSegmentGetsARepeaterAndASecondAreaCouplersThenTheBackboneSwapsToIpAndBack()
        {
            using (var project = new TopologyProject())
            {
                var first = project.AddDevice("MTN649204", "First");
                var second = project.AddDevice("MTN649204", "Second");
                var third = project.AddDevice("MTN649204", "Third");
                KnxTopologyManager.RefreshIntegratorTopology();

                KnxTopologyManager.AddDeviceToSegment(NotAssociated(first), 1, 1, 1);
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(second), 1, 1, 2);
                var line11 = project.Line("1.1");
                var repeater = line11.GetDevices(1).Single(d => d.IsLineCoupler());
                Assert.Equal(64, Knx(repeater).Ia);
                Assert.Equal(2, Knx(second).Segment);
                Assert.Single(Supplies(line11, 2));

                KnxTopologyManager.AddDeviceToSegment(NotAssociated(third), 2, 1, 1);
                foreach (var area in new[] { "1.0", "2.0" })
                {
                    Assert.Equal(0, Knx(project.Line(area).GetDevices(1).Single(d => d.IsLineCoupler())).Ia);
                }
                Assert.Single(project.Line("2.1").GetDevices(1), d => d.IsLineCoupler() && Knx(d).Ia == 0);
                Assert.Single(Supplies(project.Backbone, 1));

                ProjectManagerService.CurrentProject.Project.KnxTopologyType = EnumKnxTopologyType.IpBackbone;
                KnxTopologyManager.SwapTpToIpBackbone();
                foreach (var area in new[] { "1.0", "2.0" })
                {
                    Assert.Single(project.Line(area).GetDevices(1), d => d.IsIpCoupler());
                    Assert.DoesNotContain(project.Line(area).GetDevices(1), d => d.IsLineCoupler());
                }
                Assert.Empty(Supplies(project.Backbone, 1));

                ProjectManagerService.CurrentProject.Project.KnxTopologyType = EnumKnxTopologyType.TpBackbone;
                KnxTopologyManager.SwapIpToTpBackbone();
                foreach (var area in new[] { "1.0", "2.0" })
                {
                    Assert.Single(project.Line(area).GetDevices(1), d => d.IsLineCoupler());
                    Assert.DoesNotContain(project.Line(area).GetDevices(1), d => d.IsIpCoupler());
                }
                Assert.Single(Supplies(project.Backbone, 1));
            }
        }

        [Fact]
        public void AnEmptiedLineGoesWithItsCouplerAndPowerSupply()
        {
            using (var project = new TopologyProject())
            {
                var first = project.AddDevice("MTN649204", "First");
                var second = project.AddDevice("MTN649204", "Second");
                KnxTopologyManager.RefreshIntegratorTopology();
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(first), 1, 1, 1);
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(second), 1, 2, 1);
                var lineDevices = project.Line("1.2").GetDevices(1).Where(d => d != second).ToList();
                Assert.Contains(lineDevices, d => d.IsLineCoupler());
                Assert.Single(Supplies(project.Line("1.2"), 1));

                KnxTopologyManager.RemoveDeviceFromSegment(KnxTopologyManager.KnxAreas[1].Lines[2].Segments[0].Devices.Single(), 1, 2, 1);

                Assert.Null(project.Line("1.2"));
                Assert.All(lineDevices, d => Assert.DoesNotContain(d, project.Installation.GetBusDevices(d.BusType)));
            }
        }

        [Theory]
        [InlineData(EnumKnxTopologyType.TpBackbone)]
        [InlineData(EnumKnxTopologyType.IpBackbone)]
        public void BackToOneAreaTheAreaMainLineGoesWithItsOwnPowerSupply(EnumKnxTopologyType topology)
        {
            using (var project = new TopologyProject())
            {
                ProjectManagerService.CurrentProject.Project.KnxTopologyType = topology;
                var first = project.AddDevice("MTN649204", "First");
                var second = project.AddDevice("MTN649204", "Second");
                KnxTopologyManager.RefreshIntegratorTopology();
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(first), 1, 1, 1);
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(second), 2, 1, 1);
                var areaSupply = Supplies(project.Line("1.0"), 1).Single();

                KnxTopologyManager.RemoveDeviceFromSegment(KnxTopologyManager.KnxAreas[2].Lines[1].Segments[0].Devices.Single(), 2, 1, 1);

                Assert.Null(project.Line("1.0"));
                Assert.DoesNotContain(areaSupply, project.Installation.GetBusDevices(BusType.TP1_POWER_SUPPLY));
                Assert.Single(Supplies(project.Line("1.1"), 1));
                Assert.Same(project.Backbone, Knx(second).Line);
            }
        }

        [Fact]
        public void ADeviceOverTheLimitsRaisesItsTopologyException()
        {
            using (var project = new TopologyProject())
            {
                var devices = Enumerable.Range(1, KnxTopologyManager.ElectricianMaxDevices).Select(i => project.AddDevice("MTN649204", "Actuator " + i)).ToList();
                var hungry = Enumerable.Range(1, 3).Select(i => project.AddDevice("T-HUNGRY", "Hungry " + i)).ToList();

                // too many devices for the electrician: nothing is addressed
                KnxTopologyManager.ExecuteElectricianTopology();
                Assert.Empty(KnxTopologyManager.AssociatedDevices);

                // a segment holds 64 participants, its power supply included
                foreach (var device in devices.Take(63))
                {
                    KnxTopologyManager.AddDeviceToSegment(NotAssociated(device), 1, 1, 1);
                }
                var full = Assert.Throws<MaxParticipantsTopologyException>(() => KnxTopologyManager.AddDeviceToSegment(NotAssociated(devices[63]), 1, 1, 1));
                Assert.False(full.MaxOnLIne);
                Assert.Same(project.Backbone, Knx(devices[63]).Line);

                // 640 mA at most on a segment
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(hungry[0]), 1, 2, 1);
                KnxTopologyManager.AddDeviceToSegment(NotAssociated(hungry[1]), 1, 2, 1);
                Assert.Throws<MaxPowerTopologyException>(() => KnxTopologyManager.AddDeviceToSegment(NotAssociated(hungry[2]), 1, 2, 1));
                Assert.Equal(640, Tp1PowerSupplyDeviceDesigner.GetPower(Supplies(project.Line("1.2"), 1).Single()));
            }
        }

        [Fact]
        public void ATpDeviceInADesignZoneGetsAnIndividualAddressFromTheTopology()
        {
            using (var project = new TopologyProject())
            {
                // placed as the design tab places it: in a zone of a floor, on the backbone line without address
                var zone = DomainDesigner.CreateChild(DomainDesigner.CreateChild(project.Building, "Floor"), "Zone");
                var sensor = DeviceHelper.CreateDevice(zone, TopologyProject.Product("MTN630919"), "device", project.Backbone, 4, 0);
                Assert.Equal(1, KnxTopologyManager.GetNumberOfNotAssociatedDevices());

                KnxTopologyManager.ExecuteElectricianTopology();

                Assert.Same(project.Line("1.1"), Knx(sensor).Line);
                Assert.True(Knx(sensor).Ia > 0);
                Assert.Equal(0, KnxTopologyManager.GetNumberOfNotAssociatedDevices());
            }
        }
    }
}
