/*
 * Holds fixed values shared across the library: server addresses, product identifiers, a version
 * string, registry key and value names, message fragments and local folder paths. The folder paths
 * are recomputed on each read, so setting UseSpecialCharactersInAppDataDirectory changes what
 * later readers of FncStoragePath get. ConnectDictionary's default constructor reads
 * FncStoragePath once, when it runs.
 */
using System;
using System.IO;

namespace JaldeMex.SesuBrick
{
    public static class Constants
    {
        #region FNC
        /// <summary>
        /// Literal const values like these are copied into each compiled caller, so callers in
        /// other assemblies keep the old value until they are rebuilt.
        /// </summary>
        public const string PreProductionFncUrl = @"http://www.update-pp.dev.vendor.example";
        public const string ProductionFncUrl = @"https://www.update.vendor.example";
        #endregion

        #region Product codes
        /// <summary>
        /// Each GUID is parsed from its braced string form once, during type initialization.
        /// </summary>
        public static readonly Guid ProductCodeFLM = new Guid("{302B03D6-9633-56C8-BAA3-CB17C80BFD25}");

        public static readonly Guid ProductCodeSesu = new Guid("{5F8E992A-9492-471C-A412-684A0CAFAE44}");

        public static readonly Guid ProductCodeUnitTestProduct1 = new Guid("{29059A85-0BBC-91F3-997C-BEDEA28C80CA}");
        public static readonly string ProductNameUnitTestProduct1 = "SESU_UT_Product1";

        public static readonly Guid ProductCodeGuiUnitTestProduct1 = new Guid("{6E4C3B94-2FF0-4984-BBE8-41E93BD0A582}");
        #endregion

        #region Version codes
        public static readonly string ProductVersion_1_0 = "1.0";
        #endregion

        #region Registry
        /// <summary>
        /// Key path and value names used to look up the server address in the registry; the content
        /// constant marks a mockup setting.
        /// </summary>
        public const string FncUrlRegistryKeyName = @"Software\JaldeMex\Software Update\";
        public const string FncUrlRegistryValueName = "ServerURL";
        public const string FncUrlRegistryContentForMockup = "MOCKUP";
        public const string MockupDownloadSpeedRegistryValueName = "MockupDownloadSpeed";
        #endregion

        #region AppData folder

        /// <summary>
        /// will be only used for FNC Storage creation.
        /// </summary>
        public static bool UseSpecialCharactersInAppDataDirectory { get; set; } = false;

        /// <summary>
        /// The result is the user's local application-data folder plus a fixed two-level subpath.
        /// When the switch is on, one more subfolder is added whose name contains non-ASCII
        /// characters.
        /// </summary>
        public static string SesuLocalAppDataDirectory
        {
            get
            {
                string baseAppDataDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                               @"JaldeMex\Software Update"
                                                               );
                if (UseSpecialCharactersInAppDataDirectory)
                {
                    return Path.Combine(baseAppDataDirectoryPath, "Sàmple_äÜê");
                }
                
                return baseAppDataDirectoryPath;
            }
        }

        public static string FncStoragePath => Path.Combine(SesuLocalAppDataDirectory, "FncStorage");
        #endregion

        #region FlxErrorIdentifiers
        /// <summary>
        /// Fixed fragments of error message text; being internal, they are visible only inside this
        /// assembly.
        /// </summary>
        internal const string FlexeraInvalidProductVersionIdentifier = @"Invalid product version";
        internal const string FlexeraInvalidProductCodeIdentifier = @"Invalid product code";

        internal const string FlexeraWrongServerUrlIdentifier = @"The remote server returned an error: (404) Not Found";
        internal const string FlexeraNoConnectionIdentifier = @"The remote name could not be resolved";
        internal const string FlexeraUnableToConnectIdentifier = @"Unable to connect to the remote server";
        internal const string FlexeraInvalidLanguageCodeIdentifier = @"Invalid language code";
        internal const string FlexeraTimeoutConnectIdentifier = @"Timeout on connection to server";
        #endregion
    }
}
