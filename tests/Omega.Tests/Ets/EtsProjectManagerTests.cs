using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;
using Xunit;

namespace Omega.Tests.Ets
{
    [Collection("Ets")]
    public class EtsProjectManagerTests
    {
        [Fact]
        public async Task BuildsTheProjectInEts()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();

            await manager.ClearAsync();
            await manager.AddBuildingPartAsync("b1", "House", Welsaria.Omega.Core.Configuration.Ets.BuildingPartType.Building, null);
            await manager.AddBuildingPartAsync("f1", "Ground floor", Welsaria.Omega.Core.Configuration.Ets.BuildingPartType.Floor, "b1");
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, "SW-2", "Light switch", 0x12, "TP", 5, "f1", false);
            await manager.SetParameterAsync("d1", "P-1", "2");
            await manager.LinkDatapointAsync("d1", 0, (1 << 11) | (2 << 8) | 3, true, true, "Light");

            Installation inst = project.DefaultInstallation;
            Device device = inst.AllDevices.Single();
            Assert.Equal("SW-2", device.CatalogItem.OrderNumber); // exact order number before the first of the H2P
            Assert.Equal("Light switch", device.Name);
            Assert.Equal(0x1205, device.IndividualAddress);
            Assert.False(device.IndividualAddressLoaded);
            BuildingPart floor = inst.Buildings.Single().BuildingParts.Single();
            Assert.Equal(Knx.Ets.Common.Types.Enumerations.BuildingPartType.Floor, floor.Type);
            Assert.Same(floor, device.BuildingPart);
            Assert.Equal(2u, device.ParameterInstanceRefs[0].Value);
            ComObjectInstanceRef com = device.ComObjectInstanceRefs.Single();
            var link = com.Connectors.Single();
            Assert.True(link.Send);
            Assert.True(com.TransmitFlag);
            Assert.Equal("Light", link.GroupAddress.Name);
            Assert.Equal(new[] { 1, 2, 3 }, new int[] { link.GroupAddress.Parent.Parent.Address, link.GroupAddress.Parent.Address, link.GroupAddress.Address });
            Assert.True(await manager.IsConnectionAvailableAsync("d1"));

            // a second device on the same line and group address reuses them
            await manager.AddDeviceAsync("d2", EtsTestProject.H2P, null, null, 0x12, "TP", 5, null, true);
            await manager.LinkDatapointAsync("d2", 0, (1 << 11) | (2 << 8) | 3, false, false, "Other");
            Device second = inst.AllDevices.Last();
            Assert.Equal(new ushort[] { 0, 1 }, inst.Areas.Select(a => a.Address));
            Assert.Same(device.Line, second.Line);
            Assert.Equal(5, second.Address);
            Assert.True(second.IndividualAddressLoaded && second.ParametersLoaded);
            Assert.Same(link.GroupAddress, second.ComObjectInstanceRefs[0].Connectors.Single().GroupAddress);
        }

        [Fact]
        public async Task ClearEmptiesTheProjectAndForgetsItsParts()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddBuildingPartAsync("b1", "House", Welsaria.Omega.Core.Configuration.Ets.BuildingPartType.Building, null);
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 1, "b1", false);
            await manager.LinkDatapointAsync("d1", 0, 1, true, false, null);

            await manager.ClearAsync();

            Installation inst = project.DefaultInstallation;
            Assert.Empty(inst.AllDevices);
            Assert.Empty(inst.Buildings);
            Assert.Empty(inst.GroupRanges);
            Assert.Equal(0, inst.Areas.Single().Address);
            await Assert.ThrowsAsync<DeviceNotFoundException>(() => manager.SetParameterAsync("d1", "P-1", "2"));
            // a device placed in a part of the cleared project lands in no part
            await manager.AddDeviceAsync("d2", EtsTestProject.H2P, null, null, 0x11, "TP", 1, "b1", false);
            Assert.Null(inst.AllDevices.Single().BuildingPart);
        }

        [Fact]
        public async Task AddingAnUnknownDeviceRaisesH2PNotFound()
        {
            EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();

            var other = await Assert.ThrowsAsync<H2PNotFoundException>(() => manager.AddDeviceAsync("d1", "M-0064_H-0001-1_HP-0002-01-A0B1", null, null, 0x11, "TP", 1, null, false));
            Assert.Equal("M-0064_H-0001-1_HP-0002-01-A0B1", other.H2P);
            await Assert.ThrowsAsync<H2PNotFoundException>(() => manager.AddDeviceAsync("d1", "M-0065_H-0001-1_HP-0001-01-A0B1", null, null, 0x11, "TP", 1, null, false));
        }

        [Fact]
        public async Task ParametersAndDatapointsThatDoNotFitAreRefused()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 1, null, false);

            var notSet = await Assert.ThrowsAsync<ParameterNotSetException>(() => manager.SetParameterAsync("d1", "P-1", "1"));
            Assert.Equal("1", notSet.Expected);
            await Assert.ThrowsAsync<ParameterNotSetException>(() => manager.SetParameterAsync("d1", "P-2", "61"));
            await manager.SetParameterAsync("d1", "P-2", "60");
            await Assert.ThrowsAsync<ParameterNotFoundException>(() => manager.SetParameterAsync("d1", "P-3", "1"));
            await Assert.ThrowsAsync<DeviceNotFoundException>(() => manager.SetParameterAsync("d9", "P-1", "0"));

            var dp = await Assert.ThrowsAsync<DatapointNotFoundException>(() => manager.LinkDatapointAsync("d1", 1, 1, true, false, null));
            Assert.Equal(1, dp.Index);
            project.DefaultInstallation.AllDevices.Single().ComObjectInstanceRefs[0].IsActive = false;
            await Assert.ThrowsAsync<DatapointNotFoundException>(() => manager.LinkDatapointAsync("d1", 0, 1, true, false, null));
            await Assert.ThrowsAsync<DeviceNotFoundException>(() => manager.LinkDatapointAsync("d9", 0, 1, true, false, null));
            project.GroupAddressStyle = GroupAddressStyle.Two;
            await Assert.ThrowsAsync<InvalidProjectException>(() => manager.LinkDatapointAsync("d1", 0, 1, true, false, null));
        }

        [Fact]
        public async Task AFloatParameterIsSetUnderACommaDecimalCulture()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 1, null, false);
            project.DefaultInstallation.AllDevices.Single().ParameterInstanceRefs[1].ParameterRef.Parameter.ParameterType = new ParameterTypeFloat { MaxInclusive = 60 };
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                await manager.SetParameterAsync("d1", "P-2", "1.5");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(1.5f, project.DefaultInstallation.AllDevices.Single().ParameterInstanceRefs[1].Value);
        }
    }
}
