using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.UI.Design.Bom;
using JaldeMex.Omega.UI.Design.Bom.Report;
using JaldeMex.Omega.UI.Design.Solution;
using Newtonsoft.Json;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Report;
using Xunit;

namespace Omega.Tests.Design2
{
    /// <summary>
    /// The design tab's second half where its logic loads under Mono: report templates through the core ReportBuilder, the
    /// ETS group-address export of the report zip, scenes (core designers and engine), solution devices in JSON, BOM colours.
    /// Not reachable here (classes with fields of WPF types, or methods naming them): DesignBomViewModel/BomDevice (ImageSource),
    /// SolutionToSerialize (BitmapImage), SProducts (names ProductViewModel), SceneHelper/SceneViewModel (FloorViewModel,
    /// BitmapSource), the multitouch preview (Brush, ImageSource), user-device tiles (BitmapSource icons), the printable/XPS step.
    /// </summary>
    public class ReportAndSolutionTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();
        private readonly Domain floor;
        private readonly BusDevice sensor;
        private readonly BusDevice actuator;
        private readonly PowerDevice light;
        private readonly Link link;

        /// <summary>
        /// A floor with a multitouch sensor, a switch actuator on the panel wired to a light, the sensor linked to the light
        /// </summary>
        public ReportAndSolutionTests()
        {
            floor = DomainDesigner.CreateChild(project.Building, "Ground");
            var line = project.Installation.GetLines().Single();
            sensor = DomainDesigner.CreateKnxDevice(floor, TopologyProject.Product("MTN6215-0310"), "Sensor", line, 1, 5);
            DeviceDesigner.SetMap(sensor, 10, 20);
            actuator = project.AddDevice("MTN649204", "Actuator");
            light = DomainDesigner.CreatePowerDevice(floor, LibraryManager.PowerProducts.Single(p => p.Id == "LOAD-LIGHT"), "Ceiling");
            DeviceDesigner.SetMap(light, 30, 40);
            link = LinkDesigner.CreateLink(floor, "Hall light");
            LinkDesigner.SetMap(link, floor, 5, 5);
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(sensor.GetFunctions().First()));
            LinkDesigner.AddConnectionMember(link, new PowerLinkMember(light));
        }

        public void Dispose()
        {
            project.Dispose();
        }

        private static Stream Template(string name) => File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bom", "Report", name));

        [Fact]
        public void ReportTemplatesLayOutTheInstallationAsAFlowDocument()
        {
            var scene = SceneDesigner.CreateScene(project.Installation, "Evening");
            LinkDesigner.AddConnectionMember(scene.Link, new PowerLinkMember(light));
            SceneDesigner.SetActuatorValue(scene, light, 1, "40");
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

            using (var template = Template("installationReportTemplate.xslt"))
            {
                var builder = new ReportBuilder(project.Installation, template) { HasValidTopology = d => d != actuator };
                builder.Metadata.Add("customer", "Mrs Smith");
                builder.Metadata.Add("i18n.invalidTopology", "Invalid topology");
                builder.Metadata.Add("i18n.loadsTitle", "Loads");
                var document = XDocument.Parse(builder.GetDocumentXaml());

                Assert.Equal(x + "FlowDocument", document.Root.Name);
                var text = string.Join("|", document.Descendants(x + "Paragraph").Select(p => p.Value));
                Assert.Contains("Mrs Smith", text);
                Assert.Contains("MTN6215-0310|KNX Multitouch Pro|1|10 mA", text);     // inventory row
                Assert.Contains("Hall light", text);
                Assert.Contains("Ceiling", text);
                Assert.Contains("Evening|Ceiling - ", text);
                Assert.Contains(": 40", text);
                // the device that HasValidTopology refuses is listed apart, after the title
                var invalid = text.Split(new[] { "Invalid topology" }, StringSplitOptions.None)[1].Split(new[] { "|Loads|" }, StringSplitOptions.None)[0];
                Assert.Contains("Actuator", invalid);
                Assert.DoesNotContain("Sensor", invalid);
                Assert.NotNull(document.Descendants(x + "Image").Single().Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")));
            }

            using (var template = Template("endUserReportTemplate.xslt"))
            {
                var builder = new ReportBuilder(project.Installation, template);
                builder.Metadata.Add("i18n.isListComplete", "Is the list complete?");
                var text = XDocument.Parse(builder.GetDocumentXaml()).Root.Value;
                Assert.Contains("Ceiling - ", text);
                Assert.Contains("Hall light: Sensor", text);
                Assert.Contains("Is the list complete?", text);
            }
        }

        [Fact]
        public void EsfExportListsEachGroupAddressOnceInAddressOrder()
        {
            var other = DomainDesigner.CreateKnxDevice(floor, TopologyProject.Product("MTN6215-0310"), "Other", project.Installation.GetLines().Single(), 1, 6);
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(other.GetFunctions().First()));
            var second = LinkDesigner.CreateLink(floor, "Second");
            LinkDesigner.AddConnectionMember(second, new BusLinkMember(sensor.GetFunctions().Last()));
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            typeof(ReportCreatorHelper).GetMethod("GroupAddressExportInEsf", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { folder, project.OmegaProject });

            var lines = File.ReadAllLines(Path.Combine(folder, project.OmegaProject.Project.ProjectName + ".esf"));
            Directory.Delete(folder, true);
            Assert.Equal(project.OmegaProject.Project.ProjectName, lines[0]);
            // two push-button datapoints (switch, dimming) per link: the two sensors of the first link share its addresses
            var expected = project.Installation.GetGroupAddresses().Select(g => g.Address).Distinct().OrderBy(a => a).Select(a => a.GaToString()).ToList();
            Assert.Equal(4, expected.Count);
            Assert.Equal(expected, lines.Skip(1).Select(l => l.Split('\t')[0].Split('.').Last()));
            Assert.All(lines.Skip(1), l => Assert.EndsWith("\tLow\t", l));
            Assert.Contains("\tUncertain (4 Bit)\t", lines[2]);
        }

        [Fact]
        public void ScenesTakeFreeKnxNumbersAndHoldTheValuesOfTheirLoads()
        {
            var installation = project.Installation;
            var first = SceneDesigner.CreateScene(installation, "Morning");
            var engine = SceneDesigner.ApplyKnxEngine(first);
            Assert.True(engine.IsValidSceneFunction(light));
            Assert.False(engine.IsValidSceneFunction(sensor.GetFunctions().First()));   // no scene value, no scene datapoint

            // a load joins a scene in its channel type's scene preset
            KnxSceneEngine.PrepareForScene(light);
            Assert.Equal("light-scene", light.PresetId);
            LinkDesigner.AddConnectionMember(first.Link, new PowerLinkMember(light));
            Assert.False(engine.IsValidSceneFunction(light));
            Assert.False(KnxSceneEngine.HasTooFewSceneSlots(light));
            SceneDesigner.SetActuatorValue(first, light, 1, "100");
            Assert.Equal("100", first.GetValue(light, 1).Value);
            Assert.Null(first.GetValue(light, 2));

            var second = SceneDesigner.CreateScene(installation, "Night");
            Assert.Equal(new[] { 1, 2 }, new[] { engine.GetNumber(), SceneDesigner.ApplyKnxEngine(second).GetNumber() });
            SceneDesigner.DeleteScene(installation, first);
            Assert.Equal(1, SceneDesigner.ApplyKnxEngine(SceneDesigner.CreateScene(installation, "Away")).GetNumber());
            Assert.Equal(new[] { "Night", "Away" }, installation.GetScenes().Select(s => s.Name));
        }

        [Fact]
        public void SolutionDevicesComeBackFromTheirJson()
        {
            var function = sensor.GetFunctions().First();
            var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            var devices = new List<SDevice> { new SDevice(sensor), new SDevice(light) };

            var back = JsonConvert.DeserializeObject<List<SDevice>>(JsonConvert.SerializeObject(devices, Formatting.None, settings));

            Assert.Equal(new[] { sensor.Id, light.Id }, back.Select(d => d.UniqueId));
            Assert.Equal(sensor.CatalogProduct.ProductId + sensor.CatalogProduct.Id, back[0].ProductId);
            Assert.Equal(new[] { 10.0, 20.0 }, new[] { back[0].X, back[0].Y });
            Assert.Equal(sensor.GetFunctions().Select(f => f.Id), back[0].BusFunctions.Select(f => f.FunctionId));
            Assert.Equal(light.Id, back[1].PowerFunctions.Single().Id);
            // the link comes back with its members, which name the functions the solution holds
            var sLink = back[0].Links.Single();
            Assert.Equal(new[] { link.Id.ToString(), "Hall light" }, new[] { sLink.Id, sLink.Name });
            Assert.Equal(new[] { function.Id, light.Id }, sLink.Members.Select(m => m.LinkFunctionId));
            Assert.Equal(new[] { "Bus", "Power" }, sLink.Members.Select(m => m.FunctionType));
        }

        [Fact]
        public void SolutionOfASceneLoadAndAMultiFloorLinkDeviceComesBackFromItsSlsFile()
        {
            var scene = SceneDesigner.CreateScene(project.Installation, "Evening");
            LinkDesigner.AddConnectionMember(scene.Link, new PowerLinkMember(light));
            // a multi-floor link lies in the building, placed on each of its floors
            var stairs = LinkDesigner.CreateLink(project.Building, "Stairs");
            LinkDesigner.SetMap(stairs, floor, 50, 60);
            LinkDesigner.SetMap(stairs, DomainDesigner.CreateChild(project.Building, "First"), 70, 80);
            LinkDesigner.AddConnectionMember(stairs, new BusLinkMember(sensor.GetFunctions().Last()));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".Sls");

            var devices = new List<SDevice> { new SDevice(sensor), new SDevice(light) };
            File.WriteAllText(file, JsonConvert.SerializeObject(devices, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            var back = JsonConvert.DeserializeObject<List<SDevice>>(File.ReadAllText(file));
            File.Delete(file);

            var sLink = back[0].Links.Single(l => l.Name == "Stairs");
            Assert.Equal(new[] { 50.0, 60.0 }, new[] { sLink.X, sLink.Y });
            Assert.Equal(sensor.GetFunctions().Last().Id, sLink.Members.Single().LinkFunctionId);
            var sScene = back[1].Links.Single(l => l.Type == LinkType.Scene);
            Assert.Equal(new[] { scene.Link.Id.ToString(), "Evening" }, new[] { sScene.Id, sScene.Name });
            Assert.Equal(light.Id, sScene.Members.Single().LinkFunctionId);
        }

        [Fact]
        public void DeletingASolutionRemovesAllItsTimestampedFiles()
        {
            string id = Guid.NewGuid().ToString();
            string folder = Directory.CreateDirectory(Path.Combine(ConfigSettings.SoftwareDocumentFolderPath, "Solutions")).FullName;
            File.WriteAllText(Path.Combine(folder, "u20240101000000_" + id + ".json"), "{}");
            File.WriteAllText(Path.Combine(folder, "u20240102000000_" + id + ".json"), "{}");
            try
            {
                Assert.True(JSONfileHelper.DeleteFile(id));
                Assert.Empty(Directory.GetFiles(folder, "*" + id + ".json"));
            }
            finally
            {
                Array.ForEach(Directory.GetFiles(folder, "*" + id + ".json"), File.Delete);
            }
        }

        [Fact]
        public void BomColoursOfTheSameKeyAreOneGroup()
        {
            ProductReference Reference(string color)
            {
                var reference = new ProductReference(null);
                reference.Localizations["en-US"] = new SimpleL10N { Items = { ["color"] = color } };
                return reference;
            }

            var groups = new[] { Reference("White"), Reference("Anthracite"), Reference("White") }.GroupBy(r => new BomDeviceColorModel(r)).ToList();

            Assert.Equal(new[] { "White", "Anthracite" }, groups.Select(g => g.Key.Key));
            Assert.Equal(2, groups[0].Count());
        }
    }
}
