using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using JaldeMex.Omega.Services.AppSettings.PreferencesView;
using Xunit;
using Settings = JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings;

namespace Omega.Tests.Catalogs
{
    public class ExportLogsTests : IDisposable
    {
        private readonly string prefix = "omegatest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<string> created = new List<string>();

        public void Dispose()
        {
            created.ForEach(File.Delete);
        }

        private string Write(string path, string content)
        {
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, content);
                created.Add(path);
            }
            return path;
        }

        [Fact]
        public void LogsAndTheProjectsOfTheLastWeekAreExportedToAZip()
        {
            Write(Path.Combine(Settings.UserDataFolder, Settings.EconfigureLogFolderName, Settings.LogFileName), "eConfigure log");
            Write(Path.Combine(Settings.ETSFolder, Settings.ETSLogFileName), "ETS log");
            string recent = Write(Path.Combine(Settings.OmegaProjectFolderPath, prefix + "recent.opf"), "{}");
            string old = Write(Path.Combine(Settings.OmegaProjectFolderPath, prefix + "old.opf"), "{}");
            File.SetLastWriteTime(old, DateTime.Today.AddDays(-8));

            string zip = SaveLogHelper.ExportLogs();
            created.Add(zip);
            List<string> entries;
            using (var archive = ZipFile.OpenRead(zip))
                entries = archive.Entries.Select(e => e.FullName).ToList();
            Directory.Delete(Path.ChangeExtension(zip, null), true);

            Assert.Contains(Settings.LogFileName, entries);
            Assert.Contains(Settings.ETSLogFileName, entries);
            Assert.Contains(Path.GetFileName(recent), entries);
            Assert.DoesNotContain(Path.GetFileName(old), entries);
        }
    }
}
