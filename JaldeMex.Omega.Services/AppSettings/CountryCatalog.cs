using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// The products of the library that a country's catalog holds, as CountryCatalog.json lists them
    /// (catalog entry ids of the devices and product ids of the loads, by country code; the catalog ALL holds every product,
    /// and every catalog holds the user-defined devices, loaded before it is built)
    /// </summary>
    public class CountryCatalog
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Content of CountryCatalog.json
        /// </summary>
        private class CountryCatalogFile
        {
            public Dictionary<string, CountryProducts> Countries { get; set; } = new Dictionary<string, CountryProducts>();
        }

        private class CountryProducts
        {
            public List<string> Devices { get; set; } = new List<string>();

            public List<string> Loads { get; set; } = new List<string>();
        }

        private static CountryCatalogFile countryCatalogFile;

        public static CountryCatalog Instance { get; private set; } = new CountryCatalog(CountryCode.ALL);

        public CountryCode CatalogLocalization { get; }

        /// <summary>
        /// Version of the catalog installed, null when none
        /// </summary>
        public string CatalogVersion { get; }

        /// <summary>
        /// Devices of the country mounted in rooms
        /// </summary>
        public IEnumerable<CatalogProduct> CatalogAmbient { get; }

        public IEnumerable<CatalogProduct> CatalogAmbientWithoutObsolete => CatalogAmbient.Where(p => !p.IsDeprecated);

        /// <summary>
        /// Devices of the country mounted on a DIN rail
        /// </summary>
        public IEnumerable<CatalogProduct> CatalogDIN { get; }

        public IEnumerable<CatalogProduct> CatalogDINWithoutObsolete => CatalogDIN.Where(p => !p.IsDeprecated);

        /// <summary>
        /// Loads of the country
        /// </summary>
        public IEnumerable<Product> CatalogPower { get; }

        private CountryCatalog(CountryCode localization)
        {
            CatalogLocalization = localization;

            var versionFile = Path.Combine(ConfigSettings.ConfigSettings.CatalogFolderPath, ConfigSettings.ConfigSettings.CatalogVersionFileName);
            CatalogVersion = File.Exists(versionFile) ? CatalogVersionHelper.GetCatalogVersion(versionFile) : null;

            CountryProducts country = null;
            if (localization != CountryCode.ALL)
            {
                countryCatalogFile?.Countries.TryGetValue(CatalogHelper.GetId(localization), out country);
                country = country ?? new CountryProducts();
            }
            var devices = LibraryManager.Catalog.Where(p => country == null || p.IsThirdParty || country.Devices.Contains(p.Id)).ToList();
            CatalogAmbient = devices.Where(p => p.Mounting != Mounting.DIN).ToList();
            CatalogDIN = devices.Where(p => p.Mounting == Mounting.DIN).ToList();
            CatalogPower = LibraryManager.PowerProducts.Where(p => country == null || country.Loads.Contains(p.Id)).ToList();
        }

        /// <summary>
        /// Take the catalog of a country from the library loaded, reading CountryCatalog.json if not read yet
        /// </summary>
        /// <param name="localization"></param>
        public static void Initialize(CountryCode localization)
        {
            if (countryCatalogFile == null)
            {
                ReadFile();
            }
            Instance = new CountryCatalog(localization);
        }

        /// <summary>
        /// Read CountryCatalog.json again and take the catalog of a country from the library loaded
        /// </summary>
        /// <param name="localization"></param>
        public static void ReloadCatalogFromFile(CountryCode localization)
        {
            ReadFile();
            Instance = new CountryCatalog(localization);
        }

        /// <summary>
        /// True if CountryCatalog.json could be read
        /// </summary>
        /// <returns></returns>
        public static bool IsCountryCatalogLoaded()
        {
            if (countryCatalogFile == null)
            {
                ReadFile();
            }
            return countryCatalogFile != null;
        }

        private static void ReadFile()
        {
            var path = Path.Combine(ConfigSettings.ConfigSettings.CountryCatalogFolderPath, ConfigSettings.ConfigSettings.CountryCatalogFileName);
            countryCatalogFile = null;
            if (!File.Exists(path))
            {
                logger.Warn("Country catalog file {0} not found", path);
                return;
            }
            try
            {
                countryCatalogFile = JsonConvert.DeserializeObject<CountryCatalogFile>(File.ReadAllText(path));
            }
            catch (JsonException e)
            {
                logger.Error(e, "Country catalog file {0} can't be read", path);
            }
        }
    }
}
