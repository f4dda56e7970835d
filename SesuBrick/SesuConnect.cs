using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using VelriVia;
using Microsoft.Win32;

namespace JaldeMex.SesuBrick
{
    /// <summary>
    /// You use this class to get updates that are available, or to get access to sesu product's info.
    /// </summary>
    public class SesuConnect : IDisposable
    {
        private const string ProductionServerUrl = "https://www.update.example";
        private const string PreproductionServerUrl = "http://www.update-pp.example";
        private const int DefaultLcid = 1033;
        private const long HResultBaseError = 0x80040000L;
        private const int ErrorInvalidProductCode = 13001;
        private const int ErrorInvalidVersion = 13003;
        private const int ErrorInvalidPackageSignature = 13033;
        private const int NoMacAddressErrorCode = 0x73000093;

        /// <summary>
        /// Create a FncConnect storage path. This is where where FNC will manage internals resources
        /// Examples : C:\Users\USERNAME\AppData\Local\JaldeMex\Sesu
        /// </summary>
        /// <returns>An System.IO.DirectoryInfo</returns>
        public DirectoryInfo FncStoragePath { get; private set; }

        private readonly ConnectDictionary _connectDictionary;

        /// <summary>
        /// SesuConnect constructor.
        /// </summary>
        /// <param name="skipWindowsAgentUpdates">False (default) or true to avoid the Windows Agent Updates for SESU connect</param>
        /// <param name="skipMultiPlatformUpdates">False (default) or true to avoid the Multi Platform Updates for SESU connect</param>
        public SesuConnect(bool skipWindowsAgentUpdates = false, bool skipMultiPlatformUpdates = false)
        {
            SkipMultiPlatformUpdates = skipMultiPlatformUpdates;
            SkipWindowsAgentUpdates = skipWindowsAgentUpdates;
            FncStoragePath = new DirectoryInfo(Constants.FncStoragePath);            
            this._connectClient = GetInformationIConnect();            
            if (!skipWindowsAgentUpdates)
            {
                CreateAgent();
            }
            this._connectDictionary = new ConnectDictionary(this.FncStoragePath);
        }       

        /// <summary>
        /// SesuConnect constructor.
        /// </summary>
        /// <param name="storagePath">in order to use sesu connect in casecloud solution. Can't skip Windows Agent Updates for Cloudcase Sesu Connect.</param>
        public SesuConnect(DirectoryInfo storagePath)
        {
            FncStoragePath = storagePath;
            if (!FncStoragePath.Exists)
            {
                Directory.CreateDirectory(FncStoragePath.FullName);
            }
            _connectClient = GetInformationIConnect();
            this._connectDictionary = new ConnectDictionary(this.FncStoragePath);
            CreateAgent();
        }

        private static IConnect GetInformationIConnect()
        {
            try
            {
                return ConnectFactory.GetConnect(IdentityClient.IdentityData, Constants.FncStoragePath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public SesuConnect() : this(new DirectoryInfo(Constants.FncStoragePath))
        {

        }

        private void CreateAgent()
        {
        }

        /// <summary>
        /// True to skip the MultiPlatform Updates Server interrogation in order to return the list of updates, false otherwise. Default value is false.
        /// </summary>
        public bool SkipMultiPlatformUpdates { get; private set; }

        /// <summary>
        /// True to skip the Windows Agent Updates Server interrogation in order to return the list of updates, false otherwise. Default value is false.
        /// </summary>
        public bool SkipWindowsAgentUpdates { get; private set; }

        /// <summary>
        /// Get Current SESU version
        /// </summary>
        public string Version
        {
            get
            {
                if (_connectClient == null)
                {
                    return "Version could not be retrieved";
                }
                return _connectClient.Version;                
            }
        }
        /// <summary>
        /// Get the Id assigned to the instance of SESU.
        /// </summary>
        public string ClientId
        {
            get
            {
                if (_connectClient == null)
                    return "Client Id could not be retrieved";
                return _connectClient.ClientId;
            }
        }

        /// <summary>
        /// Get Windows_Agent storage path
        /// </summary>
        public string StoragePath
        {
            get
            {
                if (_connectClient == null)
                    return "Storage Path could not be retrieved";
                return _connectClient.StoragePath;
            }
        }

        #region Implementing IDisposable
        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private static readonly System.Collections.Generic.Dictionary<Guid, object> LockObjects = new System.Collections.Generic.Dictionary<Guid, object>();

        /// <summary>
        /// Get a collection of updates.
        /// </summary>
        /// <param name="productCode">The productCode as a System.Guid must be obtained from XML auto-generated file</param>
        /// <param name="productVersion">The product Version</param>
        /// <returns>Collection of ISesuUpdate</returns>
        public Collection<ISesuUpdate> GetUpdates(Guid productCode, string productVersion)
        {
            return this.GetUpdates(productCode, productVersion, NotificationServer.Production, new CultureInfo(DefaultLcid), Platform.DetectAutomatically);
        }

        public Collection<ISesuUpdate> GetUpdates(Guid productCode, string productVersion, NotificationServer notificationServer)
        {
            return this.GetUpdates(productCode, productVersion, notificationServer, new CultureInfo(DefaultLcid), Platform.DetectAutomatically);
        }

        public Collection<ISesuUpdate> GetUpdates(Guid productCode, string productVersion, NotificationServer notificationServer, CultureInfo cultureInfo)
        {
            return this.GetUpdates(productCode, productVersion, notificationServer, cultureInfo, Platform.DetectAutomatically);
        }

        /// <summary>
        /// Get a collection of updates.
        /// </summary>
        /// <param name="productCode">The productCode as a System.Guid must be obtained from XML auto-generated file</param>
        /// <param name="productVersion">The product Version</param>
        /// <param name="notificationServer">Preproduction if testing of PP IT extranet server is required, Production else and normally</param>
        /// <param name="cultureInfo">The culture of the product when we are requesting for (for instance can be used with FR-fr for example)</param>
        /// <param name="platform">The product platform id</param>        
        /// <returns>Collection of ISesuUpdate</returns>
        /// <exception cref="NoConnectionException">Error occurred while connecting to SESU update server. Check your network availability.</exception>
        /// <exception cref="InvalidProductCodeException">Product code not recognized by update server or not existing.</exception>
        /// <exception cref="InvalidProductVersionException">Product version not recognized by update server or not existing for this product code.</exception>
        /// <exception cref="UnknownSesuException">Unknown exception.</exception>
        /// <exception cref="NotSupportedCultureException">Culture sent to SESU server not supported.</exception>
        public Collection<ISesuUpdate> GetUpdates(Guid productCode, string productVersion, NotificationServer notificationServer, CultureInfo cultureInfo, Platform platform)
        {
            var formattedProductCode = productCode.ToString("B").ToUpper(CultureInfo.InvariantCulture);
            var formattedProductVersion = GetVersion(productVersion);
            var formattedProductLanguage = GetCulture(cultureInfo);
            var formattedProductPlatform = GetPlatform(platform);
            var notificationServerUrl = GetServerUrl(notificationServer);

            if (notificationServerUrl.Equals("MOCKUP", StringComparison.InvariantCultureIgnoreCase))
                return MockupUpdate.GetUpdates(productCode, productVersion);

            var updates = new Collection<ISesuUpdate>();

            object lockObject;

            lock (LockObjects)
            {
                if (LockObjects.ContainsKey(productCode))
                {
                    lockObject = LockObjects[productCode];
                }
                else
                {
                    lockObject = new object();
                    LockObjects.Add(productCode, lockObject);
                }
            }

            try
            {
                lock (lockObject)
                {
                    if (!this.SkipMultiPlatformUpdates)
                    {
                        try
                        {
                            updates = this.RetrieveMultiPlatformUpdates(
                                formattedProductCode,
                                formattedProductVersion,
                                formattedProductLanguage,
                                formattedProductPlatform,
                                notificationServer);
                        }
                        catch (Exception exc)
                        {
                            Logger.Error("exception caught when calling RetrieveMultiPlatformUpdates: type=" + exc.GetType()+ ", msg=" + exc.Message);
                            // The issue could have been for instance because WindowsAgent plugin was not yet updated, ignore and continue
                            // otherwise we would end in a loop of errors on next launch (since Windows Agent can no longer self update)
                            if (!exc.Message.Contains("Provided data exceeds maximum size allowed") && 
                                !exc.Message.Contains("The size of provided data is incorrect"))
                            {
                                throw;
                            }
                        }
                    }
                    Logger.Info("GetUpdates: result count after RetrieveMultiPlatformUpdates is " + updates.Count);
                }
            }
            catch (ServerErrorResponseException exc)
            {
                if (exc.StatusInformation != null)
                {
                    foreach (var statusInformation in exc.StatusInformation)
                    {
                        switch (statusInformation.Code)
                        {
                                // The Product Version was not referenced
                            case MessageStatusCode.ServerInvalidProductVersion:
                                throw new InvalidProductVersionException(productCode, productVersion, exc);
                                // The product code was not referenced
                            case MessageStatusCode.ServerInvalidProductCode:
                                throw new InvalidProductCodeException(productCode, exc);
                            case MessageStatusCode.ServerNotSupportedLanguage:
                                throw new NotSupportedCultureException(cultureInfo, exc);
                            default:
                                throw new UnknownSesuException(exc);
                        }
                    }
                }

                // Normally we should never get here
                throw new UnknownSesuException(exc);
            }
            catch (ServerResponseException exc)
            {
                Logger.Error(exc.Message);
                // The message send indicating not connected
                throw new NoConnectionException(GetServerUrl(notificationServer), exc);
            }
            catch (InvalidProductLanguageException exc)
            {
                var errorCode = exc.ErrorCode;
                // Invalid Product Language
                if (errorCode == ErrorCode.Err_InvalidProductLanguage)
                    throw new NotSupportedCultureException(cultureInfo, exc);

                throw new UnknownSesuException(exc);
            }
            catch (ExternalCommException exc)
            {
                Logger.Error("ExternalCommException caught" + exc.Message);
                if (exc.Message.Contains("Timeout on connection to server"))
                    throw new NoConnectionException(GetServerUrl(notificationServer), exc);
                throw new UnknownSesuException(exc);
            }
            catch (COMException exc)
            {
                Logger.Error("COMException caught, Message=" + exc.Message);
                var relativeErrorNumber = (int)(exc.ErrorCode - HResultBaseError);
                var errorMsg = string.Format("ErrorCode=0x{0:x}, relativeErrorNumber={1}", exc.ErrorCode, relativeErrorNumber);
                Logger.Error(errorMsg);
                switch (relativeErrorNumber)
                {
                    case ErrorInvalidProductCode:
                        Logger.Error("error means: product not registered at FNC server");
                        if (updates.Count == 0)
                            throw new InvalidProductCodeException(productCode, exc);
                        break;
                    case ErrorInvalidVersion:
                        Logger.Error("error means: version not registered at FNC server");
                        if (updates.Count == 0)
                            throw new InvalidProductVersionException(productCode, productVersion, exc);
                        break;
                    case ErrorInvalidPackageSignature: // invalid signature
                        Logger.Error("error means: FNC server digitally signed its response with an untrusted certificate");
                        throw new UnknownSesuException(exc);
                    default:
                        throw new UnknownSesuException(exc);
                }
            }

            return updates;
        }

        private Collection<ISesuUpdate> RetrieveMultiPlatformUpdates(string formattedProductCode,
                                                                     string formattedProductVersion,
                                                                     string formattedProductLanguage,
                                                                     string formattedProductPlatform,
                                                                     NotificationServer notificationServer)
        {
            IConnect connectClient;
            try
            {
                connectClient = this._connectDictionary.GetIConnect(new Guid(formattedProductCode), formattedProductVersion, formattedProductLanguage);
            }
            catch (PublicConnectException exc)
            {
                Logger.Error("IConnect could not be created.");
                Logger.Error(exc.Message);
                Logger.Error("Code from FlxException: " + exc.Code);
                if ((int)exc.ErrorCode == NoMacAddressErrorCode)
                {
                    Logger.Error("This device is not supported because there is no MAC address available");                   
                    throw new NoConnectionException(GetServerUrl(NotificationServer.FromRegistry), exc);
                }
                throw new UnknownSesuException(exc);
            }

            IProduct product;
            //if we didn't find the node we will add it, because we need to register it.
            if (connectClient.GetProduct(formattedProductCode) == null)
            {
                product = connectClient.RegisterProduct(formattedProductCode,
                                                        formattedProductVersion,
                                                        formattedProductLanguage,
                                                        formattedProductPlatform);
            }
            else
            {
                product = (connectClient.GetProduct(formattedProductCode));
            }

            //we need to override the notification server, in case we have chosen the Pre-production in the app event args.
            product.NotificationServer = GetServerUrl(notificationServer);
            product.Comm.ProxyUseDefaultCredentials = true;
            var notifications = product.NotificationCollectionCreate(true);
            var sesuList = new Collection<ISesuUpdate>();
            foreach (var notification in notifications)
            {
                if (notification is INotificationUpdate)
                {
                    sesuList.Add(new MultiPlatformUpdate((INotificationUpdate)notification, this, notificationServer));
                }
            }
            
            return sesuList;
        }

        private static string GetCulture(CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException("cultureInfo", "cultureInfo cannot be null");
            return cultureInfo.LCID.ToString(CultureInfo.InvariantCulture);
        }

        private static string GetVersion(string productVersion)
        {
            if (productVersion == null)
                throw new ArgumentNullException("productVersion", "productVersion cannot be null");
            return productVersion;
        }

        public static string GetServerUrl(NotificationServer notificationServer)
        {
            var notificationServerUrl = ProductionServerUrl;
            switch (notificationServer)
            {
                case NotificationServer.Production:
                    break;
                case NotificationServer.Preproduction:
                    notificationServerUrl = PreproductionServerUrl;
                    break;
                case NotificationServer.FromRegistry:
                    try
                    {
                        using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                        {
                            using (var swKey = hklm.OpenSubKey(@"Software\JaldeMex\Software Update\", false))
                            {
                                if (swKey != null)
                                {
                                    notificationServerUrl = swKey.GetValue("ServerURL", ProductionServerUrl).ToString();
                                }
                            }
                        }
                    }
                    catch (SecurityException exc)
                    {
                        Logger.Error("Security Exception when reading registry in GetServer, now working with PROD");
                        Logger.Error("Exception message was " + exc.Message);
                        notificationServerUrl = ProductionServerUrl;
                    }
                    catch (Exception exc)
                    {
                        Logger.Error("Exception when reading registry in GetServer, now working with PROD");
                        Logger.Error("Exception type = " + exc.GetType() + ", message = " + exc.Message);
                        notificationServerUrl = ProductionServerUrl;
                    }
                    break;
                default:
                    notificationServerUrl = ProductionServerUrl;
                    break;
            }
            return notificationServerUrl;
        }

        private static string GetPlatform(Platform platform)
        {
            switch (platform)
            {
                case Platform.Windows32Bit:
                    return "win32";
                case Platform.Windows64Bit:
                    return "win64";
                case Platform.DetectAutomatically:
                    return null;
            }

            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing && _connectClient != null)
            {
                _connectClient = null;
            }

            _disposed = true;
        }

        #region private properties
        private IConnect _connectClient;
        private bool _disposed;
        #endregion
    }
}
