using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Xunit;
using EtsSdk = Knx.Ets.Sdk.Project;
using Step = System.Tuple<Welsaria.Omega.Core.Configuration.SMode.SModeConfigurator.ProgressStep, int>;

namespace Omega.Tests.Ets
{
    [Collection("Ets")]
    public class SModeConfiguratorTests : IDisposable
    {
        private readonly string projectFile = Path.GetTempFileName();
        private readonly EtsSdk.Project etsProject = EtsTestProject.Create();
        private readonly BusDevice device;

        /// <summary>
        /// Two devices of a user-defined product (made from the ETS test device, its parameters and its com object mapped)
        /// on line 1.2 in a link, in a new Omega project.
        /// </summary>
        public SModeConfiguratorTests()
        {
            var etsDevice = EtsTestProject.AddDevice(etsProject);
            etsDevice.ComObjectInstanceRefs[0].TransmitFlag = true;
            Product product = EtsProductCreationHelper.CreateProduct(etsDevice);
            var parameters = EtsProductCreationHelper.GetParameters(etsDevice).ToList();
            product.CreateParameter(parameters[0]).DefaultValue = "2";
            ChannelType type = EtsProductCreationHelper.CreateChannelType("ets-switch", FunctionDirection.Bidirectional);
            Channel channel = product.CreateChannel(type, "Output");
            channel.Id = "output";
            channel.MapParameter(parameters[1], type.CreateParameter(parameters[1])).Parameter.DefaultValue = "30";
            foreach (var datapoint in EtsProductCreationHelper.GetDatapoints(etsDevice))
            {
                channel.MapDatapoint(datapoint, type.CreateDatapoint(datapoint));
            }
            var catalogProduct = new CatalogProduct(product, product.CatalogEntries.Single());

            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "template.odb"), projectFile, true);
            DatabaseFactory.OpenCurrentDatabase(projectFile);
            Installation installation = InstallationDesigner.GetInstallation();
            Domain floor = DomainDesigner.CreateChild(InstallationDesigner.CreateBuilding(installation, "House", null), "Ground floor");
            Line line = InstallationDesigner.CreateLine(installation, 0x12);
            device = DomainDesigner.CreateKnxDevice(floor, catalogProduct, "Light", line, 0, 5);
            BusDevice other = DomainDesigner.CreateKnxDevice(floor, catalogProduct, "Other", line, 0, 6);
            Link link = LinkDesigner.CreateLink(floor, "Hall light");
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(device.GetFunctions().Single()));
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(other.GetFunctions().Single()));
        }

        public void Dispose()
        {
            DatabaseFactory.CloseCurrentDatabase();
            File.Delete(projectFile);
        }

        private class Steps : List<Step>, IProgress<Step>
        {
            public Action<Step> OnReport { get; set; }

            public void Report(Step value)
            {
                Add(value);
                OnReport?.Invoke(value);
            }
        }

        [Fact]
        public async Task ConfiguresTheDeviceThroughEts()
        {
            Assert.Equal(BusDeviceBusState.Virtual, device.BusState); // designed only: 006 gives it its individual address
            var configurator = new SModeConfigurator(device);
            var steps = new Steps();
            etsProject.Root.OnlineOperationStepDelay = 150; // the device stays long enough in programming mode to be seen

            Assert.True(await configurator.IsReadyAsync());
            await configurator.ConfigureAsync(true, true, CancellationToken.None, steps);
            configurator.ApplySuccess();

            EtsSdk.Device etsDevice = etsProject.DefaultInstallation.AllDevices.Single();
            Assert.Equal(0x1205, etsDevice.IndividualAddress);
            Assert.True(etsDevice.IndividualAddressLoaded && etsDevice.ParametersLoaded);
            Assert.Equal("Light", etsDevice.Name);
            Assert.Equal("Ground floor", etsDevice.BuildingPart.Name);
            Assert.Same(etsDevice.BuildingPart, etsProject.DefaultInstallation.Buildings.Single().BuildingParts.Single());
            Assert.Equal(new object[] { 2u, 30u }, etsDevice.ParameterInstanceRefs.Select(p => p.Value));
            // the output datapoint sends to its group address, the input one only listens to its own
            var connectors = etsDevice.ComObjectInstanceRefs.Single().Connectors;
            Assert.Equal(new[] { true, false }, connectors.Select(c => c.Send));
            Assert.Equal(new[] { "Hall light", "Hall light" }, connectors.Select(c => c.GroupAddress.Name));
            Assert.Equal(Tuple.Create(SModeConfigurator.ProgressStep.ProgrammingMode, 0), steps.First(s => s.Item1 == SModeConfigurator.ProgressStep.ProgrammingMode));
            Assert.Equal(Tuple.Create(SModeConfigurator.ProgressStep.Configuration, 100), steps.Last());
            Assert.Equal(BusDeviceBusState.Configured, device.BusState);

            etsProject.Root.OnlineOperationStepDelay = 1;
            // unloading finds the addressed device on the bus without programming mode
            await configurator.UnloadAsync(true, CancellationToken.None);
            etsDevice = etsProject.DefaultInstallation.AllDevices.Single();
            Assert.False(etsDevice.IndividualAddressLoaded || etsDevice.ParametersLoaded);
        }

        [Fact]
        public async Task CancelsAndFailsAsTheCallersExpect()
        {
            var configurator = new SModeConfigurator(device);
            etsProject.Root.OnlineOperationStepDelay = 20;

            // canceled here: the ETS download is canceled too
            var cancel = new CancellationTokenSource();
            var steps = new Steps { OnReport = s => cancel.Cancel() };
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => configurator.ConfigureForTestingAsync(cancel.Token, steps));
            Assert.False(etsProject.DefaultInstallation.AllDevices.Single().ParametersLoaded);

            // canceled in ETS
            steps = new Steps { OnReport = s => etsProject.Root.CancelPendingOperations() };
            await Assert.ThrowsAsync<EtsDownloadCanceledException>(() => configurator.ConfigureAsync(true, true, CancellationToken.None, steps));

            // one operation at a time
            Task first = configurator.ConfigureAsync(false, true, CancellationToken.None);
            await Assert.ThrowsAsync<InvalidOperationException>(() => configurator.UnloadAsync(false, CancellationToken.None));
            await first;
            configurator.ApplySuccess();
            Assert.True(BusDeviceDesigner.IsConfigured(device)); // commissioned: listed as such by 006

            // no bus interface: the configured device is no more once it failed
            etsProject.Root.BusInterface = null;
            await Assert.ThrowsAsync<BusInterfaceNotAvailableException>(() => configurator.ConfigureAsync(false, true, CancellationToken.None));
            configurator.ApplyFailure();
            Assert.Equal(BusDeviceBusState.Unconfigured, device.BusState);
            Assert.False(BusDeviceDesigner.IsConfigured(device));
        }
    }
}
