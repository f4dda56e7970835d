using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ControllerStandIn;
using IO.Swagger.Api;
using IO.Swagger.Model;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Controllers;
using JaldeMex.Omega.UI.Commissioning;
using JaldeMex.Omega.UI.Commissioning.Backup;
using JaldeMex.Omega.UI.Commissioning.Network;
using Knx.Ets.Sdk.Product;
using ComObjectInstanceRefConnector = Knx.Ets.Sdk.Project.ComObjectInstanceRefConnector;
using Knx.Ets.Sdk.UnifiedCatalog;
using Omega.Tests.Ets;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Configuration.Controller;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Commissioning
{
    /// <summary>
    /// Commissioning a project of the sample catalog: a multitouch button linked to a switch actuator output, both KNX
    /// devices of the building on line 1.1, downloaded through ETS; and a homeLYnk out of the box, a stand-in on 127.0.0.1
    /// reached through the factory address 192.168.0.10 as 006 names it.
    /// </summary>
    [Collection("Ets")]
    public class SampleCommissioningTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();
        private readonly string mac = "00:0E:F0:" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper().Insert(4, ":").Insert(2, ":");
        private readonly BusDevice button;
        private readonly BusDevice actuator;
        private readonly Link link;

        public SampleCommissioningTests()
        {
            Line line = InstallationDesigner.CreateLine(project.Installation, 0x11);
            button = DomainDesigner.CreateKnxDevice(project.Building, TopologyProject.Product("MTN6215-0310"), "Button", line, 0, 5);
            actuator = DomainDesigner.CreateKnxDevice(project.Building, TopologyProject.Product("MTN649204"), "Actuator", line, 0, 6);
            link = LinkDesigner.CreateLink(project.Building, "Hall light");
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(button.GetFunctions()[0]));
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(actuator.GetFunctions()[0]));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(NetworkConfigurator.ControllerApiBasePathSetting, null);
            File.Delete(Path.Combine(ConfigSettings.OmegaProjectFolderPath, "Controllers Backups", mac.Replace(":", "") + ".json"));
            project.Dispose();
        }

        // A step of ControllerHelper.CommissionControllerAsync (the sequence shows its progress with WPF brushes, which Mono can't load)
        private static T Step<T>(string name, params object[] args) =>
            (T)typeof(ControllerHelper).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public async Task AControllerOutOfTheBoxEndsConfiguredWithTheCustomersDataAndTheProjectsGroupAddresses()
        {
            using (var controller = new StandInController("homeLYnk", "2.5.0", mac))
            {
                var configuration = ControllerBackupTests.Connect(controller);
                var deviceApi = new DeviceApi(configuration);
                var knxApi = new KnxApi(configuration);
                await knxApi.KnxGrpPostAsyncWithHttpInfo(new KnxGrpObjCreate { Address = "14/0/1", Name = "Customer light" });
                var factoryApi = controller.Get("device/config/api");

                // CommissionControllerAsync's steps, in its order
                Assert.True(await Step<Task<bool>>("ChangeIpBeforeControllerCommissioning", CancellationToken.None));
                var oldApi = await deviceApi.DeviceConfigApiGetAsyncWithHttpInfo();
                await deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(new DeviceConfigAPI(touch_menu_debug: true));
                DeviceInfo info = deviceApi.DeviceInfoWithHttpInfo().Data;
                Assert.True(ControllerReference.IsTypeMatchingName(EnumControllerType.Homelynk, info.Brand));
                ControllerBackup.Load(info);
                await ControllerBackup.GetBackupFromControllerAsync(configuration);
                ControllerBackup.Save();
                Assert.True(Step<bool>("FirmwareVersionOk", info.Firmware));
                await deviceApi.DeviceFactoryResetAsyncWithHttpInfo(true);
                await Step<Task>("WaitForControllerToReboot", deviceApi, "192.168.0.10", null, CancellationToken.None);
                await deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(new DeviceConfigAPI(touch_menu_debug: true));
                await ControllerBackup.RestoreGroupAddressesAsync(configuration);
                var configurator = new ControllerConfigurator(project.Building.GetBusDevices(BusType.TP).FirstOrDefault());
                foreach (var address in configurator.GetGroupAddresses())
                {
                    await knxApi.KnxGrpPostAsyncWithHttpInfo(new KnxGrpObjCreate { Address = address.GroupAddress.Address.GaToString() });
                }
                await deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(oldApi.Data);

                Assert.Equal(factoryApi, controller.Get("device/config/api"));
                var expected = new[] { "14/0/1" }.Concat(link.GetGroupAddresses(false).Select(g => g.Address.GaToString()).Distinct());
                Assert.Equal(expected, controller.Get("knx/grp").Select(g => (string)g["Address"]));
            }
        }

        [Fact]
        public async Task TwoLinkedSampleDevicesDownloadedThroughEtsShareTheGroupAddressOfTheirLink()
        {
            var etsProject = EtsTestProject.Create();
            var maker = new UnifiedManufacturer { Name = "JaldeMex", KnxManufacturerId = 0x83 };
            etsProject.Root.UnifiedManufacturers.Add(maker);
            foreach (var product in new[] { button, actuator }.Select(d => (SModeProduct)d.Product.Extension))
            {
                var application = new ApplicationProgram();
                for (uint number = 0; number < 8; number++)
                {
                    application.ComObjectRefs.Add(new ComObjectRef { Number = number, Text = "Object " + number });
                }
                maker.AllCatalogItems.Add(new UnifiedCatalogItem { Id = product.H2p, OrderNumber = product.OrderNumber, ParentManufacturer = maker,
                    Hardware2Program = new Hardware2Program { Id = product.H2p, ApplicationProgram = application } });
            }

            var connectors = new List<List<ComObjectInstanceRefConnector>>();
            foreach (var device in new[] { button, actuator })
            {
                await new SModeConfigurator(device).ConfigureAsync(true, true, CancellationToken.None);
                connectors.Add(etsProject.DefaultInstallation.AllDevices.Single().ComObjectInstanceRefs.SelectMany(c => c.Connectors).ToList());
            }

            // the button's switch sends to the group address of the link that the actuator's switch listens to
            var shared = connectors[0].Single(b => connectors[1].Any(a => a.GroupAddress.Address == b.GroupAddress.Address));
            Assert.Equal("Hall light", shared.GroupAddress.Name);
            Assert.True(shared.Send);
            Assert.False(connectors[1].Single(a => a.GroupAddress.Address == shared.GroupAddress.Address).Send);
        }
    }
}
