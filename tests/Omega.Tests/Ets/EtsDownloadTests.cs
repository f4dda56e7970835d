using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;
using Xunit;

namespace Omega.Tests.Ets
{
    [Collection("Ets")]
    public class EtsDownloadTests
    {
        [Fact]
        public async Task DownloadsAndUnloadsADevice()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 7, null, false);
            Device device = project.DefaultInstallation.AllDevices.Single();
            var progress = new List<int>();
            // runs before the manager's own handler: sees the progress that the previous event left
            project.OnOnlineOperationsEvent += (s, e) => progress.Add(manager.GetConfigurationProgressAsync().Result);

            await manager.ConfigureAsync("d1", true, true);

            Assert.Equal(DownloadTerminationState.Success, await EtsTestProject.WaitForEndAsync(manager));
            Assert.Equal(100, await manager.GetConfigurationProgressAsync());
            Assert.Contains((int)DownloadProgressState.ProgModeRequested, progress);
            Assert.Contains(50, progress);
            Assert.True(device.IndividualAddressLoaded && device.ApplicationProgramLoaded && device.ParametersLoaded);

            await manager.UnloadAsync("d1", false);

            Assert.Equal(DownloadTerminationState.Success, await EtsTestProject.WaitForEndAsync(manager));
            Assert.False(device.ApplicationProgramLoaded || device.ParametersLoaded);
            Assert.True(device.IndividualAddressLoaded);
        }

        [Fact]
        public async Task CancelEndsTheDownloadAsCanceled()
        {
            Project project = EtsTestProject.Create();
            project.Root.OnlineOperationStepDelay = 200;
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 7, null, false);

            await manager.ConfigureAsync("d1", true, true);
            Assert.Equal(DownloadTerminationState.Running, await manager.GetConfigurationTerminationStateAsync());
            await manager.CancelPendingOperationsAsync();

            Assert.Equal(DownloadTerminationState.Canceled, await EtsTestProject.WaitForEndAsync(manager));
            Assert.Equal(100, await manager.GetConfigurationProgressAsync());
            Assert.False(project.DefaultInstallation.AllDevices.Single().IndividualAddressLoaded);
        }

        [Fact]
        public async Task DownloadsThatCannotRunFail()
        {
            Project project = EtsTestProject.Create();
            IEtsProjectManager manager = EtsProjectManagerFactory.Create();
            await manager.AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 7, null, false);

            // parameters only, to a device that has no individual address yet: nothing answers
            await manager.ConfigureAsync("d1", false, true);
            Assert.Equal(DownloadTerminationState.Failed, await EtsTestProject.WaitForEndAsync(manager));

            await Assert.ThrowsAsync<DeviceNotFoundException>(() => manager.UnloadAsync("d9", true));
            Assert.Equal(DownloadTerminationState.Failed, await manager.GetConfigurationTerminationStateAsync());

            // a second download while one is pending is refused
            project.Root.OnlineOperationStepDelay = 200;
            await manager.ConfigureAsync("d1", true, true);
            var failed = await Assert.ThrowsAsync<EtsDownloadFailedException>(() => manager.ConfigureAsync("d1", true, false));
            Assert.Equal("d1", failed.Id);
            await manager.CancelPendingOperationsAsync();
        }
    }
}
