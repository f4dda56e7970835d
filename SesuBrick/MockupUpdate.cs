/*
 * Supplies canned update descriptions and a simulated download, so the update workflow can run
 * without a real server. GetUpdates chooses a fixed set of update suffixes for each product code
 * and version. It builds one MockupUpdate per suffix and wraps each in a MultiPlatformUpdate that
 * shares a static connection created on that call. The constructor derives the text fields, id,
 * size and download URL from the product code and suffix, and the explicit interface members
 * mostly return those fields. Download reports staged progress through the status delegate, paced
 * by a registry speed factor, and then writes a file of filler bytes.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using VelriVia;
using Microsoft.Win32;

namespace JaldeMex.SesuBrick
{
    #region MockupUpdate Class

    /// <summary>
    /// All members are explicit interface implementations, so they are reached only through
    /// INotification or INotificationUpdate references. Several members throw NotSupportedException
    /// and must not be read by callers of this class.
    /// </summary>
    internal class MockupUpdate : INotificationUpdate, IDisposable
    {
        #region nested types

        /// <summary>
        /// Thrown by Download when the status delegate answers PAUSE, after a DOWNLOAD_FAIL stage
        /// has been reported.
        /// </summary>
        [Serializable]
        public class MockupDownloadCanceledException : Exception
        {
            public MockupDownloadCanceledException(string message)
                : base(message)
            {
            }
        }

        #endregion nested types

        #region members

        /// <summary>
        /// Replaced on every GetUpdates call and shared by all wrappers built in that call; Dispose
        /// on any instance disposes and clears it.
        /// </summary>
        private static SesuConnect _connect;

        // Fields related to downloading
        private FileStream _stream;

        /// <summary>
        /// Advanced by every constructor call, starting at 100, but its value is kept as the id
        /// only for product codes outside the three known ones.
        /// </summary>
        private static int _nextId = 100;
        private bool _hidden;
        private int _id;
        private bool _authorizationRequired;
        private bool _downloadPaused;
        private bool _elevationRequired;
        private object _userData;

        /// <summary>
        /// Defaults; the constructor overwrites most of them, while expiration date, callout URL,
        /// local directory and secondary URL always keep these values.
        /// </summary>
        private String _additionalInfoURL = "http://www.google.com";
        private DateTime _availabilityDate = new DateTime(2015, 6, 1);
        private String _description = "this is the description of an update ...";
        private DateTime _expirationDate = new DateTime(2050, 1, 1);
        private Guid _productCode = default(Guid);
        private String _productDisplayName = "Display name";
        private String _productName = "_ MyProduct";
        private String _productVersion = "V1.0";
        private SecurityType _securityType = SecurityType.NotSigned;
        private NotificationSeverity _severity = NotificationSeverity.IMPORTANT;
        private String _title = "Update Title";
        private String _additionalInstallInstructions = "this are additional install instructions";
        private String _calloutURL = "CalloutUrl";
        /// <summary>
        /// Kept by the XX suffix update, which has no numeric suffix to derive a size from; numeric
        /// suffixes replace it.
        /// </summary>
        private long _downloadSize = 123456789L;
        private String _downloadURL = "DownloadUrl";
        private String _localDirectory = "LocalDirectory";
        private NotificationPackageType _notificationPackageType = NotificationPackageType.SINGLEFILE;
        private String _secondaryURL = "SecondaryUrl";

        #endregion members

        #region ctor

        /// <summary>
        /// Constructs a new mockup update description for the given product.
        /// </summary>
        /// <param name="productCode">Guid of product to get mockup update description for</param>
        /// <param name="productVersion">version of product to get mockup update description for</param>
        /// <param name="updateSuffix">number that is put to the end of product name and product version,
        /// to make mockup update descriptions different from each other, i.e. _Product1 V1.0_TestFile2.tst</param>
        public MockupUpdate(Guid productCode, String productVersion, String updateSuffix)
        {

            // create different ids to mox different updates with different id
            int newId = _nextId++;
            // for FLM
            if (productCode == Constants.ProductCodeFLM)
            {
                // Each known product code fixes the name and a base id that replaces the counter
                // value; the counter has already advanced regardless.
                _productName = "JaldeMex Floating License Manager (MP)";
                newId = 99900;
            }
                // for Gui Unit Test Product 1
            else if (productCode == Constants.ProductCodeGuiUnitTestProduct1)
            {
                _productName = "SESU_GUI_UT_Product1";
                newId = 99910;
            }
                // for Unit test product 1
            else if (productCode == Constants.ProductCodeUnitTestProduct1)
            {
                _productName = Constants.ProductNameUnitTestProduct1;
                newId = 99920;
            }
            else
            {
                // Unknown products keep the counter value as base id, so their ids depend on how
                // many updates were constructed before.
                _productName = "Unknown_Product";
            }

            // for FLM, only update 2015_01 should be available as mockup
            if (productCode == Constants.ProductCodeFLM && 
                productVersion.Equals("1.6.0.0", StringComparison.InvariantCultureIgnoreCase) && 
                updateSuffix.Equals("2015_01", StringComparison.InvariantCultureIgnoreCase) )
            {
                // Reached only when code, version and suffix all match (version and suffix
                // ignoring case); the id is the base 99900 with no suffix offset.
                _productCode = productCode;
                _productVersion = productVersion;
                _productDisplayName = _productName + " V" + productVersion;

                this._title = "SWLic_2015_01 (Security Update for JaldeMex Floating License Manager)";
                this._additionalInstallInstructions = "You must have admin rights to execute this Update.";


                this._additionalInfoURL = "https://www.update.jaldemex.example/download//SystemConsistency/SWLic/2014_01_Security_FLM/ReleaseNotes_Update_SWLic_2014_01.pdf";
                this._description = "This update is fixing an \"unquoted service path\" vulnerability in one of the services used by JaldeMex Floating License Manager.";
                this._downloadURL = "https://www.update.jaldemex.example/download//SystemConsistency/SWLic/2014_01_Security_FLM/FixUnquotedServicePathForFLM.exe";
                this._downloadSize = 27384;

                this._availabilityDate = new DateTime(2015, 7, 1);
                this._securityType = SecurityType.NotSigned;
                this._severity = NotificationSeverity.CRITICAL;
                this._notificationPackageType = NotificationPackageType.SINGLEFILE;
                this._id = newId;

                // Returning here keeps the suffix-derived values below from overwriting the fields
                // just set.
                return;
            }


            // Generic path: text fields are built from name, "_Update" and suffix, e.g. name
            // Unknown_Product with suffix 02 gives the title Unknown_Product_Update02_Title and
            // the display name Unknown_Product V plus the version.
            _productCode = productCode;
            _productVersion = productVersion;
            _productDisplayName = _productName + " V" + productVersion;
            String test = _productName + "_Update" + updateSuffix;

            _title = test + "_Title";
            _additionalInstallInstructions = test + "_InstallationInstruction";
            _additionalInfoURL = "http://" + test + "_AdditionalInformationUrl";
            _description = test + "_Description";
            _downloadURL = "https://www.update.jaldemex.example/download" +
                "/SystemConsistency/SoftwareUpdate/SESU_131/SESU_V131_sfx.exe";

            // fill dates, size, security type and severity type from update suffix
            if (updateSuffix.Contains("XX"))
            {
                // The XX update is signed, critical and of file-sync type; it keeps the default
                // download size and the generic download URL, and its id is the unshifted base.
                _availabilityDate = new DateTime(2015, 1, 1);
                _securityType = SecurityType.Signed;
                _severity = NotificationSeverity.CRITICAL;
                _notificationPackageType = NotificationPackageType.FILESYNC;
                _id = newId;
            }
            else
            {
                // The TryParse result is ignored, so a non-numeric suffix leaves 0. Example:
                // suffix 02 gives 2, so the availability day of month is 2, the size is 2 * 111 *
                // 1024 = 227328 bytes, the URL ends in TestFile02.tst, and the id is base + 2,
                // e.g. 99922 for ProductCodeUnitTestProduct1.
                int updateNumber = 0;
                Int32.TryParse(updateSuffix, out updateNumber);
                _availabilityDate = new DateTime(2015, 5, updateNumber);
                _securityType = SecurityType.NotSigned;
                _severity = NotificationSeverity.IMPORTANT;
                _notificationPackageType = NotificationPackageType.SINGLEFILE;
                _downloadSize = updateNumber * 111 * 1024;
                _downloadURL = "https://www.update.jaldemex.example/download" +
                    "/_Test/SESU_Test/UnitTest/TestFile" + updateSuffix + ".tst";
                _id = newId + updateNumber;
            }
        } // MockupUpdate ctor updateDescription

        #endregion ctor

        #region INotification

        String INotification.AdditionalInfoURL
        {
            get { return _additionalInfoURL; }
        }

        String INotification.AvailabilityDate
        {
            // ToShortDateString uses the current culture, so the text format changes with the
            // machine's culture settings.
            get { return _availabilityDate.ToShortDateString(); }
        }

        String INotification.Category
        {
            get { return "category"; }
        }

        String INotification.CompanyLogo
        {
            get { return "JaldeMex"; }
        }

        String INotification.Description
        {
            get { return _description; }
        }

        String INotification.ExpirationDate
        {
            get { return _expirationDate.ToShortDateString(); }
        }

        Boolean INotification.Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        String INotification.ID
        {
            // Invariant formatting keeps the id a plain digit string such as 99922 on every
            // culture.
            get { return _id.ToString(CultureInfo.InvariantCulture); }
        }

        UInt32 INotification.Index
        {
            // Not supplied by the mockup; any read throws.
            get { throw new NotSupportedException(); }
        }

        String INotification.ProductCode
        {
            // Guid.ToString() gives the hyphenated 32-hex-digit form, which is wrapped in braces
            // here.
            get { return "{" + _productCode.ToString() + "}"; }
        }

        String INotification.ProductDisplayName
        {
            get { return _productDisplayName; }
        }

        String INotification.ProductLogo
        {
            get { return "Logo"; }
        }

        String INotification.ProductName
        {
            get { return _productName; }
        }

        String INotification.ProductVersion
        {
            get { return _productVersion; }
        }

        String INotification.PublicKey
        {
            get { throw new NotSupportedException(); }
        }

        String INotification.SecurityType
        {
            get { return _securityType.ToString(); }
        }

        void INotification.SendStatusMessage(NotificationStatusType statusType, UInt32 errorType)
        {
            // Only logs the stage; errorType is ignored.
            Logger.Info("SendStatusMessage called, statusType=" + statusType.ToString());
        }

        NotificationSeverity INotification.Severity
        {
            get { return _severity; }
        }

        String INotification.Title
        {
            get { return _title; }
        }

        #endregion INotification

        #region INotificationUpdate

        String INotificationUpdate.AdditionalInstallInstructions
        {
            get { return _additionalInstallInstructions; }
        }

        String INotificationUpdate.AuthenticationFailureMessage
        {
            get { throw new NotSupportedException(); }
        }

        String INotificationUpdate.AuthenticationInformationURL
        {
            get { throw new NotSupportedException(); }
        }

        String INotificationUpdate.AuthenticationQuestion
        {
            get { throw new NotSupportedException(); }
        }

        Boolean INotificationUpdate.AuthorizationRequired
        {
            get { return _authorizationRequired; }
        }

        String INotificationUpdate.CalloutURL
        {
            get { return _calloutURL; }
        }

        String INotificationUpdate.CommandLine
        {
            get { throw new NotSupportedException(); }
        }

        String INotificationUpdate.DataLocation
        {
            get { throw new NotSupportedException(); }
        }

        Boolean INotificationUpdate.DownloadPaused
        {
            get { return _downloadPaused; }
        }

        Int64 INotificationUpdate.DownloadSize
        {
            get { return _downloadSize; }
        }

        String INotificationUpdate.DownloadURL
        {
            get { return _downloadURL; }
        }

        Boolean INotificationUpdate.ElevationRequired
        {
            get { return _elevationRequired; }
        }

        String INotificationUpdate.LocalDirectory
        {
            get { return _localDirectory; }
        }

        NotificationPackageType INotificationUpdate.PackageType
        {
            get { return _notificationPackageType; }
        }
        NotificationDownloadType INotificationUpdate.DownloadType
        {
            // Every mockup update reports the same download type.
            get { return NotificationDownloadType.PRESENT_FIRST; }
        }

        /// <summary>
        /// Runs in four phases: a DOWNLOAD_START report, twenty DOWNLOADING reports with random
        /// pauses, opening the target file with retries, and writing _downloadSize filler bytes
        /// before DOWNLOAD_END. The comm argument is not used. With a null delegate the progress
        /// loop is skipped and no stages are reported, but the file is still written.
        /// </summary>
        void INotificationUpdate.Download(String targetFolderPath, String targetFileName, UpdateStatusDelegate statusDelegate, IComm comm)
        {
            long totalSize = _downloadSize;

            if (String.IsNullOrEmpty(targetFileName))
            {
                // Derives the file name from the last URL segment, e.g. TestFile02.tst; a URL
                // without a slash or ending in one falls back to a fixed name.
                int lastSlashPos = _downloadURL.LastIndexOf("/", StringComparison.InvariantCultureIgnoreCase);
                if (lastSlashPos >= 0 && _downloadURL.Length > lastSlashPos + 1)
                    targetFileName = _downloadURL.Substring(lastSlashPos + 1);
                else
                    targetFileName = "unknown_filename.exe";
            }

            if (statusDelegate != null)
                statusDelegate(NotificationUpdateStage.DOWNLOAD_START, 0, totalSize, this, null);

            // make sure that we have a "DOWNLOAD START" stage for at least 50 ms
            System.Threading.Thread.Sleep(50);
            // for the following download loop
            Random randomBetween = new Random((Int32)DateTime.Now.Ticks & 0x0000FFFF);

            // Speed factor that divides the pause bounds below; larger values make the simulated
            // download faster.
            double mockupDownloadspeed = 1.0;
            String mockupDownloadspeedString = GetMockupDownloadSpeedFromRegistry();
            // Parsed with the current culture, so the registry text must use that culture's
            // decimal separator to succeed on the first attempt.
            bool resultTryParse = Double.TryParse(mockupDownloadspeedString, out mockupDownloadspeed);
            if(resultTryParse == false)
            {
                // The decimal separator in 'mockupDownloadspeedString' must not be the same as 
                // the culture has by default (TryParseString just recognizes the the culture's default decimal separator)
                // if we have a '.' replace it by ',' otherwise vice versa
                if (mockupDownloadspeedString.Contains("."))
                    mockupDownloadspeedString = mockupDownloadspeedString.Replace(".", ",");
                else if (mockupDownloadspeedString.Contains(","))
                    mockupDownloadspeedString = mockupDownloadspeedString.Replace(",", ".");

                // Second and last attempt, with '.' and ',' swapped; its result is not checked.
                Double.TryParse(mockupDownloadspeedString, out mockupDownloadspeed);
            }

            // Pause bounds per step are 10/speed and 90/speed ms, floored at 1 and 2 ms. Speed 1
            // gives 10..89 ms (Next excludes the upper bound), about one second over 20 steps;
            // speed 50 gives bounds 1 and 2, so every pause is 1 ms.
            int minSleepMilliSeconds = (int)(10.0 / mockupDownloadspeed);
            if (minSleepMilliSeconds < 1)
                minSleepMilliSeconds = 1;
            int maxSleepMilliSeconds = (int)(90.0 / mockupDownloadspeed);
            if (maxSleepMilliSeconds < 2)
                maxSleepMilliSeconds = 2;

            // Loop is simulating download
            for (int update = 0; update < 20 && statusDelegate != null; ++update)
            {
                // Cumulative bytes reported, in twentieths of the total; e.g. a total of 227328
                // gives 11366 on the first step and exactly 227328 on the last.
                long downloadedSize = ((update + 1) * totalSize) / 20;

                // The delegate's answer is checked on each step; PAUSE is treated as a cancel,
                // because resuming is not supported.
                NotificationUpdateStatus retValue = statusDelegate(NotificationUpdateStage.DOWNLOADING, 
                    downloadedSize, totalSize, this, null);
                // stop download if the status delegate asked to pause it
                if (retValue == NotificationUpdateStatus.PAUSE)
                {
                    // send "DOWNLOADFAILED" Notification stage
                    statusDelegate(NotificationUpdateStage.DOWNLOAD_FAIL, downloadedSize, totalSize, this, null);
                    // throw exception because downloaded has been cancelled
                    MockupDownloadCanceledException mockupDownloadCanceledException = 
                        new MockupDownloadCanceledException("Download cancelled by user");
                    // Leaves before any directory or file is created, so a canceled download
                    // leaves nothing on disk.
                    throw mockupDownloadCanceledException;
                }

                // if download is not canceled sleep  arbitrary time in seconds to see download indicator
                System.Threading.Thread.Sleep(randomBetween.Next(minSleepMilliSeconds, maxSleepMilliSeconds));
            }

            // create local folder if it does not exist
            if (! Directory.Exists(targetFolderPath))
            {
                // CreateDirectory also creates any missing parent folders of the path.
                Logger.Info("targetFolderPath '" + targetFolderPath + "'does not exist, trying to create it ...");
                Directory.CreateDirectory(targetFolderPath);
            }
            // create full trarget path
            String targetFilePath = Path.Combine(targetFolderPath, targetFileName);

            // Reset so the null check after the loop reflects only this call, not a stream from an
            // earlier download.
            _stream = null;
            Exception latestFileException = null;
            // Up to 100 attempts, 500 ms apart (about 50 seconds at most), retried only on
            // IOException; other exceptions escape to the caller. FileMode.Create truncates an
            // existing file, and FileShare.Read lets others read it meanwhile.
            for (int tryCount = 0; tryCount < 100; ++tryCount)
            {
                try
                {
                    // create a target file to write some data on it
                    _stream = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
                }
                catch (IOException ioEx)
                {
                    Logger.Error("IOException caught when opening file for write, message=" + ioEx.Message);
                    latestFileException = ioEx;
                    // wait 0.5 sec before trying to open the file again
                    System.Threading.Thread.Sleep(500);
                    continue;
                }
                // Leaves the retry loop once the stream is open.
                break;
            }

            // All attempts failed: the last IOException goes to the delegate and no DOWNLOAD_END
            // is sent.
            if (_stream == null)
            {
                // if we could not open the target file 100 times, then we send a DOWNLOADFAILED notification
                if (statusDelegate != null)
                    statusDelegate(NotificationUpdateStage.DOWNLOAD_FAIL, 0, totalSize, this, latestFileException);
                return;
            }
            try
            {
                // write  _downloadSize bytes of an 'A'
                for (long i = 0; i < _downloadSize; i++)
                {
                    // Writes one byte at a time, so the file length equals _downloadSize, e.g.
                    // 227328 bytes of 'A'; FileStream buffering groups the writes.
                    _stream.WriteByte((byte) 'A');
                }
                _stream.Close();
            }
            catch (Exception ex)
            {
                // Write failures are printed to the console and also reported as DOWNLOAD_FAIL
                // with the exception.
                System.Console.WriteLine("Exception when writing the file, " + ex.Message);
                if (statusDelegate != null)
                    statusDelegate(NotificationUpdateStage.DOWNLOAD_FAIL, 0, totalSize, this, ex);
            }
            // Reached both after a complete write and after a write failure reported above.
            if (statusDelegate != null)
                statusDelegate(NotificationUpdateStage.DOWNLOAD_END, 0, totalSize, this, null);
        }

        // search mockup download speed in registry, return "1" if not found or value is empty
        private String GetMockupDownloadSpeedFromRegistry()
        {
            // Returned unchanged when the key or the value is absent.
            String resultMockupDownloadSpeed = "1";

            // Opens the 32-bit view of the local machine hive, whatever the process bitness.
            using (RegistryKey hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (RegistryKey key = hklm32.OpenSubKey("Software\\JaldeMex\\Software Update\\", false))
                {
                    if (key != null)
                    {
                        // GetValue returns the default when the value name is missing; ToString
                        // turns a numeric registry value, such as a DWORD of 2, into "2".
                        resultMockupDownloadSpeed = key.GetValue("MockupDownloadSpeed", resultMockupDownloadSpeed).ToString();
                    }
                }
            }
            return resultMockupDownloadSpeed;
        }

        /// <summary>
        /// Overloads funnel into the four-argument Download with a null comm, which that method
        /// ignores anyway.
        /// </summary>
        void INotificationUpdate.Download(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate)
        {
            ((INotificationUpdate)this).Download(targetFolderPath, targetFileName, statusDelegate, null);
        } // Download without comm parameter

        /// <summary>
        /// Only downloads; no file is executed by the mockup.
        /// </summary>
        void INotificationUpdate.DownloadAndExecute(String targetFolderPath, String targetFileName, UpdateStatusDelegate statusDelegate, IComm comm)
        {
            ((INotificationUpdate)this).Download(targetFolderPath, targetFileName, statusDelegate, comm);
        } // DownloadAndExecute with comm parameter 

        void INotificationUpdate.DownloadAndExecute(String targetFolderPath, String targetFileName, UpdateStatusDelegate statusDelegate)
        {
            ((INotificationUpdate)this).DownloadAndExecute(targetFolderPath, targetFileName, statusDelegate, null);
        } // DownloadAndExecute without comm parameter


        /// <summary>
        /// Resume is not supported in either overload; a paused download instead ends with
        /// MockupDownloadCanceledException.
        /// </summary>
        void INotificationUpdate.ResumeDownload(UpdateStatusDelegate statusDelegate, IComm comm)
        {
            throw new NotSupportedException();
        }

        void INotificationUpdate.ResumeDownload(UpdateStatusDelegate statusDelegate)
        {
            throw new NotSupportedException();
        }

        String INotificationUpdate.SecondaryURL
        {
            get { return _secondaryURL; }
        }

        object INotificationUpdate.UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        #endregion INotificationUpdate

        #region internal methods

        /// <summary>
        /// Returns the mockup updates for a product code and version, each wrapped with the shared
        /// connection and the server read from the registry; unsupported combinations throw instead
        /// of returning an empty list.
        /// </summary>
        internal static Collection<ISesuUpdate> GetUpdates(Guid productCode, String productVersion)
        {
            // Each call replaces the static connection, which all wrappers built in this call then
            // share.
            _connect = new SesuConnect();
            NotificationServer server = NotificationServer.FromRegistry;

            Collection<ISesuUpdate> mockupNotificationUpdates = new Collection<ISesuUpdate>();
            // 4 mockup updates
            if (productCode == Constants.ProductCodeUnitTestProduct1 && productVersion.Equals(Constants.ProductVersion_1_0, StringComparison.InvariantCulture))
            {
                // update with update suffix "XX" is the update with the additional downloadable file, that can be used to test only synced files
                MockupUpdate mockupUpdate = new MockupUpdate(productCode, productVersion, "XX");
                // Ids for this product are 99920 for XX and 99921 to 99923 for suffixes 01 to 03.
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "01");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "02");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "03");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));
            }
            else if (productCode == Constants.ProductCodeUnitTestProduct1 && !productVersion.Equals("1.1", StringComparison.InvariantCulture))
            {
                // Any version other than ProductVersion_1_0 and 1.1 is rejected; 1.1 falls through
                // to the empty branch below. The comparisons are case-sensitive.
                throw new InvalidProductVersionException("product version " + productVersion + " not supported by Mockup");
            }
            else if (productCode == Constants.ProductCodeGuiUnitTestProduct1 && productVersion.Equals(Constants.ProductVersion_1_0, StringComparison.InvariantCulture))
            {
                // Ids for the GUI test product are 99911 to 99914 for suffixes 1 to 4.
                MockupUpdate mockupUpdate = new MockupUpdate(productCode, productVersion, "1");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "2");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "3");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "4");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));
            }
                // for FLM
            else if (productCode == Constants.ProductCodeFLM && productVersion.Equals("1.6.0.0", StringComparison.InvariantCulture))
            {
                // The first suffix takes the constructor's special branch with id 99900; the 01
                // suffix takes the generic path with id 99901.
                MockupUpdate mockupUpdate = new MockupUpdate(productCode, productVersion, "2015_01");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));

                mockupUpdate = new MockupUpdate(productCode, productVersion, "01");
                mockupNotificationUpdates.Add(new MultiPlatformUpdate(mockupUpdate, _connect, server));
            }
            else if (productCode == Constants.ProductCodeUnitTestProduct1)
            {
                // version 1.1 has no mockup update
            }
            else
            {
                // Reached by unknown codes and also by the GUI product or ProductCodeFLM with an
                // unsupported version, which raise the product code exception rather than the
                // version one.
                throw new InvalidProductCodeException("product code " + productCode + " not supported by Mockup");
            }
            // wait 0.2 sec to mockup async GetAllUpdatesAsync function
            System.Threading.Thread.Sleep(200);

            // Empty for ProductCodeUnitTestProduct1 version 1.1.
            return mockupNotificationUpdates;
        }


        #endregion internal

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern; suppressing finalization has effect only if a finalizer is
        /// defined.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases anything, and clearing each field makes repeated calls
        /// skip it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The connection is static, so disposing any instance releases it for every
                // wrapper built in the same GetUpdates call.
                if (_connect != null)
                {
                    _connect.Dispose();
                    _connect = null;
                }
                if (_stream != null)
                {
                    // Download closes the stream after a full write; this releases one left open
                    // by a write failure.
                    _stream.Dispose();
                    _stream = null;
                }
            }
        } // Dispose(bool disposing)

        #endregion IDisposable

    }

    #endregion MockupUpdate Class

} // namespace JaldeMex.SesuBrick
