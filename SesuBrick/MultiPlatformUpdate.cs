using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using VelriVia;

namespace JaldeMex.SesuBrick
{
    #region Update Class

    /// <summary>
    /// Update information class
    /// </summary>
    public class MultiPlatformUpdate : BaseUpdate, ISesuUpdate, ISesuNotification
    {

        #region members

        private readonly INotificationUpdate _notificationUpdate;

        private readonly SesuConnect _connect;
        private readonly NotificationServer _server;

        #endregion members

        #region ctor

        /// <summary>
        /// internal ctor that constructs a new SesuUpdate from the given notification update and the given connection. 
        /// </summary>
        /// <param name="notificationUpdate"></param>
        /// <param name="connect"></param>
        /// <param name="server"></param>
        internal MultiPlatformUpdate(INotificationUpdate notificationUpdate, SesuConnect connect, NotificationServer server)
        {
            if (connect == null)
            {
                throw new ArgumentNullException("connect");
            }

            _connect = connect;
            _server = server;
            _notificationUpdate = notificationUpdate;
            ErrorsDuringLastDownload = String.Empty;
        }

        #endregion ctor

        #region ISesuUpdate

        public String Title
        {
            get { return _notificationUpdate.Title; }
        } // Title

        public String ProductCode
        {
            get { return _notificationUpdate.ProductCode; }
        } // ProductCode

        public String ProductName
        {
            get { return _notificationUpdate.ProductName; }
        } // ProductName

        public String ProductDisplayName
        {
            get { return _notificationUpdate.ProductDisplayName; }
        } // ProductDisplayName

        public String ProductVersion
        {
            get { return _notificationUpdate.ProductVersion; }
        } // ProductVersion

        public String Id
        {
            get { return _notificationUpdate.ID; }
        } // Id

        public String Description
        {
            get { return _notificationUpdate.Description; }
        } // Description

        public SecurityType SecurityType
        {
            get
            {
                String securityType = _notificationUpdate.SecurityType;

                switch (securityType)
                {
                    case "Signed":
                        return SecurityType.Signed;
                    default:
                        return SecurityType.NotSigned;
                }
            }
        } // SecurityType

        public DateTime AvailabilityDate
        {
            get
            {
                DateTime retValue;
                try
                {
                    retValue = Convert.ToDateTime(_notificationUpdate.AvailabilityDate,
                        CultureInfo.CurrentCulture);
                }
                catch (FormatException ex)
                {
                    Logger.Error("FormatException in AvailabilityDate, Message = " + ex.Message);
                    retValue = new DateTime();
                }
                return retValue;
            }

        } // AvailabilityDate

        public String AdditionalInfoAddress
        {
            get { return _notificationUpdate.AdditionalInfoURL; }
        } // AdditionalInfoAddress

        public Uri AdditionalInfoUri
        {
            get
            {
                try
                {
                    return new Uri(_notificationUpdate.AdditionalInfoURL);
                }
                catch (ArgumentNullException ex)
                {
                    Logger.Error("ArgumentNullException in AdditionalInfoUri, Message = " + ex.Message);
                    return null;
                }
                catch (UriFormatException ex)
                {
                    Logger.Error("UriFormatException in AdditionalInfoUri, Message = " + ex.Message);
                    return null;
                }
            }
        } // AdditionalInfoUri

        public SeverityType Severity
        {
            get
            {
                switch (_notificationUpdate.Severity)
                {
                    case NotificationSeverity.CRITICAL: return SeverityType.Critical;
                    case NotificationSeverity.IMPORTANT: return SeverityType.Normal;
                    default: return SeverityType.Normal;
                }
            }
        } // Severity
        public String DownloadAddress
        {
            get { return _notificationUpdate.DownloadURL; }
        } // DownloadAddress

        public Uri DownloadUri
        {
            get
            {
                try
                {
                    return new Uri(DownloadAddress);
                }
                catch (ArgumentNullException ex)
                {
                    Logger.Error("ArgumentNullException in DownloadUrl, Message = " + ex.Message);
                    return null;
                }
                catch (UriFormatException ex)
                {
                    Logger.Error("UriFormatException in DownloadUrl, Message = " + ex.Message);
                    return null;
                }
            }
        } // DownloadUri

        public Int64 DownloadSize
        {
            get { return _notificationUpdate.DownloadSize; }
        } // DownloadSize

        public String AdditionalInstallInstructions
        {
            get { return _notificationUpdate.AdditionalInstallInstructions; }
        } // AdditionalInstallInstructions

        public UpdateType UpdateType
        {
            get
            {
                switch (_notificationUpdate.PackageType)
                {
                    case NotificationPackageType.SINGLEFILE: return UpdateType.SingleFile;
                    case NotificationPackageType.FILESYNC: return UpdateType.FileSync;
                    case NotificationPackageType.MANIFEST: return UpdateType.Manifest;
                    default: return UpdateType.Unknown;
                }
            }
        } // UpdateType
        /// <summary>
        /// An event to be raised when the download progress is updated
        /// </summary>
        public event EventHandler<DownloadProgressEventArgs> DownloadProgress;

        public StartDownloadResult StartDownload(string targetFolderPath, string targetFileName, bool withExecute = false)
        {
            return this.StartDownloadBase(targetFolderPath, targetFileName, withExecute,
                this.DownloadAddress, DownloadWorker);
        }

        /// <summary>
        /// The worker thread that performs the actual update download
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DownloadWorker(object sender, DoWorkEventArgs e)
        {
            if (!(e.Argument is DownloadContext))
                throw new ArgumentException("DownloadWorker: e.Argument is no DownloadContext");
            DownloadContext context = e.Argument as DownloadContext;
            if (context == null || context.Update == null)
                throw new ArgumentException("DownloadWorker: context.Update is null");
            Exception downloadWorkerException = null;
            MultiPlatformUpdate callingUpdate = context.Update as MultiPlatformUpdate;
            if (callingUpdate == null)
                throw new UnknownSesuException("callingUpdate was no MultiPlatformUpdate");
            try
            {
                // in this case proxy credentials are used as default credentials
                context.Comm.ProxyUseDefaultCredentials = true;
                // call download or download & execute function depending on context
                if (context.WithExecute == true)
                {
                    // call Download and Execute
                    callingUpdate._notificationUpdate.DownloadAndExecute(context.TargetFolderPath, context.TargetFileName,
                        callingUpdate.DownloadDelegate, context.Comm);
                }
                else
                {
                    // call Download only
                    callingUpdate._notificationUpdate.Download(context.TargetFolderPath, context.TargetFileName,
                        callingUpdate.DownloadDelegate, context.Comm);
                }
            }
            catch (Exception ex)// if UpdateResult() has not been called, we throw event for exception
            {
                callingUpdate.ErrorsDuringLastDownload = "DownloadWorker: exception received, type=" +
                    ex.GetType() + ", message=" + ex.Message;
                Logger.Error(callingUpdate.ErrorsDuringLastDownload);
                downloadWorkerException = ex;

            }
            // this is the last event before DownloadWorker ends and download has finished
            if (downloadWorkerException != null && callingUpdate.DownloadProgress != null)
            {
                DownloadProgressEventArgs downloadProgressEventArgs =
                    new DownloadProgressEventArgs(DownloadStage.WORKER_EXCEPTION, -1, -1, downloadWorkerException);
                callingUpdate.DownloadProgress(callingUpdate, downloadProgressEventArgs);

            }
            if (callingUpdate.DownloadProgress != null)
            {
                DownloadProgressEventArgs downloadProgressEventArgs =
                    new DownloadProgressEventArgs(DownloadStage.WORKER_ENDING, -1, -1, null);
                // if _cancelDownload is set to true, then set Stage to WORKER_DOWNLOAD_CANCELLED
                if (callingUpdate._cancelDownload)
                {
                    downloadProgressEventArgs.Stage = DownloadStage.WORKER_DOWNLOAD_CANCELLED;
                    // reset _cancelDownload after we have used it for stage canceled
                    callingUpdate._cancelDownload = false;
                }
                callingUpdate.DownloadProgress(callingUpdate, downloadProgressEventArgs);
            }
            Logger.Info("DownloadWorker ends for update " + callingUpdate.Title);

            // synchronize the remove operation
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(StartDownloadLock, ref lockWasTaken);
                // unregister from DownloadWorker event
                context.Worker.DoWork -= DownloadWorker;
                // note: the update object gets removed from the Contexts map in the UpdateResult function
                // only remove the reference to the calling update
                context.Update = null;
            }
            finally
            {
                if (lockWasTaken)
                    Monitor.Exit(StartDownloadLock);
            }
            return;
        }

        /// <summary>
        /// The callback that is called from INotificationUpdate.Download()
        /// It collects the download progress updates and forwards them to its own client.
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="currentSize"></param>
        /// <param name="totalSize"></param>
        /// <param name="update"></param>
        /// <param name="exc"></param>
        /// <returns></returns>
        private NotificationUpdateStatus DownloadDelegate(NotificationUpdateStage stage, Int64 currentSize, Int64 totalSize, 
            INotificationUpdate update, Exception exc)
        {
            if (update == null)
            {
                ErrorsDuringLastDownload = "DownloadDelegate: update is null"; 
                throw new ArgumentException(ErrorsDuringLastDownload);
            }
                
            // check the ID of the update that we receive from the call
            if (update.ID != Id)
            {
                ErrorsDuringLastDownload = String.Format(
                    "DownloadDelegate: this.Id={0} != update.ID={1}, stage={2}, DownloadContexts.Count={3}",
                    this.Id, update.ID, stage, BaseUpdate.DownloadContexts.Count);
                throw new UnknownSesuException(ErrorsDuringLastDownload);
            }

            // don't log event containing current download size, to get rid of all those log messages
            if (stage != NotificationUpdateStage.DOWNLOADING)
            {
                string logString = String.Format("DownloadDelegate: stage={0} for update id={1}, title={2}, currentSize={3}, totalSize={4}, exc={5}",
                    stage, update.ID, update.Title, currentSize, totalSize, exc);
                Logger.Info(logString);
            }

            if (stage == NotificationUpdateStage.DOWNLOAD_FAIL)
            {
                ErrorsDuringLastDownload = "DownloadDelegate: stage was DOWNLOAD_FAIL";
            }
            if (exc != null)
            {
                ErrorsDuringLastDownload = "DownloadDelegate: exception occurred, message was " + exc.Message;
            }

            DownloadStage convertedDownloadStage = (DownloadStage)stage;

            DownloadProgressEventArgs downloadProgressEventArgs =
                new DownloadProgressEventArgs(convertedDownloadStage, currentSize, totalSize, exc);
            if (DownloadProgress != null)
            {
                DownloadProgress(this, downloadProgressEventArgs);
            }

            // if _cancelDownload is true, send result CANCEL back to the client library, 
            // which means pause the download on the service side
            // if one or more events have been started simultaneously, we need some more events with CANCEL result to pause download on service side
            if (_cancelDownload )
            {
                Logger.Info("DownloadDelegate: _cancelDownload is true, stage is " + stage);
            }
            if( _cancelDownload)
                return NotificationUpdateStatus.CANCEL;
            return NotificationUpdateStatus.CONTINUE;
        }
        #endregion ISesuUpdate
    }

    #endregion Update Class
} // namespace JaldeMex.SesuBrick
