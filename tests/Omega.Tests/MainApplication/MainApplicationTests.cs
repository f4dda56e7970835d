using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using Omega.Tests.Library;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;
using Settings = JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings;

namespace Omega.Tests.MainApplication
{
    /// <summary>
    /// Part 012 (MainWindow, MainWindowViewModel, ApplicationMenuViewModel) can't load under Mono: each holds or names
    /// WPF types (UserControl, ContentControl, Application.Current, dialogs). These tests take the calls its jobs are made
    /// of, in the order 012 makes them: the start (MainWindow.InitApp) and the export of one project.
    /// </summary>
    public class MainApplicationTests : IDisposable
    {
        private readonly string prefix = "omegatest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            ProjectManagerService.CloseProject();
            ProjectManagerService.CurrentProject = null;
            foreach (var file in Directory.GetFiles(Settings.OmegaProjectFolderPath, prefix + "*")
                         .Concat(Directory.GetFiles(Settings.ThirdPartyDevicesFolderPath, prefix + "*")))
            {
                File.Delete(file);
            }
            LibraryManager.Clear();
        }

        [Fact]
        public void TheStartLoadsPreferencesCultureAndTheInstalledCatalogs()
        {
            // the sample catalog installed where ConfigSettings points the program
            using (new CountryCatalogTests())
            {
                // MainWindow.InitApp and SetApplicationLanguage, step by step
                Preferences.Instance.Initialize("none");
                var language = Preferences.Instance.Infos.Language;
                Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                LibraryManager.Clear();
                LibraryManager.LoadDirectory(Settings.DevicesCatalogFolderPath);
                LibraryManager.LoadGlobalLibraries(Settings.LoadsCatalogFolderPath);
                LocalizationManager.Locale.Current = language;

                Assert.Equal(language, Thread.CurrentThread.CurrentUICulture.Name);
                var products = LibraryManager.Catalog.Select(p => p.ProductId).ToList();
                Assert.Contains("LSS100100", products);
                Assert.Contains("36170-00.REG", products);
                Assert.Contains("MTN693003", products);
                Assert.Contains("LOAD-LIGHT", LibraryManager.PowerProducts.Select(p => p.Id));
                Assert.All(LibraryManager.Catalog, p => Assert.False(string.IsNullOrEmpty(p.Label())));
            }
        }

        [Fact]
        public void ExportingAProjectBundlesItsOwnUserDevicesThenTheCurrentProjectIsOpenAgain()
        {
            // a user device, written where the user device tool writes it
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog", "Devices"));
            var userDevice = LibraryManager.GetProduct("MTN6215-0310");
            userDevice.Id = prefix + "UD";
            userDevice.IsThirdParty = true;
            var userDeviceZip = Path.Combine(Settings.ThirdPartyDevicesFolderPath, $"{prefix}UD_{Guid.NewGuid()}.zip");
            LibraryManager.PersistProduct(userDevice, userDeviceZip, LibraryManager.Categories);

            // the exported project holds it; the current one doesn't
            var exported = ProjectManagerService.CreateProject(new Project { ProjectName = prefix + "exported" });
            var floor = DomainDesigner.CreateChild(InstallationDesigner.CreateBuilding(exported.Installation, "Building", null), "Floor");
            DomainDesigner.CreateBusDevice(floor, LibraryManager.Catalog.Single(p => p.ProductId == userDevice.Id), "User device");
            var current = ProjectManagerService.CreateProject(new Project { ProjectName = prefix + "current" });

            // ApplicationMenuViewModel.ExportProjectExecute
            Assert.Empty(ProjectManagerService.GetProjectThirdPartyDevices(null));
            var userDevices = ProjectManagerService.GetProjectThirdPartyDevices(exported.ProjectMetadata);
            Assert.Equal(new[] { userDevice.Id }, userDevices);
            Assert.Throws<InvalidOperationException>(() => InstallationDesigner.GetInstallation());
            ProjectManagerService.OpenCoreDatabase(ProjectManagerService.CurrentProject.ProjectMetadata);
            Assert.Equal(current.ProjectMetadata.Id, ProjectManagerService.CurrentProject.ProjectMetadata.Id);
            Assert.Empty(InstallationDesigner.GetInstallation().GetBuildings());
            // the current project, open again, is still the one its tabs change
            Assert.Same(current.Installation, InstallationDesigner.GetInstallation());
            InstallationDesigner.CreateBuilding(current.Installation, "Building", null);
            Assert.Equal(userDeviceZip, ThirdPartyCatalog.GetThirdPartyDeviceZipFile(userDevices.Single()));
        }
    }
}
