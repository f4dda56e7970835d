using System;
using System.Threading.Tasks;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;
using Xunit;

namespace Omega.Tests.Ets
{
    [Collection("Ets")]
    public class EtsRuntimeNetworkTests
    {
        private const int IA = 0x1107;

        private static async Task<Project> CreateWithLoadedDeviceAsync()
        {
            Project project = EtsTestProject.Create();
            await EtsProjectManagerFactory.Create().AddDeviceAsync("d1", EtsTestProject.H2P, null, null, 0x11, "TP", 7, null, true);
            return project;
        }

        [Fact]
        public async Task ReachesTheBus()
        {
            Project project = await CreateWithLoadedDeviceAsync();
            IEtsRuntimeNetwork network = EtsRuntimeNetworkFactory.Create();

            Assert.True(await network.IsAvailableAsync());
            await network.GroupCommunicationWriteAsync(0x0801, true, new byte[] { 1 });
            Assert.Equal(new byte[] { 1 }, project.Root.GroupValues[0x0801]);

            await network.WriteMemoryAsync(IA, 0x4000, new byte[] { 0xAB, 0xCD });
            await network.WriteMemoryAsync(IA, 0x4000, new byte[] { 0x00, 0xFF }, new byte[] { 0x0F, 0x00 }, true);
            Assert.Equal(new byte[] { 0xA0, 0xCD, 0x00 }, await network.ReadMemoryAsync(IA, 0x4000, 3));

            Assert.Equal(0x07B0, await network.ReadMaskVersionAsync(IA));

            await network.WritePropertyAsync(IA, 3, 13, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, new byte[] { 5 });
            Assert.Equal(new byte[] { 5 }, await network.ReadPropertyAsync(IA, 3, 13, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, 1));
            Assert.Equal(3, await network.ReadObjectIndex(IA, 3, 1));
            Assert.Equal(0xFF, await network.ReadObjectIndex(IA, 9, 1));
            await network.WritePropertyAsync(IA, 4, 1, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, new byte[] { 0, 3 });
            Assert.Equal(4, await network.ReadObjectIndex(IA, 3, 2));

            Assert.True(await network.PingAsync(IA));
            Assert.False(await network.PingAsync(IA + 1));
        }

        [Fact]
        public async Task FailsWithoutBusInterfaceOrDevice()
        {
            Project project = await CreateWithLoadedDeviceAsync();
            IEtsRuntimeNetwork network = EtsRuntimeNetworkFactory.Create();

            await Assert.ThrowsAsync<InvalidOperationException>(() => network.ReadMemoryAsync(IA + 1, 0, 1));
            await Assert.ThrowsAsync<InvalidOperationException>(() => network.ReadPropertyAsync(IA, 3, 99, PropertyType.PDT_UNSIGNED_CHAR, 1, 1, 1));

            project.Root.BusInterface = null;
            await Assert.ThrowsAsync<InvalidOperationException>(() => network.GroupCommunicationWriteAsync(1, true, new byte[] { 1 }));
            await Assert.ThrowsAsync<InvalidOperationException>(() => network.ReadMaskVersionAsync(IA));
            await Assert.ThrowsAsync<InvalidOperationException>(() => network.PingAsync(IA));
        }
    }
}
