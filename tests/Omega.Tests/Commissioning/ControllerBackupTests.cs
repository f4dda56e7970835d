using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ControllerStandIn;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.UI.Commissioning;
using JaldeMex.Omega.UI.Commissioning.Backup;
using JaldeMex.Omega.UI.Commissioning.Network;
using Xunit;

namespace Omega.Tests.Commissioning
{
    /// <summary>
    /// Controller backup as 006 commissions a controller: what the customer set on the controller is read, written to
    /// "Controllers Backups/&lt;MAC&gt;.json" in the project folder, and restored on the controller once reset. The
    /// controllers are stand-ins on 127.0.0.1, reached through the factory address 192.168.0.10 as 006 names it.
    /// </summary>
    public class ControllerBackupTests : IDisposable
    {
        private readonly string mac = "00:0E:F0:" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper().Insert(4, ":").Insert(2, ":");
        private readonly StandInController controller;

        public ControllerBackupTests()
        {
            controller = new StandInController("homeLYnk", "2.5.0", mac);
        }

        private string BackupFile => Path.Combine(ConfigSettings.OmegaProjectFolderPath, "Controllers Backups", mac.Replace(":", "") + ".json");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(NetworkConfigurator.ControllerApiBasePathSetting, null);
            controller.Dispose();
            File.Delete(BackupFile);
        }

        internal static Configuration Connect(StandInController standIn)
        {
            Environment.SetEnvironmentVariable(NetworkConfigurator.ControllerApiBasePathSetting, standIn.BasePath);
            return new Configuration(new ApiClient(NetworkConfigurator.GetControllerApi("192.168.0.10")), null, "admin", "admin");
        }

        [Fact]
        public async Task TheCustomersDataIsSavedUnderTheMacAndRestoredOnTheResetController()
        {
            var configuration = Connect(controller);
            var knxApi = new KnxApi(configuration);
            var schedulerApi = new SchedulerApi(configuration);
            await knxApi.KnxGrpPostAsyncWithHttpInfo(new KnxGrpObjCreate { Address = "14/0/1", Name = "Customer light", Datatype = KnxDt.Value1count });
            await knxApi.KnxGrpPostAsyncWithHttpInfo(new KnxGrpObjCreate { Address = "1/0/1", Name = "Project address" });
            await schedulerApi.SchedulerPostAsyncWithHttpInfo(new SchedulerCreate { Name = "Project", _Object = "2/0/1" });
            await schedulerApi.SchedulerPostAsyncWithHttpInfo(new SchedulerCreate { Name = "Heating", _Object = "13/1/1", Active = true });
            var schedulers = (await schedulerApi.SchedulerListAsyncWithHttpInfo()).Data;
            foreach (var scheduler in schedulers)
            {
                await schedulerApi.SchedulerEventPostAsyncWithHttpInfo(scheduler.Id, new SchedulerEventCreate { Name = scheduler.Name + " at 7", Time = "07:00", Value = "1" });
            }
            await schedulerApi.SchedulerHolidayPostAsyncWithHttpInfo(new HolidayCreate { Name = "Christmas", Month = 12, Day = 25, Type = HolidayCreate.TypeEnum.Holiday });
            await new UsersApi(configuration).UserPostAsyncWithHttpInfo(new UserCreate { Login = "tenant", Name = "Tenant", Password = "secret" });
            var info = new DeviceInfo { Brand = "homeLYnk", Firmware = "2.5.0", Mac = mac };

            Assert.False(ControllerBackup.Load(info)); // no backup yet
            await ControllerBackup.GetBackupFromControllerAsync(configuration);
            ControllerBackup.BackupModbusDevices.Add(new ModbusDevice());
            ControllerBackup.Save();
            Assert.True(File.Exists(BackupFile));

            ControllerBackup.Init();
            Assert.True(ControllerBackup.Load(info));
            Assert.Equal(new[] { "14/0/1", "1/0/1" }, ControllerBackup.BackupGrpAddresses.Select(g => g.Address));
            Assert.Equal(2, ControllerBackup.BackupEventList.Count);
            Assert.Single(ControllerBackup.BackupModbusDevices);

            using (var reset = new StandInController("homeLYnk", "2.5.0", mac))
            {
                configuration = Connect(reset);
                await ControllerBackup.RestoreGroupAddressesAsync(configuration);
                await ControllerBackup.RestoreBackupSchedulersAsync(configuration);
                await ControllerBackup.RestoreBackupEventListAsync(configuration);
                await ControllerBackup.RestoreBackupSchedulersHolidaysAsync(configuration);
                await ControllerBackup.RestoreBackupUsersAsync(configuration);

                // only the customer's main groups (13 to 15) come back, and only the events of the schedulers restored
                Assert.Equal(new[] { "14/0/1" }, reset.Get("knx/grp").Select(g => (string)g["Address"]));
                Assert.Equal(new[] { "Heating" }, reset.Get("scheduler").Select(s => (string)s["Name"]));
                // the events follow their scheduler to the id the reset controller gave it, not to the one in the backup
                var heating = (int)reset.Get("scheduler").Single()["Id"];
                Assert.NotEqual(heating, schedulers.Single(s => s.Name == "Heating").Id);
                Assert.Equal(new[] { "Heating at 7" }, reset.Get($"scheduler/{heating}/event").Select(e => (string)e["Name"]));
                Assert.Null(reset.Get($"scheduler/{schedulers.Single(s => s.Name == "Heating").Id}/event"));
                Assert.Equal(new[] { "Christmas" }, reset.Get("scheduler/holiday").Select(h => (string)h["Name"]));
                Assert.Equal(new[] { "tenant" }, reset.Get("user").Select(u => (string)u["Login"]));
            }
        }
    }

    /// <summary>
    /// The controller commissioning's own rule (CommissionControllerAsync shows its progress with WPF brushes, which
    /// Mono can't load, so the sequence itself runs on Windows only).
    /// </summary>
    public class ControllerHelperTests
    {
        [Fact]
        public void AControllerFirmwareBelow2IsRefused()
        {
            var check = typeof(ControllerHelper).GetMethod("FirmwareVersionOk", BindingFlags.NonPublic | BindingFlags.Static);
            bool Ok(string firmware) => (bool)check.Invoke(null, new object[] { firmware });

            Assert.False(Ok("1.9.12"));
            Assert.True(Ok("2.0.0"));
            Assert.True(Ok("2.10.1"));
            Assert.False(Ok("unknown"));
        }

        [Fact]
        public async Task CancellingTheWaitForTheRebootThrows()
        {
            var wait = typeof(ControllerHelper).GetMethod("WaitForControllerToReboot", BindingFlags.NonPublic | BindingFlags.Static);
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => (Task)wait.Invoke(null, new object[] { null, "127.0.0.1", null, new CancellationToken(true) }));
        }
    }
}
