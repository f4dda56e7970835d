using System;
using System.IO;
using System.Linq;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.ProjectManagement;
using Omega.Tests.Library;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;

namespace Omega.Tests.Topology
{
    /// <summary>
    /// A project opened through ProjectManagerService on the sample catalog, plus an IP router, an 80 mA and a 320 mA power
    /// supply (listed after the 160 and 640 mA ones) and a 300 mA device; with a building, a panel and the backbone line 0.0
    /// where new KNX devices wait for an address. The project files are removed afterwards.
    /// </summary>
    internal sealed class TopologyProject : IDisposable
    {
        private const string Extra = @"{ ""Products"": [
  { ""Id"": ""T-ROUTER"", ""BusType"": ""TP"", ""Tags"": [ ""ip-coupler"" ],
    ""References"": [ { ""Id"": ""T-ROUTER"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-ROUTER"", ""IsTemplate"": true } ],
    ""CatalogEntries"": [ { ""Id"": ""T-ROUTER"", ""Model"": ""T-ROUTER"", ""Mounting"": ""DIN"", ""References"": [ ""T-ROUTER"" ], ""SMode"": { ""Consumption"": 10 } } ] },
  { ""Id"": ""T-PS-320"", ""BusType"": ""TP1_POWER_SUPPLY"", ""Tp1PowerSupply"": { ""Power"": 320 },
    ""References"": [ { ""Id"": ""T-PS-320"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-PS-320"", ""IsTemplate"": true } ],
    ""CatalogEntries"": [ { ""Id"": ""T-PS-320"", ""Model"": ""T-PS-320"", ""Mounting"": ""DIN"", ""References"": [ ""T-PS-320"" ] } ] },
  { ""Id"": ""T-PS-80"", ""BusType"": ""TP1_POWER_SUPPLY"", ""Tp1PowerSupply"": { ""Power"": 80 },
    ""References"": [ { ""Id"": ""T-PS-80"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-PS-80"", ""IsTemplate"": true } ],
    ""CatalogEntries"": [ { ""Id"": ""T-PS-80"", ""Model"": ""T-PS-80"", ""Mounting"": ""DIN"", ""References"": [ ""T-PS-80"" ] } ] },
  { ""Id"": ""T-HUNGRY"", ""BusType"": ""TP"",
    ""References"": [ { ""Id"": ""T-HUNGRY"", ""Manufacturer"": ""JaldeMex"", ""Model"": ""T-HUNGRY"", ""IsTemplate"": true } ],
    ""CatalogEntries"": [ { ""Id"": ""T-HUNGRY"", ""Model"": ""T-HUNGRY"", ""Mounting"": ""DIN"", ""References"": [ ""T-HUNGRY"" ], ""SMode"": { ""Consumption"": 300 } } ] }
] }";

        private readonly string prefix = "omegatopo" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public OmegaProject OmegaProject { get; }
        public Installation Installation => OmegaProject.Installation;
        public Domain Building { get; }
        public Domain Panel { get; }
        public Line Backbone { get; }

        public TopologyProject()
        {
            LibraryManagerTests.LoadSampleCatalog();
            string extra = Path.GetTempFileName();
            File.WriteAllText(extra, Extra);
            LibraryManager.LoadFile(extra);
            File.Delete(extra);

            OmegaProject = ProjectManagerService.CreateProject(new Project { ProjectName = prefix });
            CountryCatalog.Initialize(CountryCode.ALL);
            Building = InstallationDesigner.CreateBuilding(Installation, "Building", null);
            Panel = DomainDesigner.CreatePanel(Building, "Panel");
            Backbone = KnxTopologyManager.CreateLine(0);
        }

        public static CatalogProduct Product(string id) => LibraryManager.Catalog.Single(p => p.ProductId == id);

        /// <summary>
        /// A KNX device of the panel on the backbone line, without address, as the panels tab adds one
        /// </summary>
        public BusDevice AddDevice(string productId, string name)
        {
            return DeviceHelper.CreateDevice(Panel, Product(productId), name, Backbone, 4, 0);
        }

        public Line Line(string address) => Installation.GetLines().SingleOrDefault(l => l.Address == LineDesigner.StringToAddress(address));

        public void Dispose()
        {
            ProjectManagerService.CloseProject();
            ProjectManagerService.CurrentProject = null;
            foreach (var file in Directory.GetFiles(ConfigSettings.OmegaProjectFolderPath, prefix + "*"))
            {
                File.Delete(file);
            }
        }
    }
}
