using System;
using System.IO;
using System.Linq;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using Welsaria.Omega.Core.Library.Catalog;
using Xunit;
using Settings = JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings;

namespace Omega.Tests.Catalogs
{
    public class ThirdPartyCatalogTests : IDisposable
    {
        private static readonly string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog");
        private readonly string deviceId = "UD" + Guid.NewGuid().ToString("N");
        private readonly string draftId = "UD" + Guid.NewGuid().ToString("N");
        private readonly string deviceZip;

        /// <summary>
        /// A user-defined device and a draft, written as the user device tool writes them ("model_guid.zip"), from products of the sample catalog
        /// </summary>
        public ThirdPartyCatalogTests()
        {
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(Path.Combine(sample, "Devices"));
            var device = LibraryManager.GetProduct("MTN6215-0310");
            var draft = LibraryManager.GetProduct("MTN649204");
            device.Id = deviceId;
            draft.Id = draftId;
            device.IsThirdParty = draft.IsThirdParty = true;
            deviceZip = Path.Combine(Settings.ThirdPartyDevicesFolderPath, $"{deviceId}_{Guid.NewGuid()}.zip");
            LibraryManager.PersistProduct(device, deviceZip, LibraryManager.Categories);
            LibraryManager.PersistProduct(draft, Path.Combine(Settings.ThirdPartyDevicesDraftFolderPath, $"{draftId}_{Guid.NewGuid()}.zip"), LibraryManager.Categories);
        }

        public void Dispose()
        {
            Settings.SetApplicationMode(ApplicationMode.DesignMode);
            File.Delete(deviceZip);
            ThirdPartyCatalog.DeleteDrafts();
            LibraryManager.Clear();
        }

        private static string[] LoadUserDevices()
        {
            LibraryManager.Clear();
            ThirdPartyCatalog.Initialize();
            return LibraryManager.Catalog.Where(p => p.IsThirdParty).Select(p => p.ProductId).ToArray();
        }

        [Fact]
        public void UserDevicesAreListedTheDraftLoadsInTestModeAndADeviceIsDeleted()
        {
            Settings.SetApplicationMode(ApplicationMode.DesignMode);
            var listed = LoadUserDevices();
            Assert.Contains(deviceId, listed);
            Assert.DoesNotContain(draftId, listed);

            Settings.SetApplicationMode(ApplicationMode.TestMode);
            listed = LoadUserDevices();
            Assert.Contains(deviceId, listed);
            Assert.Contains(draftId, listed);
            ThirdPartyCatalog.DeleteDrafts();
            Assert.DoesNotContain(draftId, LoadUserDevices());

            Assert.Equal(deviceZip, ThirdPartyCatalog.GetThirdPartyDeviceZipFile(deviceId));
            Assert.True(ThirdPartyCatalog.DeleteThirdPartyDevice(deviceId));
            Assert.False(File.Exists(deviceZip));
            Assert.False(ThirdPartyCatalog.DeleteThirdPartyDevice(deviceId));
            Assert.Null(ThirdPartyCatalog.GetThirdPartyDeviceZipFile(deviceId));
        }
    }
}
