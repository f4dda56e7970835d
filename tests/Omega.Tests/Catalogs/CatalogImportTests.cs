using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using JaldeMex.Omega.Services.AppSettings;
using Xunit;

namespace Omega.Tests.Catalogs
{
    /// <summary>
    /// Catalog import (CatalogVersionHelper). Under Mono, OpenImportedCatalog and CheckCatalogVersion can't be compiled
    /// (they set the WPF wait cursor and show WPF dialogs), so the tests take what they are made of: the content check of
    /// the extracted zip, the version read from its Config.txt and the version rules they apply.
    /// </summary>
    public class CatalogImportTests : IDisposable
    {
        private static readonly string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog");
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A catalog zip as the catalog makers ship it (Devices, Loads, Config.txt, ChangeLog.txt, CountryCatalog.json), extracted as the import does
        /// </summary>
        private string ExtractCatalogZip(string version, bool withCountryCatalog = true)
        {
            string content = Path.Combine(folder, "content" + version);
            foreach (var sub in new[] { "Devices", "Loads" })
            {
                Directory.CreateDirectory(Path.Combine(content, sub));
                foreach (var file in Directory.GetFiles(Path.Combine(sample, sub)))
                    File.Copy(file, Path.Combine(content, sub, Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(content, "Config.txt"), "Version: " + version);
            File.Copy(Path.Combine(sample, "ChangeLog.txt"), Path.Combine(content, "ChangeLog.txt"));
            if (withCountryCatalog)
                File.Copy(Path.Combine(sample, "CountryCatalog.json"), Path.Combine(content, "CountryCatalog.json"));
            string zip = content + ".zip";
            ZipFile.CreateFromDirectory(content, zip);
            string extracted = Path.Combine(folder, "Catalog" + version);
            ZipFile.ExtractToDirectory(zip, extracted);
            return extracted;
        }

        private static bool CheckEverythingPresent(string extracted)
        {
            return (bool)typeof(CatalogVersionHelper).GetMethod("CheckEverythingPresent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { extracted });
        }

        /// <summary>
        /// The rules of CheckCatalogVersion: the same version or a newer one is taken, unless made for a newer software
        /// </summary>
        private static bool IsAccepted(string extracted, Version current)
        {
            var import = new Version(CatalogVersionHelper.GetCatalogVersion(Path.Combine(extracted, "Config.txt")));
            if (import.CompareTo(current) == 0)
                return true;
            return CatalogVersionHelper.CompareVersionsNewer(import, current)
                && !CatalogVersionHelper.CompareVersionsNewer(import, typeof(CatalogVersionHelper).Assembly.GetName().Version, 2);
        }

        [Fact]
        public void NewerCatalogIsAcceptedOlderOrForANewerSoftwareRefused()
        {
            var current = new Version(CatalogVersionHelper.GetCatalogVersion(Path.Combine(sample, "Config.txt")));
            Assert.Equal(new Version(1, 0, 0), current);

            string newer = ExtractCatalogZip("1.0.5");
            Assert.True(CheckEverythingPresent(newer));
            Assert.True(IsAccepted(newer, current));
            Assert.False(IsAccepted(ExtractCatalogZip("0.9.3"), current));
            // the software is 1.0: a catalog 1.1 is made for a newer one
            Assert.False(IsAccepted(ExtractCatalogZip("1.1.0"), current));
        }

        [Fact]
        public void IncompleteCatalogAndShortVersionsAreRead()
        {
            Assert.False(CheckEverythingPresent(ExtractCatalogZip("1.0.6", withCountryCatalog: false)));
            string config = Path.Combine(folder, "Config.txt");
            File.WriteAllText(config, "Version: 4");
            Assert.Equal("0.0.4", CatalogVersionHelper.GetCatalogVersion(config));
            File.WriteAllText(config, "Version 4");
            Assert.Equal("0.0.0", CatalogVersionHelper.GetCatalogVersion(config));
        }
    }
}
