using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.SesuBrick;
using JaldeMex.SoftwareUpdate;
using Xunit;

namespace Omega.Tests.Sesu
{
    [Collection("Sesu")]
    public class UpdateHistoryTests
    {
        private readonly SesuFixture _fixture;

        // the updates that a check for updates finds on the server, one per id
        private ISesuUpdate[] Updates(params string[] ids)
        {
            Guid code = Guid.NewGuid();
            _fixture.Server.AddProduct(code.ToString("B").ToUpperInvariant(), "1.0", "1033");
            foreach (string id in ids)
                _fixture.Server.AddUpdate(code.ToString("B").ToUpperInvariant(), "1.0", id, id, new byte[1]);
            return new SesuConnect().GetUpdates(code, "1.0", NotificationServer.FromRegistry, new CultureInfo(1033)).OrderBy(u => u.Id).ToArray();
        }

        public UpdateHistoryTests(SesuFixture fixture)
        {
            _fixture = fixture;
            SesuFixture.SetServerUrl(_fixture.Server.Url);
            UpdateManagerPersistent.ClearUpdateHistories();
        }

        [Fact]
        public void HistoryIsSavedAndLoadedWithProgressLastCheckAndFailures()
        {
            ISesuUpdate[] ab = Updates("a", "b");
            ISesuUpdate a = ab[0], b = ab[1];
            UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { a, b });
            Assert.True(UpdateManagerPersistent.IsNew(a));
            UpdateManagerPersistent.SetAllUpdatesToAlreadySeen();
            UpdateManagerPersistent.SetDownloadProgress(b, "/tmp/b.exe", 40, 1234, true);
            DateTime lastCheck = new DateTime(2026, 3, 4, 5, 6, 7);
            UpdateManagerPersistent.LastSuccessfulCheckForUpdatesEndTime = lastCheck;
            UpdateManagerPersistent.CheckForUpdatesFailedCounter = 3;
            UpdateManagerPersistent.Save();
            Assert.True(File.Exists(Path.Combine(UpdateManagerPersistent.XmlFileDirectory, UpdateManagerPersistent.CompressedFileName)));

            UpdateManagerPersistent.ClearUpdateHistories();
            UpdateManagerPersistent.CheckForUpdatesFailedCounter = 0;
            UpdateManagerPersistent.Load();

            Assert.False(UpdateManagerPersistent.IsNew(a));
            UpdateHistory h = UpdateManagerPersistent.GetUpdateHistory(b);
            Assert.Equal(new object[] { "/tmp/b.exe", 40, 1234L, true }, new object[] { h.LastSuccessfulDownloadPath, h.DownloadProgress, h.BytesDownloaded, h.IsPaused });
            Assert.Equal(lastCheck, UpdateManagerPersistent.LastSuccessfulCheckForUpdatesEndTime);
            Assert.Equal(3, UpdateManagerPersistent.CheckForUpdatesFailedCounter);
        }

        [Fact]
        public void RefreshDropsUpdatesMissedMoreThanMaxChecksAndAddsNewOnes()
        {
            ISesuUpdate[] ab = Updates("a", "b");
            ISesuUpdate a = ab[0], b = ab[1];
            UpdateManagerPersistent.MaxNumberNotFetchedDuringChecks = 2;
            UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { a });
            UpdateManagerPersistent.SetAllUpdatesToAlreadySeen();
            UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { b });
            UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { b });
            Assert.Equal(2, UpdateManagerPersistent.GetUpdateHistory(a).NumberNotFetchedDuringChecks);
            Assert.True(UpdateManagerPersistent.IsNew(b));

            UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { a, b });
            Assert.Equal(0, UpdateManagerPersistent.GetUpdateHistory(a).NumberNotFetchedDuringChecks);
            Assert.False(UpdateManagerPersistent.IsNew(a));

            for (int i = 0; i < 3; i++)
                UpdateManagerPersistent.RefreshUpdateHistories(new List<ISesuUpdate> { b });
            Assert.Null(UpdateManagerPersistent.GetUpdateHistory(a));
            Assert.Throws<ArgumentException>(() => UpdateManagerPersistent.IsNew(a));
            Assert.Throws<ArgumentException>(() => UpdateManagerPersistent.SetLastSuccessfulDownloadPath(a, "x"));
            Assert.Throws<ArgumentNullException>(() => UpdateManagerPersistent.GetUpdateHistory(null));
            UpdateManagerPersistent.MaxNumberNotFetchedDuringChecks = 20;
        }

        [Fact]
        public void UnmanagedProductVersionsAreKeptOnceMatchedWithoutVersionCaseAndPersisted()
        {
            Guid code = Guid.NewGuid();
            UpdateManagerPersistent.AddUnmanagedProductVersion(new ProductDescription { Code = code, Version = "1.0a" });
            UpdateManagerPersistent.AddUnmanagedProductVersion(new ProductDescription { Code = code, Version = "1.0A" });
            UpdateManagerPersistent.Save();
            UpdateManagerPersistent.Load();

            Assert.True(UpdateManagerPersistent.IsProductVersionUnmanaged(new ProductDescription { Code = code, Version = "1.0A" }));
            Assert.False(UpdateManagerPersistent.IsProductVersionUnmanaged(new ProductDescription { Code = code, Version = "1.1" }));
            Assert.True(UpdateManagerPersistent.RemoveUnmanagedProductVersion(new ProductDescription { Code = code, Version = "1.0a" }));
            Assert.False(UpdateManagerPersistent.RemoveUnmanagedProductVersion(new ProductDescription { Code = code, Version = "1.0a" }));
        }
    }
}
