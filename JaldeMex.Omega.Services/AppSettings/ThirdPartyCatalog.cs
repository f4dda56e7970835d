/*
 * Loads zipped user-defined device definitions from a configured folder into LibraryManager, and
 * in test mode also loads them from a draft folder. It also finds or deletes a device's zip by
 * matching its id against the underscore-separated parts of each file name, and removes the draft
 * folder. Everything is static and rereads the folder paths from ConfigSettings on each call.
 */
using Welsaria.Omega.Core.Library.Catalog;
using System;
using System.IO;
using System.Linq;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.Services.AppSettings
{
    public class ThirdPartyCatalog
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initialize user defined devices catalog
        /// </summary>
        public static void Initialize()
        {
            // Failures outside the per-file loading, such as a folder that cannot be enumerated,
            // are logged here instead of propagating to the caller.
            try
            {
                LoadCatalog(ConfigSettings.ConfigSettings.ThirdPartyDevicesFolderPath);
                // Drafts are loaded after the main folder and only in test mode.
                if (ConfigSettings.ConfigSettings.ApplicationMode == ApplicationMode.TestMode)
                    LoadCatalog(ConfigSettings.ConfigSettings.ThirdPartyDevicesDraftFolderPath);
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while initializing user defined devices catalog. \n{0}", e);
            }
        }

        private static void LoadCatalog(string catalogFolderPath)
        {
            // A missing folder is skipped without any log entry.
            if (Directory.Exists(catalogFolderPath))
            {
                string[] zipFiles = Directory.GetFiles(catalogFolderPath, "*.zip");
                logger.Info("User defined devices: {0} file(s) found", zipFiles.Length);

                foreach (var zipFile in zipFiles)
                {
                    logger.Info("User defined devices: load file {0}", zipFile);
                    // Each file has its own try, so one bad zip does not stop the rest from
                    // loading.
                    try
                    {
                        LibraryManager.LoadFile(zipFile);
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Error while loading user defined device {0}. \n{1}", zipFile, e);
                    }
                }
            }
        }

        public static bool DeleteThirdPartyDevice(string deviceId)
        {
            string thirdPartyCatalogFolderPath = ConfigSettings.ConfigSettings.ThirdPartyDevicesFolderPath;
            if (Directory.Exists(thirdPartyCatalogFolderPath))
            {
                // Only the main folder is searched, never the draft folder.
                string[] zipFiles = Directory.GetFiles(thirdPartyCatalogFolderPath, "*.zip");
                foreach (var zipFile in zipFiles)
                {
                    // The first matching file that deletes successfully returns true. If a
                    // deletion fails, the error is logged and the search moves on to the next
                    // match. False means that nothing was deleted or that the folder is missing.
                    if (IsZipFileOfDevice(zipFile, deviceId))
                    {
                        try
                        {
                            File.Delete(zipFile);
                            return true;
                        }
                        catch (Exception e)
                        {
                            logger.Error(e, string.Format("Error while deleting user defined device {0}", zipFile));
                        }
                    }
                }
            }
            return false;
        }

        public static string GetThirdPartyDeviceZipFile(string deviceId)
        {
            string thirdPartyCatalogFolderPath = ConfigSettings.ConfigSettings.ThirdPartyDevicesFolderPath;
            if (Directory.Exists(thirdPartyCatalogFolderPath))
            {
                var zipFiles = Directory.GetFiles(thirdPartyCatalogFolderPath, "*.zip");
                // Yields the full path of the first matching zip, or null when none matches.
                return zipFiles.FirstOrDefault(zipFile => IsZipFileOfDevice(zipFile, deviceId));
            }
            return null;
        }

        // a device's zip is named "{Model}_{deviceId}.zip": the id is one whole part of its name
        private static bool IsZipFileOfDevice(string zipFile, string deviceId)
        {
            // For "Sensor_A12.zip", the parts are ["Sensor","A12"], so "A12" matches but "A1" does
            // not. Any part counts, the model part included.
            return Path.GetFileNameWithoutExtension(zipFile).Split('_').Contains(deviceId);
        }

        public static void DeleteDrafts()
        {
            string path = ConfigSettings.ConfigSettings.ThirdPartyDevicesDraftFolderPath;
            if (Directory.Exists(path))
            {
                // Removes the folder with all its contents. No exception is caught here, so
                // failures reach the caller.
                Directory.Delete(path, recursive: true);
            }
        }
    }
}
