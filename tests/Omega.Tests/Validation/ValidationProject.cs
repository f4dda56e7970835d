using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Commissioning.Network;
using Omega.Tests.Ets;
using Omega.Tests.Library;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Omega.Tests.Validation
{
    /// <summary>
    /// A project opened through ProjectManagerService with, on line 1.1, a sensor at 1.1.7 and an actuator at 1.1.8
    /// (linked when asked) and a spare sensor at 1.1.9; and the ETS project whose bus answers at 1.1.7, 1.1.8 and
    /// 1.1.20 (a device the project lacks). Telegrams are sent to the bus monitor as KNXnet/IP routing indications
    /// on 127.0.0.1. The project files are removed afterwards.
    /// </summary>
    internal sealed class ValidationProject : IDisposable
    {
        private readonly string prefix = "omegavalid" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public OmegaProject OmegaProject { get; }
        public Installation Installation => OmegaProject.Installation;
        public BusDevice Sensor { get; }
        public BusDevice Actuator { get; }
        public EtsProject Ets { get; }

        public ValidationProject(bool linked)
        {
            // the bus monitor joins no group on the network: its multicast setting names this machine
            Environment.SetEnvironmentVariable(InterfaceHelper.KnxMulticastSetting, "127.0.0.1");
            LibraryManagerTests.LoadSampleCatalog();
            OmegaProject = ProjectManagerService.CreateProject(new Project { ProjectName = prefix });
            var zone = DomainDesigner.CreateChild(DomainDesigner.CreateChild(InstallationDesigner.CreateBuilding(Installation, "Building", null), "Floor"), "Kitchen");
            var line = InstallationDesigner.CreateLine(Installation, 0x11);
            var sensorProduct = LibraryManager.Catalog.First(p => p.Model == "MTN6215-0310");
            Sensor = DomainDesigner.CreateKnxDevice(zone, sensorProduct, "Sensor", line, 1, 7);
            Actuator = DomainDesigner.CreateKnxDevice(zone, LibraryManager.Catalog.Single(p => p.ProductId == "MTN649204"), "Actuator", line, 1, 8);
            DomainDesigner.CreateKnxDevice(zone, sensorProduct, "Spare sensor", line, 1, 9);
            if (linked)
            {
                var link = LinkDesigner.CreateLink(zone, "Kitchen light");
                LinkDesigner.AddConnectionMember(link, new BusLinkMember(Sensor.GetFunctions()[0]));
                LinkDesigner.AddConnectionMember(link, new BusLinkMember(Actuator.GetFunctions()[0]));
            }

            Ets = EtsTestProject.Create();
            var manager = EtsProjectManagerFactory.Create();
            foreach (var ia in new[] { 7, 8, 20 })
            {
                manager.AddDeviceAsync("d" + ia, EtsTestProject.H2P, null, null, 0x11, "TP", ia, null, true).Wait();
            }
        }

        /// <summary>
        /// Puts the device that answers at 1.1.x in or out of programming mode (property PID_PROGMODE of its device object)
        /// </summary>
        public void SetProgrammingMode(int device, bool on)
        {
            Ets.DefaultInstallation.AllDevices.Single(d => d.IndividualAddress == (0x1100 | device)).Properties[(0, 54, 1)] = new[] { (byte)(on ? 1 : 0) };
        }

        /// <summary>
        /// Sends a GroupValue_Write of the device 1.1.x to group address 0/0/1, as a KNX IP router forwards it
        /// </summary>
        public static void SendTelegram(int device)
        {
            var frame = new byte[] { 0x06, 0x10, 0x05, 0x30, 0x00, 0x11, 0x29, 0x00, 0xBC, 0xE0, 0x11, (byte)device, 0x00, 0x01, 0x01, 0x00, 0x81 };
            using (var udp = new UdpClient())
            {
                udp.Send(frame, frame.Length, "127.0.0.1", 3671);
            }
        }

        /// <summary>
        /// Waits (at most 5 s) until the condition holds
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(10);
            }
            return condition();
        }

        public void Dispose()
        {
            EtsServiceFactory.SetEtsProject(null);
            Environment.SetEnvironmentVariable(InterfaceHelper.KnxMulticastSetting, null);
            ProjectManagerService.CloseProject();
            ProjectManagerService.CurrentProject = null;
            foreach (var file in Directory.GetFiles(ConfigSettings.OmegaProjectFolderPath, prefix + "*"))
            {
                File.Delete(file);
            }
        }
    }
}
