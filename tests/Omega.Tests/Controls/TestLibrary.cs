using System.IO;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;

namespace Omega.Tests.Controls
{
    /// <summary>
    /// A small library (products "C-...") loaded once into the LibraryManager, beside whatever other tests load
    /// (the tests using it are in the "LibraryManager" collection, so that none clears the library meanwhile).
    /// </summary>
    internal static class TestLibrary
    {
        private static readonly object sync = new object();

        private const string Devices = @"{
  ""Categories"": [
    { ""Id"": ""t-sensors"", ""Order"": 1, ""Localizations"": { ""en-US"": { ""label"": ""Test sensors"" } } },
    { ""Id"": ""t-actuators"", ""Order"": 2, ""Localizations"": { ""en-US"": { ""label"": ""Test actuators"" } } }
  ],
  ""ParameterTypes"": [
    { ""Id"": ""t-mode"", ""Type"": ""LIST"", ""ListParameter"": { ""Items"": [
        { ""Id"": ""comfort"", ""Order"": 1, ""Value"": ""0"", ""IsBasic"": true, ""Localizations"": { ""en-US"": { ""label"": ""Comfort"" } } },
        { ""Id"": ""eco"", ""Order"": 2, ""Value"": ""1"", ""IsBasic"": true, ""Localizations"": { ""en-US"": { ""label"": ""Eco"" } } },
        { ""Id"": ""off"", ""Order"": 3, ""Value"": ""2"", ""Localizations"": { ""en-US"": { ""label"": ""Off"" } } } ] } },
    { ""Id"": ""t-delay"", ""Type"": ""RANGE"", ""RangeParameter"": { ""Format"": ""INT"", ""Min"": 0, ""Max"": 60 }, ""Localizations"": { ""en-US"": { ""unit"": ""s"" } } },
    { ""Id"": ""t-led"", ""Type"": ""LIST"", ""IsCheckBox"": true, ""ListParameter"": { ""Items"": [
        { ""Id"": ""no"", ""Order"": 1, ""Value"": ""0"" }, { ""Id"": ""yes"", ""Order"": 2, ""Value"": ""1"" } ] } }
  ],
  ""ChannelTypes"": [
    { ""Id"": ""t-switch"", ""Direction"": ""Output"",
      ""Parameters"": [ { ""Id"": ""on-delay"", ""Order"": 1, ""IsVisible"": true, ""Type"": ""t-delay"", ""DefaultValue"": ""0"", ""Localizations"": { ""en-US"": { ""label"": ""Switch-on delay"" } } } ],
      ""Presets"": [
        { ""Id"": ""plain"", ""Order"": 1, ""IsDefault"": true, ""Values"": { ""on-delay"": ""0"" }, ""Localizations"": { ""en-US"": { ""label"": ""Plain"" } } },
        { ""Id"": ""delayed"", ""Order"": 2, ""Values"": { ""on-delay"": ""5"" }, ""Localizations"": { ""en-US"": { ""label"": ""Delayed"" } } } ] }
  ],
  ""Products"": [
    { ""Id"": ""C-PARAM"", ""BusType"": ""TP"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""C-PARAM"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""C-PARAM"", ""Range"": ""Alpha"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-PARAM"", ""Model"": ""C-PARAM"", ""Mounting"": ""AMBIENT"", ""References"": [ ""C-PARAM"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test thermostat"" } } } ],
      ""Parameters"": [
        { ""Id"": ""mode"", ""Order"": 2, ""IsVisible"": true, ""IsBasic"": true, ""Type"": ""t-mode"", ""DefaultValue"": ""0"",
          ""Localizations"": { ""en-US"": { ""label"": ""Mode"", ""basicLabel"": ""Operating mode"" } } },
        { ""Id"": ""delay"", ""Order"": 1, ""IsVisible"": true, ""Type"": ""t-delay"", ""DefaultValue"": ""10"", ""Localizations"": { ""en-US"": { ""label"": ""Delay"" } } },
        { ""Id"": ""led"", ""Order"": 3, ""IsVisible"": true, ""Type"": ""t-led"", ""DefaultValue"": ""1"", ""Localizations"": { ""en-US"": { ""label"": ""LED"" } } },
        { ""Id"": ""hidden"", ""Order"": 4, ""IsVisible"": false, ""Type"": ""t-led"", ""DefaultValue"": ""0"" } ],
      ""Sections"": [
        { ""Id"": ""general"", ""Order"": 2, ""Parameters"": [ ""mode"", ""delay"", ""hidden"" ], ""Localizations"": { ""en-US"": { ""label"": ""General"" } } },
        { ""Id"": ""display"", ""Order"": 1, ""Parameters"": [ ""led"" ], ""Localizations"": { ""en-US"": { ""label"": ""Display"" } } } ],
      ""Presets"": [
        { ""Id"": ""eco"", ""Order"": 2, ""Values"": { ""mode"": ""1"", ""delay"": ""30"" }, ""Localizations"": { ""en-US"": { ""label"": ""Eco"" } } },
        { ""Id"": ""comfort"", ""Order"": 1, ""IsDefault"": true, ""Values"": { ""mode"": ""0"" }, ""Localizations"": { ""en-US"": { ""label"": ""Comfort"" } } },
        { ""Id"": ""eco_test"", ""Order"": 3, ""Values"": { ""mode"": ""2"" }, ""Localizations"": { ""en-US"": { ""label"": ""Factory test"" } } } ],
      ""Channels"": [ { ""Id"": ""out1"", ""Type"": ""t-switch"", ""Order"": 1, ""IsVisibleByDefault"": true, ""Localizations"": { ""en-US"": { ""label"": ""Output 1"" } } } ] },
    { ""Id"": ""C-SENSOR"", ""BusType"": ""TP"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""C-SENSOR"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""C-SENSOR"", ""Range"": ""Alpha"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-SENSOR"", ""Model"": ""C-SENSOR"", ""Mounting"": ""AMBIENT"", ""References"": [ ""C-SENSOR"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test motion sensor"" } } } ] },
    { ""Id"": ""C-DIMMER"", ""BusType"": ""TP"", ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""C-DIMMER"", ""Manufacturer"": ""Acme"", ""Model"": ""C-DIMMER"", ""Range"": ""Beta"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-DIMMER"", ""Model"": ""C-DIMMER"", ""Mounting"": ""DIN"", ""References"": [ ""C-DIMMER"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test dimmer actuator"" } } } ] },
    { ""Id"": ""C-OLD"", ""BusType"": ""TP"", ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""C-OLD"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""C-OLD"", ""Range"": ""Alpha"", ""IsTemplate"": true, ""IsDeprecated"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-OLD"", ""Model"": ""C-OLD"", ""Mounting"": ""DIN"", ""References"": [ ""C-OLD"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test old switch actuator"" } } } ] },
    { ""Id"": ""C-VIRTUAL"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""C-VIRTUAL"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""C-VIRTUAL"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-VIRTUAL"", ""Model"": ""C-VIRTUAL"", ""References"": [ ""C-VIRTUAL"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test virtual sensor"" } } } ] },
    { ""Id"": ""C-THIRD"", ""BusType"": ""TP"", ""IsThirdParty"": true, ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""C-THIRD"", ""Manufacturer"": ""Other"", ""Model"": ""C-THIRD"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""C-THIRD"", ""Model"": ""C-THIRD"", ""References"": [ ""C-THIRD"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test third party relay"" } } } ] }
  ]
}";

        private const string Loads = @"{
  ""Categories"": [
    { ""Id"": ""t-lights"", ""Order"": 1, ""Localizations"": { ""en-US"": { ""label"": ""Test lights"" } } },
    { ""Id"": ""t-shutters"", ""Order"": 2, ""Localizations"": { ""en-US"": { ""label"": ""Test shutters"" } } }
  ],
  ""Products"": [
    { ""Id"": ""C-LIGHT"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-lights"" ],
      ""CatalogEntries"": [ { ""Id"": ""C-LIGHT"", ""Model"": ""C-LIGHT"", ""Localizations"": { ""en-US"": { ""label"": ""Test light"" } } } ],
      ""Localizations"": { ""en-US"": { ""label"": ""Test light"" } } },
    { ""Id"": ""C-BLIND"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-shutters"" ],
      ""CatalogEntries"": [ { ""Id"": ""C-BLIND"", ""Model"": ""C-BLIND"", ""Localizations"": { ""en-US"": { ""label"": ""Test blind"" } } } ],
      ""Localizations"": { ""en-US"": { ""label"": ""Test blind"" } } }
  ]
}";

        public static void EnsureLoaded()
        {
            lock (sync)
            {
                if (LibraryManager.Catalog.Any(p => p.ProductId == "C-SENSOR") && LibraryManager.PowerProducts.Any(p => p.Id == "C-LIGHT"))
                {
                    return;
                }

                string folder = Path.Combine(Path.GetTempPath(), "omega-tests-controls-" + Path.GetRandomFileName());
                Directory.CreateDirectory(Path.Combine(folder, "loads"));
                File.WriteAllText(Path.Combine(folder, "devices.json"), Devices);
                File.WriteAllText(Path.Combine(folder, "loads", "loads.json"), Loads);

                LibraryManager.LoadFile(Path.Combine(folder, "devices.json"));
                LibraryManager.LoadGlobalLibraries(Path.Combine(folder, "loads"));
                Directory.Delete(folder, true);
            }
        }
    }
}
