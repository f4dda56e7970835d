/*
 * Builds the folder and file paths the application uses for user data, documents, projects,
 * catalogs and logs, and holds the fixed file names and extensions they use. It also holds static
 * edition flags and the application mode. Most paths are recomputed from the Windows special
 * folders on every read. The two user-device path getters also create their folder when it is
 * missing. GetTrackingConnectionDic reads an encrypted JSON file shipped beside the executing
 * assembly and returns its decrypted key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Modules.AESEncrypteDecrypte;

namespace JaldeMex.Omega.Services.AppSettings.ConfigSettings
{
    public static class ConfigSettings
    {
        #region Cache constants

        private const string OmegaFolder = "eConfigure";
        private const string ThirdPartyDevicesFolder = "User Devices";
        public const string ZipFileExtension = ".zip";
        public const string JaldeMexFolder = "JaldeMex";
        public const string ProjectsFolder = "Projects";
        public const string BackupFolder = "Backup Files";
        public const string MetadataFileExtensionOmd = ".omd";
        public const string MetadataFileExtensionOpf = ".opf";
        /// <summary>
        /// Password handed to AESEncrypteDecrypte.DecrypteStringWithPassword when
        /// GetTrackingConnectionDic decrypts the tracking config file.
        /// </summary>
        public const string GlobalAESKey = "<AES_PASSWORD>";
        public const string CountryCatalogFileName = "CountryCatalog.json";
        public const string PreferencesFileName = "Preferences.json";
        public const string UserProfileFileName = "UserProfile.json";
        public const string EconfigureLogFolderName = "Logs";
        public const string LogFileName = "eConfigureLogs.txt";
        public const string ETSLogFolderName1 = "KNX";
        public const string ETSLogFolderName2 = "ETS5";
        public const string ETSLogFolderName3 = "Log";
        public const string ETSLogFileName = "ETS5.log";
        public const int MaxFloors = 10;
        public const string CatalogVersionFileName = "Config.txt";
        #endregion

        public const string TrackingConfigFileName = "tracking_config.sec";
        public const string ConfigFolderName = "Config";

        /// <summary>
        /// Returns the decrypted tracking settings as a string dictionary, or null when the file
        /// does not exist. Callers must handle the null result.
        /// </summary>
        public static Dictionary<string, string> GetTrackingConnectionDic()
        {
            // The file is looked up in the Config subfolder of the directory that holds the
            // executing assembly, not in a user folder. So it must be deployed next to the
            // binaries.
            var trackingConfigFilePath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ConfigFolderName), TrackingConfigFileName);
            if(!File.Exists(trackingConfigFilePath))
            {
                return null;
            }

            StreamReader reader = new StreamReader(trackingConfigFilePath);
            string trackingJson = reader.ReadToEnd();
            reader.Close();
            // The whole file content is treated as one encrypted string. It is decrypted with
            // GlobalAESKey and then parsed as a flat JSON object of string values.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(AESEncrypteDecrypte.DecrypteStringWithPassword(trackingJson, GlobalAESKey));
        }

        // Because of some issue regarding translation with '/', we use the UserDataFolder again to point to the AppData 

        public static string UserDataFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + JaldeMexFolder + @"\" + OmegaFolder + @"\";

        /// <summary>
        /// Resolves to LocalApplicationData\KNX\ETS5\Log, the folder where ETS5.log is expected.
        /// The path is only built here; its existence is not checked.
        /// </summary>
        public static string ETSFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ETSLogFolderName1, ETSLogFolderName2, ETSLogFolderName3);

        public static string SoftwareDocumentFolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), JaldeMexFolder,
                                                                        OmegaFolder);

        /// <summary>
        /// Reading this property has a side effect: the folder Documents\JaldeMex\eConfigure\User
        /// Devices is created if it is missing. Directory.CreateDirectory also creates any missing
        /// parent folders.
        /// </summary>
        public static string ThirdPartyDevicesFolderPath
        {
            get
            {
                var thirdPartyDevicesFolderPath = Path.Combine(SoftwareDocumentFolderPath, ThirdPartyDevicesFolder);
                if(!Directory.Exists(thirdPartyDevicesFolderPath))
                {
                    Directory.CreateDirectory(thirdPartyDevicesFolderPath);
                }
                return thirdPartyDevicesFolderPath;
            }
        }

        /// <summary>
        /// Goes through ThirdPartyDevicesFolderPath, so one read can create both the User Devices
        /// folder and its Draft User Devices subfolder.
        /// </summary>
        public static string ThirdPartyDevicesDraftFolderPath
        {
            get
            {
                var thirdPartyDevicesDraftFolderPath = Path.Combine(ThirdPartyDevicesFolderPath, "Draft User Devices");
                if(!Directory.Exists(thirdPartyDevicesDraftFolderPath))
                {
                    Directory.CreateDirectory(thirdPartyDevicesDraftFolderPath);
                }
                return thirdPartyDevicesDraftFolderPath;
            }
        }

        /// <summary>
        /// Resolves to Documents\JaldeMex\eConfigure\Projects. The folder is not created here.
        /// </summary>
        public static string OmegaProjectFolderPath
        {
            get
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Project folder was not added into .zip if not on same disk (fix path for network locations)
                if (path.StartsWith(@"\\"))
                    path = @"\" + path;
                // Example: a Documents path of \\server\share\Docs is first turned into
                // \\\server\share\Docs and then has JaldeMex\eConfigure\Projects appended to it.
                return Path.Combine(path, JaldeMexFolder, OmegaFolder, ProjectsFolder);
            }
        }

        public static string CatalogFolderPath => Path.Combine(AppProgDataFolderPath, "Catalog");

        public static string DevicesCatalogFolderPath => Path.Combine(CatalogFolderPath, "Devices");

        public static string LoadsCatalogFolderPath => Path.Combine(CatalogFolderPath, "Loads");

        public static string CountryCatalogFolderPath => Path.Combine(AppProgDataFolderPath, ConfigFolderName);

        /// <summary>
        /// Resolves to CommonApplicationData\JaldeMex\eConfigure\Standalone\ with a trailing
        /// separator, built by concatenation. The catalog and country paths above are combined
        /// beneath it, so they are shared by all users of the machine.
        /// </summary>
        private static string AppProgDataFolderPath => Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + JaldeMexFolder + @"\" + OmegaFolder + @"\" + "Standalone" + @"\";

        public static Version DefaultApplicationVersion => new Version(1, 0, 1, 0);

        public static bool IsIntegratorVersion { get; set;  }
        
        /// <summary>
        /// Returns exactly the value of IsIntegratorVersion; the shown body makes no other check.
        /// </summary>
        public static bool IsIntegratorVersionAndNotDebug => IsIntegratorVersion;

        public static bool IsCBusVersion { get; set; }
        public static bool IsCBusOrIntegratorVersion => IsCBusVersion || IsIntegratorVersion;

        /// <summary>
        /// The setter is private, so SetApplicationMode is the only way to change the mode.
        /// </summary>
        public static ApplicationMode ApplicationMode { private set; get; }

        public static void SetApplicationMode(ApplicationMode mode)
        {
            ApplicationMode = mode;
        }

        /// <summary>
        /// Only IsIntegratorVersion selects the product: true gives Expert, false gives Lite.
        /// IsCBusVersion has no effect here.
        /// </summary>
        public static SoftwareProduct SoftwareProduct
        {
            get { return IsIntegratorVersion ? SoftwareProduct.Expert : SoftwareProduct.Lite; }
        }
    }
}
