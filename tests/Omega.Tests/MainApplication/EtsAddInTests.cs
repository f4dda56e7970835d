using System.Linq;
using JaldeMex.Omega.KNX;
using JaldeMex.Omega.MainApplication;
using Knx.Ets.Sdk.Project;
using Omega.Tests.Ets;
using Welsaria.Omega.Core.Configuration.Ets;
using Xunit;

namespace Omega.Tests.MainApplication
{
    /// <summary>
    /// The Expert edition's start (EtsAddIn.Start, called by ETS) up to its WPF part: the main window in its shell window
    /// doesn't load under Mono, so the test takes the add-in's non-WPF step and the user-device tool's device list as its
    /// DeviceCreationViewModel reads it.
    /// </summary>
    [Collection("Ets")]
    public class EtsAddInTests
    {
        [Fact]
        public void TheAddInHandsEtsProjectToOmegaAndTheUserDeviceToolListsItsDevices()
        {
            Project project = EtsTestProject.Create();
            EtsServiceFactory.SetEtsProject(null); // ETS's own project: Omega doesn't know it yet
            try
            {
                EtsAddIn.OpenProject(project);

                // Omega's ETS services work in ETS's project: a device they add is one the tool lists
                Assert.True(EtsProjectManagerFactory.Create().AddDeviceAsync("d1", EtsTestProject.H2P, null, "Light", 0x11, "TP", 1, null, false).Wait(5000));
                // DeviceCreationViewModel.BusDevices
                var busDevices = EtsProjectStaticClass.EtsProject?.DefaultInstallation?.AllDevices.ToList();
                Assert.Equal(new[] { "Light" }, busDevices.Select(d => d.Name));
            }
            finally
            {
                EtsServiceFactory.SetEtsProject(null);
                EtsProjectStaticClass.EtsProject = null;
            }
        }
    }
}
