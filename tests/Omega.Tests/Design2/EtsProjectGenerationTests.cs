using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Omega.Tests.Ets;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.SMode;
using Welsaria.Omega.Core.Model;
using Xunit;
using EtsSdk = Knx.Ets.Sdk.Project;

namespace Omega.Tests.Design2
{
    /// <summary>
    /// The BOM dialog's "Generate ETS project" (DesignBomViewModel can't load under Mono: it runs SModeProjectGenerator with its
    /// naming strategies) on the in-memory ETS project of EtsTestProject.
    /// </summary>
    [Collection("Ets")]
    public class EtsProjectGenerationTests : IDisposable
    {
        private readonly string projectFile = Path.GetTempFileName();
        private readonly EtsSdk.Project etsProject = EtsTestProject.Create();

        public void Dispose()
        {
            DatabaseFactory.CloseCurrentDatabase();
            File.Delete(projectFile);
        }

        private class Naming : IDomainNamingStrategy, IDeviceNamingStrategy, IGroupAddressNamingStrategy
        {
            public string GetName(Domain domain) => "D-" + domain.Name;
            public string GetName(BusDevice device) => "B-" + device.Name;
            public string GetName(GroupAddress address) => "G-" + address.Address.GaToString();
        }

        [Fact]
        public async Task PutsTheWholeInstallationInTheEtsProjectWithTheDialogsNames()
        {
            // a user-defined product made from the ETS test device (its first parameter and its com object mapped)
            var etsDevice = EtsTestProject.AddDevice(etsProject);
            Product product = EtsProductCreationHelper.CreateProduct(etsDevice);
            product.CreateParameter(EtsProductCreationHelper.GetParameters(etsDevice).First()).DefaultValue = "2";
            ChannelType type = EtsProductCreationHelper.CreateChannelType("ets-switch", FunctionDirection.Bidirectional);
            Channel channel = product.CreateChannel(type, "Output");
            foreach (var datapoint in EtsProductCreationHelper.GetDatapoints(etsDevice))
            {
                channel.MapDatapoint(datapoint, type.CreateDatapoint(datapoint));
            }
            var catalogProduct = new CatalogProduct(product, product.CatalogEntries.Single());

            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "template.odb"), projectFile, true);
            DatabaseFactory.OpenCurrentDatabase(projectFile);
            Installation installation = InstallationDesigner.GetInstallation();
            Domain house = InstallationDesigner.CreateBuilding(installation, "House", null);
            Domain ground = DomainDesigner.CreateChild(house, "Ground");
            Domain first = DomainDesigner.CreateChild(house, "First");
            Line line = InstallationDesigner.CreateLine(installation, 0x12);
            BusDevice hall = DomainDesigner.CreateKnxDevice(ground, catalogProduct, "Hall", line, 0, 5);
            BusDevice stairs = DomainDesigner.CreateKnxDevice(first, catalogProduct, "Stairs", line, 0, 6);
            Link link = LinkDesigner.CreateLink(ground, "Stair light");
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(hall.GetFunctions().Single()));
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(stairs.GetFunctions().Single()));
            var naming = new Naming();

            await new SModeProjectGenerator(installation, naming, naming, naming).GenerateAsync();
            await new SModeProjectGenerator(installation, naming, naming, naming).GenerateAsync();   // again: replaces, doesn't add

            var building = etsProject.DefaultInstallation.Buildings.Single();
            Assert.Equal("D-House", building.Name);
            Assert.Equal(new[] { "D-Ground", "D-First" }, building.BuildingParts.Select(p => p.Name));
            var devices = etsProject.DefaultInstallation.AllDevices.OrderBy(d => d.IndividualAddress).ToList();
            Assert.Equal(new[] { "B-Hall", "B-Stairs" }, devices.Select(d => d.Name));
            Assert.Equal(new[] { 0x1205, 0x1206 }, devices.Select(d => (int)d.IndividualAddress));
            Assert.Equal(new[] { "D-Ground", "D-First" }, devices.Select(d => d.BuildingPart.Name));
            Assert.All(devices, d => Assert.False(d.IndividualAddressLoaded || d.ParametersLoaded));
            Assert.All(devices, d => Assert.Equal(2u, d.ParameterInstanceRefs.First().Value));
            string address = installation.GetGroupAddresses().First().Address.GaToString();
            Assert.All(devices, d => Assert.Equal("G-" + address, d.ComObjectInstanceRefs.Single().Connectors.Single().GroupAddress.Name));
        }
    }
}
