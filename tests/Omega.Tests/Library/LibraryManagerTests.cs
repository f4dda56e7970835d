using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Xunit;

namespace Omega.Tests.Library
{
    public class LibraryManagerTests
    {
        private static readonly string catalogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog");

        /// <summary>Loads the sample catalog shipped with the tests, in place of what the library held.</summary>
        internal static void LoadSampleCatalog()
        {
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(Path.Combine(catalogFolder, "Devices"));
            LibraryManager.LoadGlobalLibraries(Path.Combine(catalogFolder, "Loads"));
        }

        [Fact]
        public void SampleCatalogListsItsProductsByCategory()
        {
            LoadSampleCatalog();

            var byCategory = LibraryManager.Categories.ToDictionary(c => c.Label(),
                c => LibraryManager.Catalog.Where(p => p.IsInCategory(c)).Select(p => p.Model).ToList());
            Assert.Equal(new[] { "MTN649204", "MTN649350" }, byCategory["Actuators"]);
            Assert.Equal(new[] { "LSS100100", "LSS100200", "36170-00.REG" }, byCategory["Controllers"]);
            Assert.Contains("MTN6215-0310", byCategory["Sensors"]);
            Assert.Contains("MTN6215-0310", byCategory["Push-buttons"]);
            Assert.Equal(new[] { "Light", "Dimmable light" },
                LibraryManager.PowerProducts.Where(p => p.IsInCategory(LibraryManager.PowerProductCategories.First(c => c.Id == "lights"))).Select(p => p.ShortLabel()));

            // what a product refers to by id is found once loaded
            var actuator = LibraryManager.Catalog.Single(p => p.ProductId == "MTN649204");
            Assert.Equal(7, actuator.Consumption);
            Assert.All(actuator.Product.Channels, c => Assert.Equal("switch-actuator", c.Type.Id));
            Assert.Equal(new[] { 1, 1 }, actuator.Product.Channels[0].Type.Datapoints.Select(d => d.MainCC.Size));
            var multitouch = LibraryManager.GetProduct("MTN6215-0310");
            Assert.Equal(new[] { "screen-name-1", "screen-name-2" }, multitouch.Sections.Single().Parameters.Select(p => p.Id));
            Assert.Equal(14, multitouch.Parameters[0].Type.RangeParameter.Max);
            Assert.Equal(new[] { "MTN6215-0310", "MTN6215-0319" }, LibraryManager.Catalog.Single(p => p.Id == "MTN6215-0310").References.Select(r => r.Id));
        }

        [Fact]
        public void PersistedProductLoadsAgain()
        {
            LoadSampleCatalog();
            var product = LibraryManager.GetProduct("MTN6215-0310");
            product.IsThirdParty = true;
            // a channel and a parameter mapped to ETS, as the user device tool makes them
            var etsDatapoint = new EtsDatapoint { Number = 3, IsOutput = true, Size = 1, Label = "Switch" };
            var channelType = EtsProductCreationHelper.CreateChannelType("user-switch", FunctionDirection.Output);
            var datapoint = channelType.CreateDatapoint(etsDatapoint);
            datapoint.MainCC = LibraryManager.ConnectionCodes.First(cc => cc.Size == 1);
            product.CreateChannel(channelType, "User switch").MapDatapoint(etsDatapoint, datapoint);
            product.CreateParameter(new EtsParameter { Id = "p-7", Value = "Hall", IsConfigurable = true, ParameterType = product.Parameters[0].Type, Label = "Title" });
            string zipFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "MTN6215-0310_draft.zip");

            LibraryManager.PersistProduct(product, zipFile, LibraryManager.Categories);
            // the user device tool adds its own entry to the zip (ThirdPartyModeler.SerializeDeviceAndZip)
            using (var zip = ZipFile.Open(zipFile, ZipArchiveMode.Update))
            using (var writer = new StreamWriter(zip.CreateEntry("ets_device.json").Open()))
                writer.Write("{}");
            LibraryManager.Clear();
            LibraryManager.LoadFile(zipFile);

            var loaded = LibraryManager.Catalog.Single();
            Assert.NotSame(product, loaded.Product);
            Assert.True(loaded.IsThirdParty);
            Assert.Equal("KNX Multitouch Pro", loaded.Label());
            Assert.Equal(new[] { "push-buttons", "sensors" }, LibraryManager.Categories.Select(c => c.Id).OrderBy(id => id));
            Assert.Equal(10, loaded.Consumption);
            Assert.Equal("M-0083_H-0001-1_HP-0001-11-0001", ((SModeProduct)loaded.Product.Extension).H2p);
            Assert.Equal(new[] { "screen1-button1", "screen1-button2", "screen2-button1", "channel4" }, loaded.Product.Channels.Select(c => c.Id));
            var buttonType = loaded.Product.Channels[0].Type;
            Assert.Equal(FunctionDirection.Output, buttonType.Direction);
            Assert.Equal("Dimming control", buttonType.Datapoints[1].MainCC.Label());
            Assert.Equal("s", buttonType.Parameters[0].Type.Unit());
            Assert.Equal("switch", buttonType.Presets.Single(p => p.IsDefault).Id);
            Assert.Same(loaded.Product.Parameters[1], loaded.Product.Sections[0].Parameters[1]);
            var mapping = ((SModeChannel)loaded.Product.Channels[3].Extension).Datapoints.Single();
            Assert.Equal("3", mapping.Sid);
            Assert.Same(loaded.Product.Channels[3].Type.Datapoints.Single(), mapping.Datapoint);
            Assert.Equal("User switch", loaded.Product.Channels[3].Label());
            Assert.Equal(1, mapping.Datapoint.MainCC.Size);
            var parameterMapping = ((SModeProduct)loaded.Product.Extension).Parameters.Single();
            Assert.Equal("p-7", parameterMapping.Sid);
            Assert.Equal("Hall", parameterMapping.Parameter.DefaultValue);
            Assert.Same(loaded.Product.Parameters[0].Type, parameterMapping.Parameter.Type);
            Assert.Equal(new[] { "MTN6215-0310", "MTN6215-0319" }, loaded.References.Select(r => r.Id));
            Directory.Delete(Path.GetDirectoryName(zipFile), true);
        }
    }
}
