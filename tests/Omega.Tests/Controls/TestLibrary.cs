using System.IO;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;

namespace Omega.Tests.Controls
{
    /// <summary>
    /// A small library (products "T-...") loaded once into the LibraryManager, beside whatever other tests load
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
    { ""Id"": ""T-PARAM"", ""BusType"": ""TP"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""T-PARAM"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-PARAM"", ""Range"": ""Alpha"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-PARAM"", ""Model"": ""T-PARAM"", ""Mounting"": ""AMBIENT"", ""References"": [ ""T-PARAM"" ],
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
    { ""Id"": ""T-SENSOR"", ""BusType"": ""TP"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""T-SENSOR"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-SENSOR"", ""Range"": ""Alpha"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-SENSOR"", ""Model"": ""T-SENSOR"", ""Mounting"": ""AMBIENT"", ""References"": [ ""T-SENSOR"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test motion sensor"" } } } ] },
    { ""Id"": ""T-DIMMER"", ""BusType"": ""TP"", ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""T-DIMMER"", ""Manufacturer"": ""Acme"", ""Model"": ""T-DIMMER"", ""Range"": ""Beta"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-DIMMER"", ""Model"": ""T-DIMMER"", ""Mounting"": ""DIN"", ""References"": [ ""T-DIMMER"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test dimmer actuator"" } } } ] },
    { ""Id"": ""T-OLD"", ""BusType"": ""TP"", ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""T-OLD"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-OLD"", ""Range"": ""Alpha"", ""IsTemplate"": true, ""IsDeprecated"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-OLD"", ""Model"": ""T-OLD"", ""Mounting"": ""DIN"", ""References"": [ ""T-OLD"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test old switch actuator"" } } } ] },
    { ""Id"": ""T-VIRTUAL"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-sensors"" ],
      ""References"": [ { ""Id"": ""T-VIRTUAL"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-VIRTUAL"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-VIRTUAL"", ""Model"": ""T-VIRTUAL"", ""References"": [ ""T-VIRTUAL"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test virtual sensor"" } } } ] },
    { ""Id"": ""T-THIRD"", ""BusType"": ""TP"", ""IsThirdParty"": true, ""Categories"": [ ""t-actuators"" ],
      ""References"": [ { ""Id"": ""T-THIRD"", ""Manufacturer"": ""Other"", ""Model"": ""T-THIRD"", ""IsTemplate"": true } ],
      ""CatalogEntries"": [ { ""Id"": ""T-THIRD"", ""Model"": ""T-THIRD"", ""References"": [ ""T-THIRD"" ],
                          ""Localizations"": { ""en-US"": { ""label"": ""Test third party relay"" } } } ] }
  ]
}";

        private const string Loads = @"{
  ""Categories"": [
    { ""Id"": ""t-lights"", ""Order"": 1, ""Localizations"": { ""en-US"": { ""label"": ""Test lights"" } } },
    { ""Id"": ""t-shutters"", ""Order"": 2, ""Localizations"": { ""en-US"": { ""label"": ""Test shutters"" } } }
  ],
  ""Products"": [
    { ""Id"": ""T-LIGHT"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-lights"" ],
      ""CatalogEntries"": [ { ""Id"": ""T-LIGHT"", ""Model"": ""T-LIGHT"", ""Localizations"": { ""en-US"": { ""label"": ""Test light"" } } } ],
      ""Localizations"": { ""en-US"": { ""label"": ""Test light"" } } },
    { ""Id"": ""T-BLIND"", ""BusType"": ""VIRTUAL"", ""Categories"": [ ""t-shutters"" ],
      ""CatalogEntries"": [ { ""Id"": ""T-BLIND"", ""Model"": ""T-BLIND"", ""Localizations"": { ""en-US"": { ""label"": ""Test blind"" } } } ],
      ""Localizations"": { ""en-US"": { ""label"": ""Test blind"" } } }
  ]
}";

        public static void EnsureLoaded()
        {
            lock (sync)
            {
                if (LibraryManager.Catalog.Any(p => p.ProductId == "T-SENSOR") && LibraryManager.PowerProducts.Any(p => p.Id == "T-LIGHT"))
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
