using System;
using System.Linq;
using JaldeMex.Omega.UI.Commissioning;
using Welsaria.Omega.Core.Configuration.Controller;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Omega.Tests.Topology;
using Xunit;

namespace Omega.Tests.Commissioning
{
    /// <summary>
    /// What the commissioning tab reads from the project before commissioning: the design and panel status, and the
    /// group addresses and touch widgets a controller is configured with. A sensor linked to a light wired to an actuator,
    /// a sensor in no link and a light on nothing, in the topology tests' project of the sample catalog.
    /// </summary>
    [Collection("LibraryManager")]
    public class CommissioningProjectTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();
        private readonly Installation installation;
        private readonly BusDevice sensor;

        public CommissioningProjectTests()
        {
            installation = project.Installation;
            var zone = DomainDesigner.CreateChild(DomainDesigner.CreateChild(project.Building, "Floor"), "Kitchen");
            sensor = DomainDesigner.CreateBusDevice(zone, LibraryManager.Catalog.First(p => p.Model == "MTN6215-0310"), "Sensor");
            var actuator = DomainDesigner.CreateBusDevice(project.Panel, TopologyProject.Product("MTN649204"), "Actuator");
            var light = DomainDesigner.CreatePowerDevice(zone, LibraryManager.PowerProducts.First(), "Light");
            PowerDesigner.ApplyToBusFunction(light, actuator.GetFunctions()[0]);
            var link = LinkDesigner.CreateLink(zone, "Kitchen light");
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(sensor.GetFunctions()[0]));
            LinkDesigner.AddConnectionMember(link, new PowerLinkMember(light));
            DomainDesigner.CreateBusDevice(zone, LibraryManager.Catalog.First(p => p.Model == "MTN6215-0310"), "Spare sensor");
            DomainDesigner.CreatePowerDevice(zone, LibraryManager.PowerProducts.First(), "Spare light");
        }

        public void Dispose()
        {
            project.Dispose();
        }

        [Fact]
        public void TheStatusListsTheUnconnectedLoadAsErrorAndWhatIsUnlinkedAsWarning()
        {
            var status = new DesignAndPanelStatusViewModel(installation);
            status.CheckDesignAndPanels();

            Assert.Equal(new[] { "Unconnected load error : Spare light" }, status.ErrorMessages);
            Assert.Contains("Unlinked load error : Spare light", status.WarningMessages);
            Assert.Contains("Unlinked device warning : Spare sensor", status.WarningMessages);
            Assert.DoesNotContain(status.WarningMessages, m => m.EndsWith(": Sensor") || m.EndsWith(": Light"));
            Assert.Equal("Design and panels check in error", status.StatusText);
        }

        [Fact]
        public void TheControllerGetsEachGroupAddressOnceAndAWidgetPerLinkedFunction()
        {
            var configurator = new ControllerConfigurator(sensor);

            var addresses = configurator.GetGroupAddresses().Select(a => a.GroupAddress.Address).ToList();
            Assert.NotEmpty(addresses);
            Assert.Equal(installation.GetGroupAddresses().Select(g => g.Address).Distinct().OrderBy(a => a), addresses.OrderBy(a => a));

            var widgets = configurator.GetWidgets(true);
            Assert.Equal(new[] { "Sensor" }, widgets.Select(w => w.Source.Device.Name));
            var sensorWidget = widgets.Single(w => w.Source.Device == sensor);
            Assert.Equal("Kitchen", sensorWidget.Domain.Name);
            Assert.Equal(sensor.GetFunctions()[0].GetGroupAddresses(false).Select(g => g.Address).Distinct(), sensorWidget.Objects.Values.Distinct());
            Assert.Contains(configurator.GetWidgets(false), w => w.Source.Device.Name == "Spare sensor");

            configurator.ApplySuccess();
            Assert.Equal(BusDeviceBusState.Configured, sensor.BusState);
            configurator.ApplyFailure();
            Assert.Equal(BusDeviceBusState.Unconfigured, sensor.BusState);
        }
    }
}
