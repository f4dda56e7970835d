using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using JaldeMex.Omega.UI.Panels.Actuators;
using JaldeMex.Omega.UI.Panels.Domains;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Panels
{
    /// <summary>
    /// The actuator catalog and the loads of the panels tab. ActuatorsConfigurationViewModel, ActuatorViewModel and Domains.Panel
    /// can't be loaded under Mono (fields of WPF types: Visibility, ImageSource), so the wiring goes through the core calls that
    /// ActuatorsConfigurationViewModel.AddDeviceToActuator / RemoveDeviceFromChannel / AddSemiAutomaticActuatorsForSelectedPanel make.
    /// </summary>
    public class ActuatorCatalogTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();
        private readonly Domain floor;
        private readonly Domain kitchen;

        public ActuatorCatalogTests()
        {
            floor = DomainDesigner.CreateChild(project.Building, "Ground floor");
            kitchen = DomainDesigner.CreateChild(floor, "Kitchen");
        }

        public void Dispose()
        {
            project.Dispose();
        }

        private PowerDevice Load(string productId, string name, Domain domain = null)
        {
            return DomainDesigner.CreatePowerDevice(domain ?? kitchen, LibraryManager.PowerProducts.Single(p => p.Id == productId), name);
        }

        [Fact]
        public void CatalogsListDinActuatorsAndTheFloorLoads_AndALoadIsWiredOnlyWhereItFits()
        {
            var actuators = new ActuatorCatalogViewModel(project.Installation);
            actuators.InitializeProducts();
            // The DIN KNX devices of the country catalog, without couplers (MTN680329, T-ROUTER), power supplies and IP controllers.
            Assert.Equal(new[] { "MTN649204", "MTN649350", "T-HUNGRY" }, actuators.CoreCatalogProducts.Select(p => p.ProductId).OrderBy(id => id));

            var light2 = Load("LOAD-LIGHT", "Light 2");
            var light10 = Load("LOAD-LIGHT", "Light 10", floor);
            var dimmable = Load("LOAD-DIMMABLE-LIGHT", "Dimmable 1");
            var shutter = Load("LOAD-SHUTTER", "Shutter 1");
            Load("LOAD-LIGHT", "Elsewhere", DomainDesigner.CreateChild(project.Building, "First floor"));

            var loads = new LoadsCatalogViewModel(project.Installation, new OmegaFloor(floor));
            Assert.Equal(new[] { "Dimmable 1", "Light 2", "Light 10", "Shutter 1" }, loads.Products.Cast<LoadsProductViewModel>().Select(l => l.Name));

            // A load dropped into the panel leaves the catalog, and comes back when removed (AddLoadToLoadList / AddDevicetoCatalog).
            var light2VM = loads.Products.Cast<LoadsProductViewModel>().Single(l => l.Load == light2);
            light2.SetPanel(project.Panel);
            loads.RemoveDeviceFromCatalog(light2VM);
            Assert.DoesNotContain(light2VM, loads.Products);
            Assert.DoesNotContain(new LoadsCatalogViewModel(project.Installation, new OmegaFloor(floor)).Products.Cast<LoadsProductViewModel>(), l => l.Load == light2);
            light2.SetPanel(null);
            loads.AddDevice(light2VM);
            Assert.Equal("Light 2", loads.Products.Cast<LoadsProductViewModel>().ElementAt(1).Name);

            // Wiring on actuator channels: a light fits a switch or dimmer output, a dimmable light only a dimmer output, a shutter none.
            var switchActuator = DomainDesigner.CreateBusDevice(project.Panel, TopologyProject.Product("MTN649204"), "Switch");
            var dimmer = DomainDesigner.CreateBusDevice(project.Panel, TopologyProject.Product("MTN649350"), "Dimmer");
            var output = switchActuator.GetFunctions().First();
            Assert.Equal(ConnectabilityStatus.Ok, PowerDesigner.IsConnectable(light2, output, false));
            Assert.Equal(ConnectabilityStatus.NotConnectable, PowerDesigner.IsConnectable(dimmable, output, false));
            Assert.Equal(ConnectabilityStatus.Ok, PowerDesigner.IsConnectable(dimmable, dimmer.GetFunctions().First(), false));
            Assert.Equal(ConnectabilityStatus.NotConnectable, PowerDesigner.IsConnectable(shutter, dimmer.GetFunctions().First(), false));

            // AddDeviceToActuator: one connector holds the load and the channel; they are wired, and the channel is no longer free.
            light2.SetPanel(project.Panel);
            var connector = PanelDesigner.CreatePanelConnector(project.Panel);
            PanelDesigner.CreateConnection(connector, light2);
            PanelDesigner.CreateConnection(connector, output);
            Assert.Equal(new IFunction[] { output }, light2.GetConnectedFunctions());
            Assert.Equal(new[] { light2 }, output.GetPanelConnectors().Single().GetPowerDevices(true));
            Assert.Equal(ConnectabilityStatus.NotConnectable, PowerDesigner.IsConnectable(light10, output));

            // RemoveDeviceFromChannel: the connector deleted, the load is unwired.
            PanelDesigner.DeletePanelConnector(project.Panel, output.GetPanelConnectors().Single());
            Assert.Empty(light2.GetConnectedFunctions());
            Assert.Equal(ConnectabilityStatus.Ok, PowerDesigner.IsConnectable(light10, output));
        }

        [Fact]
        public void SemiAutomaticComposition_AddsActuatorsWithSparesAndLeavesWhatNoneTakes()
        {
            var lights = Enumerable.Range(1, 3).Select(i => Load("LOAD-LIGHT", "Light " + i)).ToList();
            var dimmable = Load("LOAD-DIMMABLE-LIGHT", "Dimmable 1");
            var shutter = Load("LOAD-SHUTTER", "Shutter 1");
            var toConnect = lights.Concat(new[] { dimmable, shutter }).ToList();

            // As AddSemiAutomaticActuatorsForSelectedPanel: the same spares for every kind of actuator.
            var preferences = new PanelBuilderPreferences();
            foreach (PowerDeviceType type in Enum.GetValues(typeof(PowerDeviceType)))
            {
                preferences.Spares[type.ToString()] = 2;
            }
            var progress = new PanelCompositionProgress();
            var builder = new PanelBuilder(project.Panel, preferences);
            builder.Compose(toConnect, CancellationToken.None, progress);

            // 3 lights on a 4-output switch actuator (1 spare) + one more for the 2nd spare; the dimmable light on a 2-output dimmer (1 spare) + one more.
            Assert.Equal(new[] { "MTN649204", "MTN649204", "MTN649350", "MTN649350" }, builder.CreatedDevices.Select(d => d.CatalogProduct.ProductId).OrderBy(id => id));
            Assert.All(lights, l => Assert.Equal("MTN649204", ((BusFunction)l.GetConnectedFunctions().Single()).Device is BusDevice d ? d.CatalogProduct.ProductId : null));
            Assert.Equal("MTN649350", ((BusDevice)((BusFunction)dimmable.GetConnectedFunctions().Single()).Device).CatalogProduct.ProductId);
            Assert.Empty(shutter.GetConnectedFunctions());
            Assert.Equal(new[] { 5, 4 }, new[] { progress.LoadsCount, progress.ConnectedLoads });
            Assert.Equal(4, project.Panel.GetAssociatedPowerDevices().Count);

            // Composing again adds nothing: the spares are kept, the shutter still fits no actuator.
            var again = new PanelBuilder(project.Panel, preferences);
            again.Compose(new List<PowerDevice> { shutter }, CancellationToken.None, new PanelCompositionProgress());
            Assert.Empty(again.CreatedDevices);

            // Only the preferred manufacturer's actuators: none in the sample catalog, so nothing is wired.
            var feller = new PanelBuilderPreferences();
            feller.Manufacturers.Add("Feller");
            var light4 = Load("LOAD-LIGHT", "Light 4");
            var none = new PanelBuilder(DomainDesigner.CreatePanel(project.Building, "Panel 2"), feller);
            none.Compose(new List<PowerDevice> { light4 }, CancellationToken.None, new PanelCompositionProgress());
            Assert.Empty(none.CreatedDevices);
            Assert.False(light4.IsConnected);
        }
    }
}
