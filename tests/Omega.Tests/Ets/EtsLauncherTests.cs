using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Welsaria.Omega.Core.Configuration.Ets;
using Xunit;

namespace Omega.Tests.Ets
{
    public class EtsLauncherTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ets-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string Read(string file, string path)
        {
            var document = new XmlDocument();
            document.Load(file);
            return document.SelectSingleNode(path).InnerText;
        }

        [Fact]
        public void StartsEtsHiddenWithItsSettingsAndWorkspace()
        {
            string settings = Path.Combine(folder, "settings");
            Directory.CreateDirectory(Path.Combine(settings, "Workspaces"));
            File.WriteAllText(Path.Combine(settings, "Workspaces", "Old.workspace"), "");
            // the program that the setting names: here the ETS stand-in
            var launcher = new EtsLauncher(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ETS5.exe"), new[] { "ETS5" }, settings, "omega-add-in");

            try
            {
                // looking for the ETS window needs user32, which only Windows has (Mono: dll or entry point not found)
                Assert.IsAssignableFrom<TypeLoadException>(Record.Exception(() => launcher.StartHidden(5, "Omega", new EtsUsbBusInterface("1.1.250", 0x64, "usb-1"))));

                string userSettings = Path.Combine(settings, "user.settings");
                Assert.Equal("false", Read(userSettings, "//EtsUserSettings/Presentation/ShowSplashScreen"));
                Assert.Equal("false", Read(userSettings, "//EtsUserSettings/Update/AutomaticSoftwareUpdates"));
                Assert.Equal("true", Read(userSettings, "//EtsUserSettings/Compatibility/EnableCompatibility"));
                Assert.Equal("false", Read(userSettings, "//EtsUserSettings/ProjectCheck/TopologyCheck/RepeaterCheck"));
                Assert.Contains("usb-1", Read(userSettings, "//EtsUserSettings/Connection/FalconConnectionParametersForSerialization"));
                string workspace = Path.Combine(settings, "Workspaces", "Default.workspace");
                Assert.Equal(new[] { workspace }, Directory.GetFiles(Path.Combine(settings, "Workspaces")));
                Assert.Equal("omega-add-in", Read(workspace, "//Workspace/TabPages/TabPage/ContentPanelSettings/ContentPanelSettings/AddInId"));
                Assert.Equal(workspace, Read(workspace, "//Workspace/FileName"));

                // the started ETS serves the add-in's project manager; without a window, hide and show do nothing
                Assert.True(WaitForPort(8879));
                Assert.False(launcher.Process.HasExited);
                launcher.Hide();
                launcher.Show();
            }
            finally
            {
                launcher.Stop();
            }
            Assert.True(launcher.Process.WaitForExit(5000));
        }

        [Fact]
        public void TheProgramStartsTheEtsThatItsSettingNames()
        {
            // EtsManager (as commissioning starts ETS): the program from the setting "EtsPath", its settings under the user's data
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ETS5.exe");
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Environment.SetEnvironmentVariable("EtsPath", program);
            var manager = JaldeMex.Omega.Services.Standalone.EtsManagement.EtsManager.Instance;
            try
            {
                // no ETS window to find under Mono (user32): reported as a failed launch, after the process started
                Assert.Throws<EtsLaunchFailedException>(() => JaldeMex.Omega.Services.Standalone.EtsManagement.EtsManager.LaunchEtsBackgroundApplication(null, false));
                Assert.True(manager.IsEtsRunning());
                Assert.Equal(program, manager.Process.StartInfo.FileName);
            }
            finally
            {
                manager.Stop();
                Environment.SetEnvironmentVariable("EtsPath", null);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
            Assert.True(manager.Process.WaitForExit(5000));
        }

        private static bool WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("localhost", port))
                    {
                        return true;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        [Fact]
        public void DeletesAnEtsProjectFromTheStoreWithABackup()
        {
            string store = Path.Combine(folder, "ProjectStore");
            foreach (var name in new[] { "Other", "Home" })
            {
                string project = Path.Combine(store, "P-" + name, "0");
                Directory.CreateDirectory(project);
                File.WriteAllText(Path.Combine(store, "P-" + name, "P"), $"<ProjInfo Name=\"{name}\" />");
                File.WriteAllText(Path.Combine(project, "0.xml"), name);
            }
            Directory.CreateDirectory(Path.Combine(store, "NoProject"));
            string backup = Path.Combine(folder, "Backup");
            Directory.CreateDirectory(Path.Combine(backup, "Home"));
            File.WriteAllText(Path.Combine(backup, "Home", "stale.xml"), "");

            EtsLauncher.DeleteProject(store, "Home", backup);
            EtsLauncher.DeleteProject(Path.Combine(folder, "NoStore"), "Home");

            Assert.False(Directory.Exists(Path.Combine(store, "P-Home")));
            Assert.True(Directory.Exists(Path.Combine(store, "P-Other")));
            Assert.Equal(new[] { "0.xml" }, Directory.GetFiles(Path.Combine(backup, "Home"), "*.xml", SearchOption.AllDirectories).Select(Path.GetFileName));
            Assert.Equal("Home", File.ReadAllText(Path.Combine(backup, "Home", "0", "0.xml")));
            Assert.True(File.Exists(Path.Combine(backup, "Home", "P")));
        }
    }
}
