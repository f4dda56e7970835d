using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using NLog;
using System.Windows;
using JaldeMex.Omega.Common.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Services.Resources;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using System.Linq;
using System.Security.Principal;
using System.Security.AccessControl;

namespace JaldeMex.Omega.Services.AppSettings
{
    public static class CatalogVersionHelper
    {
		private static readonly string appProgDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\JaldeMex\\eConfigure\\Standalone\\";
        private static readonly string catalogFolderPath = appProgDataFolder + "Catalog";
        private static readonly string configFolderPath = appProgDataFolder + "Config";
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private const string deviceFolderString = "Devices";
        private const string loadFolderString = "Loads";
        private const string etsFolderString = "ETS";
        private const string versionFileString = "Config.txt";
        private const string changeLogFileString = "ChangeLog.txt";
        private const string countryCatalogFileString = "CountryCatalog.json";
		private const string etsProductStoreDirectoryPath = "\\KNX\\ETS5\\ProductStore";

		/// <summary>
		/// Open the imported catalog files, extract them and move the files to the CountryCatalog folder
		/// </summary>
		/// <returns></returns>
		public static bool OpenImportedCatalog(string catalogZip)
		{
			Mouse.OverrideCursor = Cursors.Wait;
			var tempFolder = Path.GetTempPath();
			var libraryAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			var etsProductStorePath = libraryAppData + etsProductStoreDirectoryPath;

			var tempDest = Path.Combine(tempFolder, "Catalog");
			//if folder exists -> delete it and all files inside
			if (Directory.Exists(tempDest))
			{
				Directory.Delete(tempDest, true);
			}
			else
			{
				//create Zip directory
				Directory.CreateDirectory(Path.Combine(tempFolder, "Catalog"));
			}

			try
			{
				//extract to temporary files
				ZipFile.ExtractToDirectory(catalogZip, tempDest);
				//Check if all elements are present in the imported catalog
				if (!CheckEverythingPresent(tempDest))
				{
					ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Preferences.txtCatalogImportError, true,
						Resources_Preferences.errorModalTitle, buttons: DialogButtons.OK, icon: DialogIcon.Error);
					Mouse.OverrideCursor = null;
					return false;
				}

				//Check the validation (version checking)
				foreach (var fileName in Directory.EnumerateFiles(tempDest))
				{
					if (Path.GetFileName(fileName) == versionFileString && !CheckCatalogVersion(fileName))
					{
						Mouse.OverrideCursor = null;
						return false;
					}
				}
				var tempAppDataRoot = libraryAppData + "\\JaldeMex\\eConfigure";
				if (ConfigSettings.ConfigSettings.IsIntegratorVersion && !Directory.Exists(catalogFolderPath))
				{
					//Create the catalog folder structure from scratch and change its permissions
					if (Directory.Exists(tempAppDataRoot))
					{
						Directory.Delete(tempAppDataRoot, true);
					}
					Directory.CreateDirectory(tempAppDataRoot);
					SetFullControlPermissionsToEveryone(tempAppDataRoot);
				}

				if (Directory.Exists(catalogFolderPath))
				{
					Directory.Delete(catalogFolderPath, true);
				}
				Directory.CreateDirectory(catalogFolderPath);

				//Delete the existing ETS folder only if all the files are existing
				if (!ConfigSettings.ConfigSettings.IsIntegratorVersion && Directory.Exists(etsProductStorePath) && CheckEtsCatalogPresence(tempDest))
				{
					IEnumerable<string> Folders = Directory.EnumerateDirectories(Path.Combine(tempDest, etsFolderString)).Select(Path.GetFileName);
					foreach (string folderName in Folders)
					{
						if (Directory.Exists(Path.Combine(etsProductStorePath, folderName)))
							Directory.Delete(Path.Combine(etsProductStorePath, folderName), true);
					}
				}

				//Move directories to global Catalog folder
				foreach (var folder in Directory.EnumerateDirectories(tempDest))
				{
					var name = new DirectoryInfo(folder).Name;
					switch (name)
					{
						case deviceFolderString:
							Directory.Move(folder, Path.Combine(catalogFolderPath, name));
							break;
						case loadFolderString:
							Directory.Move(folder, Path.Combine(catalogFolderPath, name));
							break;
						case etsFolderString:
							if (!ConfigSettings.ConfigSettings.IsIntegratorVersion)
							{
								Directory.CreateDirectory(etsProductStorePath);
								foreach (string catalog in Directory.EnumerateDirectories(folder).Select(Path.GetFileName))
								{
									Directory.Move(Path.Combine(folder, catalog), Path.Combine(etsProductStorePath, catalog));
								}
							}
							break;
						//default: don't do anything
					}
				}

				foreach (var fileName in Directory.EnumerateFiles(tempDest))
				{
					string name = Path.GetFileName(fileName);
					switch (name)
					{
						case versionFileString:
							var versionPath = Path.Combine(catalogFolderPath, name);
							File.Copy(fileName, versionPath, true);
							break;
						case changeLogFileString:
							var changelogPath = Path.Combine(catalogFolderPath, name);
							File.Copy(fileName, changelogPath, true);
							break;
						case countryCatalogFileString:
							//overwrite countryCatalog file in config folder after checking that the file is present
							var countryCatalogPath = Path.Combine(configFolderPath, name);
							if (!Directory.Exists(configFolderPath))
							{
								Directory.CreateDirectory(configFolderPath);
							}
							File.Copy(fileName, countryCatalogPath, true);
							break;
						//default: don't do anything
					}
				}

				//finally reload the catalog
				CatalogHelper.ReloadCatalog();

				Mouse.OverrideCursor = null;
				return true;
			}
			catch (Exception exception)
			{
				Mouse.OverrideCursor = null;
				var errorMessage = Resources_Preferences.msgErrorImportCatalog + " : " + exception;
				ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, errorMessage, true,
					Resources_Preferences.errorModalTitle, buttons: DialogButtons.OK, icon: DialogIcon.Error);
				logger.Error(errorMessage);
				return false;
			}
			finally
			{
				//Finally purge temporary files
				Directory.Delete(tempDest, true);
			}
		}

        /// <summary>
        /// Check catalog version 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool CheckCatalogVersion(string fileName)
        {
            //Si aucun catalog pays n'a été chargé depuis l'app, Officier le nouveau catalog import
            if (CountryCatalog.Instance.CatalogVersion == null)
            {
                return true;
            }
            var importVersion = new Version(GetCatalogVersion(fileName));
            var currentVersion = new Version(CountryCatalog.Instance.CatalogVersion);

            //No upgrade possible with atleast one version number (client functional, supplier functional et compatibility)
            if (CompareSameVersions(importVersion, currentVersion))
            {
                return true;
            }

            //No downgrade of the catalog with one version lower than the current (client functional, supplier functional et compatibility)
            if (!CompareVersionsNewer(importVersion, currentVersion))
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Preferences.txtCatalogVersionError, true,
                        Resources_Preferences.errorModalTitle, buttons: DialogButtons.OK, icon: DialogIcon.Error);
                return false;
            }

            //Import catalog compatibility version greater than software version
            var softwareVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // Compare only the two first numbers for the test
            if (CompareVersionsNewer(importVersion, softwareVersion, 2))
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Preferences.txtCatalogSoftwareVersion, true,
                    Resources_Preferences.errorModalTitle, buttons: DialogButtons.OK, icon: DialogIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compare if two versions are the same
        /// </summary>
        /// <param name="importVersion"></param>
        /// <param name="currentVersion"></param>
        /// <returns></returns>
        private static bool CompareSameVersions(Version importVersion, Version currentVersion)
        {
            var v1 = new Version(importVersion.ToString());
			var v2 = new Version(currentVersion.ToString());
            return v1.CompareTo(v2) == 0;
        }

        /// <summary>
        /// Compare if the version of the first argument is newer than the second
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="fieldCount"></param>
        /// <returns></returns>
        public static bool CompareVersionsNewer(Version v1, Version v2, int fieldCount = 3)
        {
            var trimmedVersion1 = new Version(v1.ToString(fieldCount));
            var trimmedVersion2 = new Version(v2.ToString(fieldCount));

            // This way if v1 is newer (i.e. is greater), the compare returns a positive value, and this function returns true
            return trimmedVersion1.CompareTo(trimmedVersion2) > 0;    
        }

        /// <summary>
        /// Get the version of the Catalog version file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetCatalogVersion(string filePath)
        {
            try
            {
                var lines = File.ReadAllText(filePath).Split(':');
                var version = lines[1].Trim();
                switch (version.Split('.').Length)
                {
                    case 1:
                        return "0.0." + version;
                    case 2:
                        return "0." + version;
                    default:
                        return version;
                }
            }
            catch (Exception)
            {
                return "0.0.0";
            }
        }

        private static bool CheckEtsCatalogPresence(string tempDest)
        {
            bool isEtsPresent = false;
            foreach (var folder in Directory.EnumerateDirectories(tempDest))
            {
                var name = new DirectoryInfo(folder).Name;
                if (name == etsFolderString)
                {
                    isEtsPresent = true;
                }
            }
            return isEtsPresent;
        }

        /// <summary>
        /// Check if content has all files and directories
        /// </summary>
        /// <param name="tempDest"></param>
        /// <returns></returns>
        private static bool CheckEverythingPresent(string tempDest)
        {
            bool isDevicePresent = false;
            bool isLoadPresent = false;
            bool isEtsPresent = false;
            bool isConfigFileCatalogPresent = false;
            bool isChangeLogFileCatalogPresent = false;
            bool isCountryCatalogFilePresent = false;

            foreach (var folder in Directory.EnumerateDirectories(tempDest))
            {
                var name = new DirectoryInfo(folder).Name;
                switch (name)
                {
                    case deviceFolderString:
                        isDevicePresent = true;
                        break;
                    case loadFolderString:
                        isLoadPresent = true;
                        break;
                    case etsFolderString:
                        isEtsPresent = true;
                        break;
                    //default: don't do anything
                }
            }

            foreach (var fileName in Directory.EnumerateFiles(tempDest))
            {
                string name = Path.GetFileName(fileName);
                if (name == versionFileString)
                {
                    isConfigFileCatalogPresent = true;
                }
                else if (name == changeLogFileString)
                {
                    isChangeLogFileCatalogPresent = true;
                }
                else if (name == countryCatalogFileString)
                {
                    isCountryCatalogFilePresent = true;
                }
            }

            if (!isEtsPresent)
            {
                logger.Info("Ets Folder not present during catalog import");
            }
            if (!isDevicePresent)
            {
                logger.Error("Device Folder not present during catalog import");
            }
            if (!isLoadPresent)
            {
                logger.Error("Load Folder not present during catalog import");
            }
            if (!isConfigFileCatalogPresent)
            {
                logger.Error("Config file not present during catalog import");
            }
            if (!isChangeLogFileCatalogPresent)
            {
                logger.Error("Changelog file not present during catalog import");
            }
            if (!isCountryCatalogFilePresent)
            {
                logger.Error("Country catalog file not present during catalog import");

            }
            return isDevicePresent && isLoadPresent && isConfigFileCatalogPresent && isChangeLogFileCatalogPresent && isCountryCatalogFilePresent;
        }

        /// <summary>
        /// Give full control of the folder and its content to all users
        /// </summary>
        /// <param name="path"></param>
        private static void SetFullControlPermissionsToEveryone(string path)
        {
            var everyone = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

            //set controls for the path folder
            var rule1 = new FileSystemAccessRule(everyone,
                FileSystemRights.FullControl,
                InheritanceFlags.None,
                PropagationFlags.NoPropagateInherit,
                AccessControlType.Allow);
            DirectoryInfo pathInfo = new DirectoryInfo(path);
            DirectorySecurity pathSecurity = pathInfo.GetAccessControl(AccessControlSections.Access);
            bool pathResult;
            pathSecurity.ModifyAccessRule(AccessControlModification.Set, rule1, out pathResult);

            if (!pathResult)
            {
                throw new System.InvalidOperationException("Failed to give full-control permission to all users for path " + path);
            }

            //set controls inheritance for the path folder
            var rule2 = new FileSystemAccessRule(everyone,
                FileSystemRights.FullControl,
                InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.InheritOnly,
                AccessControlType.Allow);

            bool inheritanceResult;
            pathSecurity.ModifyAccessRule(AccessControlModification.Add, rule2, out inheritanceResult);

            if (!inheritanceResult)
            {
                throw new System.InvalidOperationException("Failed to give full-control permission inheritance to all users for " + path);
            }

            pathInfo.SetAccessControl(pathSecurity);
        }
    }
}
