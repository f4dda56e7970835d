using System;
using System.IO;
using System.Linq;
using JaldeMex.Omega.Services.AppSettings;
using Welsaria.Omega.Core.Library.Catalog;
using Omega.Tests.Topology;
using Xunit;
using Settings = JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings;

namespace Omega.Tests.Library
{
    public class CountryCatalogTests : IDisposable
    {
        private readonly string createdFolder;

        /// <summary>
        /// Installs the sample catalog shipped with the program where an imported catalog goes.
        /// </summary>
        public CountryCatalogTests()
        {
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog");
            string root = Path.GetDirectoryName(Settings.CatalogFolderPath);
            createdFolder = Directory.Exists(root) ? null : root;
            foreach (var folder in new[] { "Devices", "Loads" })
            {
                string destination = Path.Combine(Settings.CatalogFolderPath, folder);
                Directory.CreateDirectory(destination);
                foreach (var file in Directory.GetFiles(Path.Combine(sample, folder)))
                    File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
            }
            File.Copy(Path.Combine(sample, Settings.CatalogVersionFileName), Path.Combine(Settings.CatalogFolderPath, Settings.CatalogVersionFileName), true);
            Directory.CreateDirectory(Settings.CountryCatalogFolderPath);
            File.Copy(Path.Combine(sample, Settings.CountryCatalogFileName), Path.Combine(Settings.CountryCatalogFolderPath, Settings.CountryCatalogFileName), true);
        }

        public void Dispose()
        {
            if (createdFolder != null)
                Directory.Delete(createdFolder, true);
        }

        [Fact]
        public void CountryCatalogListsItsProductsByCategoryAndSwitchesCountry()
        {
            CatalogHelper.ReloadCatalog();

            Assert.True(CountryCatalog.IsCountryCatalogLoaded());
            Assert.Equal("1.0.0", CountryCatalog.Instance.CatalogVersion);
            Assert.Equal(CountryCode.ALL, CountryCatalog.Instance.CatalogLocalization);
            Assert.Contains("36170-00.REG", CountryCatalog.Instance.CatalogDIN.Select(p => p.Id));

            CountryCatalog.Initialize(CatalogHelper.GetCatalogFromId("CH"));
            var byCategory = LibraryManager.Categories.ToDictionary(c => c.Label(),
                c => CountryCatalog.Instance.CatalogAmbient.Concat(CountryCatalog.Instance.CatalogDIN).Where(p => p.IsInCategory(c)).Select(p => p.Model).ToList());
            Assert.Equal(new[] { "36170-00.REG" }, byCategory["Controllers"]);
            Assert.Equal(new[] { "MTN6215-0310", "MTN630919", "MTN6005-0004" }, byCategory["Sensors"]);
            Assert.Equal(new[] { "LOAD-LIGHT", "LOAD-SHUTTER" }, CountryCatalog.Instance.CatalogPower.Select(p => p.Id));
            Assert.DoesNotContain(CountryCatalog.Instance.CatalogAmbient, p => p.Mounting == Welsaria.Omega.Core.Library.Products.Mounting.DIN);

            CountryCatalog.Initialize(CountryCode.FR);
            Assert.Equal(CountryCode.FR, CountryCatalog.Instance.CatalogLocalization);
            Assert.Equal(new[] { "LSS100100", "LSS100200" }, CountryCatalog.Instance.CatalogDIN.Where(p => p.IsInCategory(LibraryManager.Categories.First(c => c.Id == "controllers"))).Select(p => p.Model));
        }

        [Fact]
        public void ASavedUserDinDeviceIsInTheDinCatalogOfTheProjectCountry()
        {
            using (var project = new TopologyProject())
            {
                project.OmegaProject.Project.ProjectPreferences.Catalog = "FR";
                // a user DIN actuator saved as the user device tool saves it, then the catalog reloaded as after its Save
                var dimmer = LibraryManager.GetProduct("MTN649350");
                dimmer.Id = dimmer.CatalogEntries.First().Id = "UD" + Guid.NewGuid().ToString("N");
                dimmer.IsThirdParty = true;
                string zip = Path.Combine(Settings.ThirdPartyDevicesFolderPath, dimmer.Id + ".zip");
                LibraryManager.PersistProduct(dimmer, zip, LibraryManager.Categories);

                CatalogHelper.ReloadCatalog();
                File.Delete(zip);

                Assert.Equal(CountryCode.FR, CountryCatalog.Instance.CatalogLocalization);
                Assert.Contains(dimmer.Id, CountryCatalog.Instance.CatalogDIN.Select(p => p.Id));
            }
        }
    }
}
