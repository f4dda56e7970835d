using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Omega.Tests.Library;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Model
{
    /// <summary>
    /// What the designers change is in the project file when the call returns: the file is opened again and compared.
    /// </summary>
    [Collection("LibraryManager")]
    public class ProjectFileTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".opf");

        public ProjectFileTests()
        {
            LibraryManagerTests.LoadSampleCatalog();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "template.odb"), path);
            DatabaseFactory.OpenCurrentDatabase(path);
        }

        public void Dispose()
        {
            DatabaseFactory.CloseCurrentDatabase();
            File.Delete(path);
        }

        private Installation Reopen()
        {
            DatabaseFactory.CloseCurrentDatabase();
            DatabaseFactory.OpenCurrentDatabase(path);
            return InstallationDesigner.GetInstallation();
        }

        [Fact]
        public void DevicesLinksScenesAndGroupAddressesComeBackFromTheFile()
        {
            var installation = InstallationDesigner.GetInstallation();
            var zone = DomainDesigner.CreateChild(DomainDesigner.CreateChild(InstallationDesigner.CreateBuilding(installation, "Building", null), "Floor"), "Zone");
            var panel = DomainDesigner.CreatePanel(zone.Parent.Parent, "Panel");
            var sensor = DomainDesigner.CreateBusDevice(zone, LibraryManager.Catalog.First(p => p.Model == "MTN6215-0310"), "Sensor");
            var actuator = DomainDesigner.CreateBusDevice(panel, LibraryManager.Catalog.Single(p => p.ProductId == "MTN649204"), "Actuator");
            var light = DomainDesigner.CreatePowerDevice(zone, LibraryManager.PowerProducts.First(), "Light");
            DeviceDesigner.SetMap(light, 10, 20);
            PowerDesigner.ApplyToBusFunction(light, actuator.GetFunctions()[0]);
            var link = LinkDesigner.CreateLink(zone, "Link");
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(sensor.GetFunctions()[0]));
            LinkDesigner.AddConnectionMember(link, new PowerLinkMember(light));
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(actuator.GetFunctions()[0]));
            var datapoint = sensor.GetFunctions()[0].GetDatapoints().First().Id;
            LinkDesigner.CreateForcedGroupAddress(link, sensor.GetFunctions()[0], datapoint, Strings.StringToGa("1/0/1"));
            var scene = SceneDesigner.CreateScene(installation, "Evening");
            SceneDesigner.SetActuatorValue(scene, light, 1, "40");
            var addresses = installation.GetGroupAddresses().Select(g => Tuple.Create(g.FunctionId, g.DatapointId, g.Address, g.IsForced)).ToList();

            var reopened = Reopen();
            var reopenedZone = reopened.GetAllDomains().Single(d => d.Name == "Zone");
            var reopenedLight = reopenedZone.GetPowerDevices().Single();
            var reopenedActuator = reopened.GetAllDomains().Single(d => d.Name == "Panel").GetBusDevices(actuator.BusType).Single();
            Assert.Equal(new[] { "Building - Floor - Zone", "Actuator" }, new[] { reopenedZone.GetPath(), reopenedActuator.Name });
            Assert.Equal(20, reopenedLight.GetMap(reopenedZone).Y);
            Assert.Same(reopenedActuator.GetFunctions()[0], reopenedLight.GetConnectedFunctions().Single());
            Assert.Equal(3, reopenedZone.GetLinks().Single().GetMembers().Count);
            Assert.Equal(2, reopenedLight.GetLinks().Count + reopenedActuator.GetLinks().Count);
            Assert.Equal("40", reopened.GetScenes().Single().GetValue(reopenedLight, 1).Value);
            Assert.Equal(addresses, reopened.GetGroupAddresses().Select(g => Tuple.Create(g.FunctionId, g.DatapointId, g.Address, g.IsForced)).ToList());
            Assert.DoesNotContain(addresses, a => !a.Item4 && a.Item3 == Strings.StringToGa("1/0/1"));
        }

        [Fact]
        public void AFileThatHoldsNoInstallationIsNotOpened()
        {
            File.WriteAllText(path, "");
            Assert.Throws<JsonSerializationException>(() => DatabaseFactory.OpenCurrentDatabase(path));
            File.WriteAllText(path, "[1, 2]");
            Assert.ThrowsAny<JsonException>(() => DatabaseFactory.OpenCurrentDatabase(path));
            Assert.Throws<InvalidOperationException>(() => InstallationDesigner.GetInstallation());
        }

        /// <summary>The sample dimmer's output 2 is active only while the product parameter "outputs" is 2.</summary>
        [Fact]
        public void ParameterChange_ChangesTheActiveFunctionsOnlyWhenItMeetsAnActivation()
        {
            var building = InstallationDesigner.CreateBuilding(InstallationDesigner.GetInstallation(), "Home", string.Empty);
            var dimmer = DomainDesigner.CreateBusDevice(building, LibraryManager.Catalog.Single(p => p.ProductId == "MTN649350"), "Dimmer");
            var proc = new ActivationProcessor(dimmer);

            // A dry run as ProductParameterHelper.CheckThenCommit makes it: output 2 would go, nothing is applied until the commit.
            var outputs = proc.GetProcessingParameter(dimmer.GetParameters().Single());
            outputs.Value = "1";
            proc.AddUpdatedParameter(outputs);
            var before = proc.GetActiveFunctions();
            proc.ComputeActivation(dryRun: true);
            Assert.True(proc.HasFunctionActivationsChanged);
            Assert.Equal(new IFunction[] { dimmer.GetFunction("output2") }, before.Except(proc.GetActiveFunctions()));
            Assert.Equal("2", dimmer.GetParameters().Single().Value);
            proc.Commit();
            Assert.True(proc.HasFunctionActivationsChanged); // for TryUpdateChannels, after the commit
            Assert.Equal("1", dimmer.GetParameters().Single().Value);
            Assert.Equal(new[] { dimmer.GetFunction("output1") }, dimmer.GetFunctions());

            // A channel parameter meets no activation.
            var brightness = proc.GetProcessingParameter(dimmer.GetFunction("output1").GetParameters().Single());
            brightness.Value = "20";
            proc.AddUpdatedParameter(brightness);
            proc.ComputeActivation(dryRun: true);
            Assert.False(proc.HasFunctionActivationsChanged);
            proc.Commit();

            // Back to two outputs: output 2 comes back with the commit.
            outputs.Value = "2";
            proc.AddUpdatedParameter(outputs);
            proc.Commit();
            Assert.True(proc.HasFunctionActivationsChanged);
            Assert.Equal(dimmer.GetAllFunctions(), proc.GetActiveFunctions());
        }
    }
}
