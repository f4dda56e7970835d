/*
 * Collects two log files and the project files changed in the last seven days into a new temporary
 * folder, zips that folder and returns the zip path. ExportLogs creates the folder and copies the
 * logs, then calls CreateProjectFolder to add project files before zipping, so the folder is
 * complete when CreateFromDirectory reads it. If any source file is missing, File.Copy throws and
 * no zip is made.
 */
using System.IO;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.AppSettings.PreferencesView
{
    public static class SaveLogHelper
    {
        /// <summary>
        /// Save eConfigure logs
        /// </summary>
        public static string ExportLogs()
        {
            // A random name gives each export its own empty folder under the temp path.
            var tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);

            var eConfigureLogsDirectory = Path.Combine(ConfigSettings.ConfigSettings.UserDataFolder, "Logs", "eConfigureLogs.txt");
            var ets5LogsDirectory = Path.Combine(ConfigSettings.ConfigSettings.ETSFolder, "ETS5.log");
            File.Copy(eConfigureLogsDirectory, Path.Combine(tempDirectory, "eConfigureLogs.txt"));
            File.Copy(ets5LogsDirectory, Path.Combine(tempDirectory, "ETS5.log"));
            CreateProjectFolder(tempDirectory);
            // The zip sits beside the folder, with ".zip" added to the folder path.
            var zipFile = tempDirectory + ".zip";
            System.IO.Compression.ZipFile.CreateFromDirectory(tempDirectory, zipFile);

            return zipFile;
        }

        /// <summary>
        /// Copy current project files from last week
        /// </summary>
        /// <param name="tempDirectory"></param>
        public static void CreateProjectFolder(string tempDirectory)
        {
            var projectDirectory = ConfigSettings.ConfigSettings.OmegaProjectFolderPath;

            foreach (var filePath in Directory.EnumerateFiles(projectDirectory))
            {
                var path = Path.Combine(projectDirectory, filePath);
                var lastWrite = File.GetLastWriteTime(path);
                var date = System.DateTime.Today;
                // Example: if today is the 10th, the limit is midnight on the 3rd, and files
                // written at or after that moment are copied.
                var myLimitDate = date.AddDays(-7);
                if (lastWrite >= myLimitDate)
                {
                    // Files keep their names, and File.Copy without overwrite throws if a file of
                    // that name, such as ETS5.log, is already in the folder.
                    File.Copy(path, Path.Combine(tempDirectory, Path.GetFileName(path)));
                }
            }
        }
    }
}
