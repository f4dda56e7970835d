using System;
using System.IO;
using System.Linq;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Model
{
    /// <summary>
    /// The sample dimmer's output 2 is active only while the product parameter "outputs" is 2.
    /// </summary>
    [Collection("LibraryManager")]
    public class ActivationTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".opf");

        public ActivationTests()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(Path.Combine(folder, "Catalog", "Devices"));
            File.Copy(Path.Combine(folder, "Database", "template.odb"), path);
            DatabaseFactory.OpenCurrentDatabase(path);
        }

        public void Dispose()
        {
            DatabaseFactory.CloseCurrentDatabase();
            File.Delete(path);
        }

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
