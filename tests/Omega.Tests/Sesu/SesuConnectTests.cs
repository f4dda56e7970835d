using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using JaldeMex.SesuBrick;
using Xunit;

namespace Omega.Tests.Sesu
{
    [Collection("Sesu")]
    public class SesuConnectTests
    {
        private static readonly CultureInfo English = new CultureInfo(1033);
        private readonly SesuFixture _fixture;
        private readonly Guid _code = Guid.NewGuid();
        private readonly string _folder = Path.Combine(SesuFixture.Root, Guid.NewGuid().ToString("N"));

        public SesuConnectTests(SesuFixture fixture)
        {
            _fixture = fixture;
            _fixture.Server.ChunkDelayMilliseconds = 0;
            SesuFixture.SetServerUrl(_fixture.Server.Url);
            _fixture.Server.AddProduct(Code, "1.0", "1033");
        }

        private string Code => _code.ToString("B").ToUpperInvariant();

        private Collection<ISesuUpdate> Check(Guid code, string version = "1.0", CultureInfo culture = null) =>
            new SesuConnect().GetUpdates(code, version, NotificationServer.FromRegistry, culture ?? English);

        private ISesuUpdate AddAndCheck(string id, byte[] content)
        {
            _fixture.Server.AddUpdate(Code, "1.0", id, id + ".sh", content);
            return Check(_code).Single(u => u.Id == id);
        }

        // starts the download and gives the stages seen until the worker ends
        private static List<DownloadStage> Download(ISesuUpdate update, bool withExecute, Action<ISesuUpdate, DownloadProgressEventArgs> onProgress = null, string folder = null)
        {
            List<DownloadStage> stages = new List<DownloadStage>();
            ManualResetEvent ended = new ManualResetEvent(false);
            update.DownloadProgress += (s, e) =>
            {
                lock (stages) stages.Add(e.Stage);
                onProgress?.Invoke(update, e);
                if (e.Stage == DownloadStage.WORKER_ENDING || e.Stage == DownloadStage.WORKER_DOWNLOAD_CANCELLED) ended.Set();
            };
            Assert.Equal(StartDownloadResult.Succeeded, update.StartDownload(folder, null, withExecute));
            Assert.True(ended.WaitOne(30000));
            WaitForFreeWorkers();
            return stages;
        }

        // the background workers are free again shortly after their last event
        private static void WaitForFreeWorkers()
        {
            var contexts = (List<DownloadContext>)typeof(BaseUpdate).GetField("DownloadContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (int i = 0; i < 200 && contexts.Any(c => c.Worker.IsBusy || c.Update != null); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void CheckForUpdatesGivesTheServersUpdatesOfTheProductVersion()
        {
            _fixture.Server.AddUpdate(Code, "1.0", "C1", "c1.sh", new byte[10]);
            _fixture.Server.AddUpdate(Code, "2.0", "C2", "c2.sh", new byte[10]);

            ISesuUpdate update = Check(_code).Single();

            Assert.Equal(new object[] { "C1", "Update C1", SeverityType.Critical, UpdateType.SingleFile, 10L, "c1.sh" },
                         new object[] { update.Id, update.Title, update.Severity, update.UpdateType, update.DownloadSize, Path.GetFileName(update.DownloadAddress) });
        }

        [Fact]
        public void UnknownProductVersionLanguageOrNoServerRaiseTheirExceptions()
        {
            Assert.Throws<InvalidProductCodeException>(() => Check(Guid.NewGuid()));
            Assert.Throws<InvalidProductVersionException>(() => Check(_code, "9.9"));
            Assert.Throws<NotSupportedCultureException>(() => Check(_code, "1.0", new CultureInfo(1036)));
            SesuFixture.SetServerUrl("http://127.0.0.1:1");
            try
            {
                NoConnectionException e = Assert.Throws<NoConnectionException>(() => Check(_code));
                Assert.Equal("http://127.0.0.1:1", e.Server);
                SesuFixture.SetServerUrl(Constants.FncUrlRegistryContentForMockup);
                Assert.Empty(Check(Constants.ProductCodeUnitTestProduct1, "1.1")); // the mockup's version without update
            }
            finally
            {
                SesuFixture.SetServerUrl(_fixture.Server.Url);
            }
        }

        [Fact]
        public void DownloadReportsProgressAndWritesTheFile()
        {
            byte[] content = Encoding.ASCII.GetBytes(new string('x', 200000));
            ISesuUpdate update = AddAndCheck("D1", content);

            List<DownloadStage> stages = Download(update, false, folder: _folder);

            Assert.Equal(new[] { DownloadStage.FNC_DOWNLOAD_START, DownloadStage.FNC_DOWNLOADING, DownloadStage.FNC_DOWNLOAD_END, DownloadStage.WORKER_ENDING },
                         stages.Distinct().ToArray());
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(_folder, "D1.sh")));
            Assert.Equal(Path.Combine(_folder, "D1.sh"), update.LastTriedDownloadPath);
        }

        [Fact]
        public void DownloadAndExecuteRunsTheDownloadedFile()
        {
            ISesuUpdate update = AddAndCheck("E1", Encoding.ASCII.GetBytes("echo ran > ran.txt\n"));

            List<DownloadStage> stages = Download(update, true, folder: _folder);

            Assert.Contains(DownloadStage.FNC_EXECUTION_START, stages);
            Assert.Contains(DownloadStage.FNC_EXECUTION_END, stages);
            Assert.Equal("ran", File.ReadAllText(Path.Combine(_folder, "ran.txt")).Trim());
        }

        [Fact]
        public void CancelStopsTheDownload()
        {
            _fixture.Server.ChunkDelayMilliseconds = 50;
            ISesuUpdate update = AddAndCheck("K1", new byte[64 * 1024 * 40]);

            List<DownloadStage> stages = Download(update, false, (u, e) => { if (e.Stage == DownloadStage.FNC_DOWNLOADING) u.CancelDownloadAsap(); }, _folder);

            Assert.Equal(DownloadStage.WORKER_DOWNLOAD_CANCELLED, stages.Last());
            Assert.DoesNotContain(DownloadStage.FNC_DOWNLOAD_END, stages);
            Assert.False(string.IsNullOrEmpty(update.ErrorsDuringLastDownload));
            Assert.False(update.CancelDownloadAsap()); // nothing left to cancel
        }

        [Fact]
        public void AtMostTwoDownloadsRunAtOnce()
        {
            _fixture.Server.ChunkDelayMilliseconds = 50;
            ISesuUpdate[] updates = new[] { "P1", "P2", "P3" }.Select(id => AddAndCheck(id, new byte[64 * 1024 * 40])).ToArray();
            CountdownEvent ended = new CountdownEvent(2);
            foreach (ISesuUpdate u in updates)
                u.DownloadProgress += (s, e) => { if (e.Stage == DownloadStage.WORKER_DOWNLOAD_CANCELLED) ended.Signal(); };

            Assert.Equal(StartDownloadResult.Succeeded, updates[0].StartDownload(_folder, null));
            Assert.Equal(StartDownloadResult.Succeeded, updates[1].StartDownload(_folder, null));
            Assert.Equal(StartDownloadResult.UpdateIsCurrentlyDownloaded, updates[0].StartDownload(_folder, null));
            Assert.Equal(StartDownloadResult.MaxDownloadsInParallelReached, updates[2].StartDownload(_folder, null));
            Assert.True(updates[0].IsDownloadBusy && updates[0].CancelDownloadAsap() && updates[1].CancelDownloadAsap());
            Assert.True(ended.Wait(30000));
            WaitForFreeWorkers();
        }
    }
}
