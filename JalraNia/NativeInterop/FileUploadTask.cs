/*
 * Runs one file upload as a task that a task manager or a direct caller can drive. ExecuteWith
 * checks the product and local file, clones and merges the options, and opens an UploadSession
 * that registers the upload and supplies a transaction id, an overwrite policy and a notification
 * server. It then builds a server path, uploads to the configured server, the notification server
 * or both, and finishes the session. State, exception and progress live in fields shared by every
 * step. Each status change goes to the StatusChanged event and the task manager, and their answer
 * can cancel or pause the task.
 */
namespace NativeInterop {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using ErrorMessages;
    using VelriVia;

    internal sealed class FileUploadTask : IFileUploadTask, ITask, IFileUploadOptions, ErrorMessages.ITaskObserver
    {
        private IClientContext context;
        private TaskState state;
        private bool mustComplete;
        private object userData;
        private Dictionary<string, object> customAttributes;
        private int transactionId;
        private UploadOverwritePolicy? notificationOverwritePolicy;
        private string notificationServerUploadServer;
        private string serverLocation;
        private Exception taskException;
        private UploadOptions options;
        private TaskStatusDelegate statusChanged;
        private string customServerFileName;
        private string localFileName;
        private long currentProgress;
        private long totalProgress;

        /// <summary>
        /// Parameterless path: sets up only the defaults, leaving the context, file name, server,
        /// product and comm unset.
        /// </summary>
        private FileUploadTask()
        {
            this.mustComplete = false;
            this.customAttributes = new Dictionary<string, object>();
            this.options = new UploadOptions();
        }

        internal FileUploadTask(IClientContext context, IProduct product, IComm comm, string server, string localFileName)
        {
            this.mustComplete = false;
            this.customAttributes = new Dictionary<string, object>();
            this.options = new UploadOptions();
            this.context = context;
            // The file name, server, product and comm are stored through helpers. Server, product
            // and comm land in this.options, so the matching properties below read them back from
            // there.
            UploadTaskLocalFileNameSetter.Invoke(this, localFileName);
            UploadOptionsServerSetter.Call(this.options, server);
            this.options.InitialProduct = product;
            UploadTaskCommSetter.Invoke(this, comm);
        }

        /// <summary>
        /// Returns a new UploadOptions each call, separate from this task's own options object.
        /// </summary>
        public object CreateOptions()
        {
            return new UploadOptions();
        }

        public TaskState Execute()
        {
            return this.ExecuteWith(TaskManagerHolder.TaskManager);
        }

        public string CustomServerFileName
        {
            get
            {
                return this.customServerFileName;
            }
            set
            {
                this.customServerFileName = value;
            }
        }

        public Dictionary<string, object> CustomAttributes
        {
            get
            {
                return this.customAttributes;
            }
            set
            {
                // A null assignment is replaced by an empty dictionary, so AddCustomAttribute and
                // the UploadSession constructor never receive null.
                Dictionary<string, object> attributes = value;
                if (value == null) {
                    attributes = new Dictionary<string, object>();
                }
                this.customAttributes = attributes;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null key rather than overwriting, so each key
        /// can be added only once.
        /// </summary>
        public void AddCustomAttribute(string key, string value)
        {
            this.customAttributes.Add(key, value);
        }

        public void AddCustomAttribute(string key, int value)
        {
            this.customAttributes.Add(key, value);
        }

        public int TransactionId
        {
            get
            {
                return this.transactionId;
            }
        }

        public string NotificationServerUploadServer
        {
            get
            {
                return this.notificationServerUploadServer;
            }
        }

        public UploadOverwritePolicy? NotificationServerOverwritePolicy
        {
            get
            {
                return this.notificationOverwritePolicy;
            }
        }

        public string ServerLocation
        {
            get
            {
                return this.serverLocation;
            }
        }

        public event TaskStatusDelegate StatusChanged
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a delegate from the combined list.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.statusChanged = (TaskStatusDelegate) Delegate.Combine(this.statusChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.statusChanged = (TaskStatusDelegate) Delegate.Remove(this.statusChanged, value);
            }
        }

        public TaskState State
        {
            get
            {
                return this.state;
            }
        }

        public Exception TaskException
        {
            get
            {
                return this.taskException;
            }
        }

        /// <summary>
        /// Any exception from RunUpload marks the task Failed and keeps the exception. An error
        /// thrown while reporting that failure is swallowed, so the caller always gets a state back
        /// instead of an exception.
        /// </summary>
        public TaskState ExecuteWith(ITaskManager taskManager)
        {
            try
            {
                this.RunUpload(taskManager);
            }
            catch (Exception exception)
            {
                this.state = TaskState.Failed;
                this.taskException = exception;
                try
                {
                    this.ProcessStatus(taskManager);
                }
                catch
                {
                }
            }
            return this.state;
        }

        private void RunUpload(ITaskManager taskManager)
        {
            // Captured before the next line overwrites the state, because a restart later forces
            // an overwrite policy on the cloned options.
            bool restarting = this.state == TaskState.Restarting;
            this.state = TaskState.Starting;
            // Clears any earlier exception and progress so listeners see a fresh start in the
            // first Starting report.
            this.taskException = FailureHolder.Failure;
            this.ResetProgress();
            this.ProcessStatus(taskManager);
            if (!this.ValidateSettings())
            {
                this.state = TaskState.Failed;
                this.ProcessStatus(taskManager);
            }
            else
            {
                // Works on a clone, so merging the task manager's options and the restart policy
                // never changes this task's own option values.
                UploadOptions uploadOptions = UploadOptionsCaster.CastTo(UploadOptionsCloner.Call(this.options));
                if (taskManager != null) {
                    uploadOptions.MergeFrom(FileUploadOptionsCaster.TryCastAs(TaskOptionsGetter.Call(taskManager, this)));
                }
                if (restarting) {
                    UploadOptionsOverwritePolicySetter.Call(uploadOptions, new UploadOverwritePolicy?((UploadOverwritePolicy) EmbeddedResources.ReadInt32(1865)));
                }
                // The session gets the product, local file, Type, Server and custom attributes.
                // Disposing it at the end of the block releases it on every path, including the
                // early return and exceptions.
                using (UploadSession file = new UploadSession(this.context, ClientProductCastHelper.CastTo(UploadTaskProductGetter.Invoke(this)), this.LocalFileName, InstanceHolder38.Call(uploadOptions), InstanceHolder09.Call(uploadOptions), this.CustomAttributes))
                {
                    // Cleared before the upload so a location from an earlier run cannot leak into
                    // CompleteUpload or listeners.
                    this.serverLocation = TextHolder.Text;
                    if (!string.IsNullOrEmpty(this.CustomServerFileName)) {
                        file.SetCurrentPath(this.CustomServerFileName);
                    }
                    // Registration fills transactionId, notificationOverwritePolicy and
                    // notificationServerUploadServer, which the steps below depend on, so it must
                    // come first.
                    this.RegisterUpload(file, taskManager);
                    // Reads the same option as CustomServerFilePath. When it is unset, a directory
                    // is derived from the client id and transaction id.
                    string serverDirPath = SlotHolder115.Call(uploadOptions);
                    if (serverDirPath == null) {
                        // Example: client id c1 after the character swap and transaction 42 give
                        // c1<sep>42, where <sep> is table string 2216, the same one UploadTo
                        // appends to the server URL.
                        serverDirPath = ThreeStringConcatenator.Concat(ClientIdGetter.Call(this.context.Session).Replace((char) EmbeddedResources.ReadInt32(1869), (char) EmbeddedResources.ReadInt32(1873)), StringTable.GetString(2216), this.transactionId.ToString());
                    }
                    // Continuing the example with local file C:\data\a.txt and no custom name, the
                    // path becomes c1<sep>42<sep>a.txt.
                    string fullServerFilePath = ThreeStringConcatenator.Concat(serverDirPath, StringTable.GetString(2216), this.CustomServerFileName ?? Path.GetFileName(this.LocalFileName));
                    // Needs at least one target. An empty Server together with no notification
                    // server ends the run as Failed after closing the session as unsuccessful.
                    if (string.IsNullOrEmpty(InstanceHolder09.Call(uploadOptions))) {
                        if (string.IsNullOrEmpty(this.notificationServerUploadServer)) {
                            this.CompleteUpload(file, false);
                            this.taskException = SlotHolder034.Invoke(Strings.GetMessage(StringTable.GetString(2219)));
                            this.state = TaskState.Failed;
                            return;
                        }
                    }
                    // An explicit overwrite policy wins. Otherwise the policy returned at
                    // registration is used.
                    if (!SlotHolder064.Call(uploadOptions).HasValue) {
                        UploadOptionsOverwritePolicySetter.Call(uploadOptions, this.notificationOverwritePolicy);
                    }
                    if (SlotHolder117.Call(uploadOptions) == null) {
                        // When no comm was configured, a temporary one is created for this upload
                        // and disposed straight after it.
                        using (var comm = CommCreator.Invoke())
                        {
                            UploadOptionsCommSetter.Call(uploadOptions, comm);
                            this.UploadToServers(uploadOptions, fullServerFilePath, this.notificationServerUploadServer, taskManager);
                        }
                    }
                    else
                    {
                        this.UploadToServers(uploadOptions, fullServerFilePath, this.notificationServerUploadServer, taskManager);
                    }
                    // The session is closed as successful only after the upload step set
                    // Completed. The local file is deleted only when DeleteOnCompletion is true,
                    // and a failed delete is ignored so it cannot turn a completed upload into a
                    // failure.
                    if (this.state == TaskState.Completed)
                    {
                        this.CompleteUpload(file, true);
                        this.ProcessStatus(taskManager);
                        bool? deleteOnCompletion = InstanceHolder32.Call(uploadOptions);
                        if (deleteOnCompletion.HasValue && deleteOnCompletion.Value)
                        {
                            try
                            {
                                File.Delete(this.LocalFileName);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if ((this.state == TaskState.Canceled) || (this.state == TaskState.Paused))
                    {
                        this.CompleteUpload(file, false);
                        this.ProcessStatus(taskManager);
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order: product, then a non-empty file name, then the file's existence. The
        /// first failure sets taskException and stops the checks.
        /// </summary>
        private bool ValidateSettings()
        {
            if (this.Product == null)
            {
                this.taskException = SlotHolder034.Invoke(Strings.GetMessage(StringTable.GetString(2326)));
                return false;
            }
            if (string.IsNullOrEmpty(this.LocalFileName))
            {
                this.taskException = SlotHolder034.Invoke(Strings.GetMessage(StringTable.GetString(2397)));
                return false;
            }
            if (!File.Exists(this.LocalFileName))
            {
                this.taskException = new FileNotFoundException(Strings.GetMessage(StringTable.GetString(2462)), this.LocalFileName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write-only overrides that change the state or exception directly, without raising any
        /// status event.
        /// </summary>
        public TaskState ForceState
        {
            set
            {
                this.state = value;
            }
        }

        public Exception ForceException
        {
            set
            {
                this.taskException = value;
            }
        }

        /// <summary>
        /// Total and current progress are both set to the same value read from EmbeddedResources.
        /// </summary>
        public void ResetProgress()
        {
            long progress = EmbeddedResources.ReadInt32(1921);
            UploadTaskTotalProgressSetter.Invoke(this, progress);
            UploadTaskCurrentProgressSetter.Invoke(this, progress);
        }

        public bool CanCancel
        {
            get
            {
                return true;
            }
        }

        public bool CanPause
        {
            get
            {
                return true;
            }
        }

        public bool HasOptions
        {
            get
            {
                return true;
            }
        }

        public bool MustComplete
        {
            get
            {
                return this.mustComplete;
            }
            set
            {
                this.mustComplete = value;
            }
        }

        public object UserData
        {
            get
            {
                return this.userData;
            }
            set
            {
                this.userData = value;
            }
        }

        /// <summary>
        /// Shares its backing field with ServerLocation, so setting it changes what ServerLocation
        /// returns.
        /// </summary>
        internal string ServerLocationText
        {
            get
            {
                return this.serverLocation;
            }
            set
            {
                this.serverLocation = value;
            }
        }

        /// <summary>
        /// With no event subscriber and no task manager, no args are built and Continue is
        /// returned.
        /// </summary>
        internal TaskAction RaiseStatusChanged(ITaskManager taskManager)
        {
            if ((this.statusChanged != null) || (taskManager != null))
            {
                // For particular states, progress values fixed in EmbeddedResources are reported
                // in place of the stored counters.
                long newProgress = (this.state == (TaskState) EmbeddedResources.ReadInt32(1925)) ? EmbeddedResources.ReadInt32(1929) : UploadTaskCurrentProgressGetter.Invoke(this);
                long newTotalProgress = (this.state == (TaskState) EmbeddedResources.ReadInt32(1933)) ? EmbeddedResources.ReadInt32(1937) : UploadTaskTotalProgressGetter.Invoke(this);
                TaskStatusEventArgs args = TaskStatusEventArgsFactory.Invoke(taskManager, this, this.state, newProgress, newTotalProgress, this.taskException);
                if (this.statusChanged != null)
                {
                    // The event subscribers run first, then the task manager if it implements
                    // ITaskStatusListener. Both get the same args, and args.Action after both have
                    // run is the result.
                    this.statusChanged(args);
                }
                ITaskStatusListener jobMgr = TaskStatusListenerCaster.TryCastAs(taskManager);
                if (jobMgr != null)
                {
                    jobMgr.OnStatusChanged(args);
                }
                return args.Action;
            }
            return TaskAction.Continue;
        }

        /// <summary>
        /// This and the option properties below read or write this.options directly. Changes affect
        /// later runs, because RunUpload always starts from a fresh clone.
        /// </summary>
        public IProduct Product
        {
            get
            {
                return InstanceHolder46.Call(this.options);
            }
        }

        public string CustomServerFilePath
        {
            get
            {
                return SlotHolder115.Call(this.options);
            }
            set
            {
                UploadOptionsCustomServerFilePathSetter.Call(this.options, value);
            }
        }

        public string LocalFileName
        {
            get
            {
                return this.localFileName;
            }
            set
            {
                this.localFileName = value;
            }
        }

        internal long CurrentProgress
        {
            get
            {
                return this.currentProgress;
            }
            set
            {
                this.currentProgress = value;
            }
        }

        internal long TotalProgress
        {
            get
            {
                return this.totalProgress;
            }
            set
            {
                this.totalProgress = value;
            }
        }

        public IComm Comm
        {
            get
            {
                return SlotHolder117.Call(this.options);
            }
            set
            {
                UploadOptionsCommSetter.Call(this.options, value);
            }
        }

        public string Type
        {
            get
            {
                return InstanceHolder38.Call(this.options);
            }
            set
            {
                UploadOptionsTypeSetter.Call(this.options, value);
            }
        }

        public UploadOverwritePolicy? OverwritePolicy
        {
            get
            {
                return SlotHolder064.Call(this.options);
            }
            set
            {
                UploadOptionsOverwritePolicySetter.Call(this.options, value);
            }
        }

        public ICredentials Credentials
        {
            get
            {
                return InstanceHolder29.Call(this.options);
            }
            set
            {
                UploadOptionsCredentialsSetter.Call(this.options, value);
            }
        }

        public string Server
        {
            get
            {
                return InstanceHolder09.Call(this.options);
            }
            set
            {
                UploadOptionsServerSetter.Call(this.options, value);
            }
        }

        public bool? DeleteOnCompletion
        {
            get
            {
                return InstanceHolder32.Call(this.options);
            }
            set
            {
                UploadOptionsDeleteOnCompletionSetter.Call(this.options, value);
            }
        }

        /// <summary>
        /// Resets this.options through UploadOptionsResetter, which these option properties read
        /// from.
        /// </summary>
        public void Reset()
        {
            UploadOptionsResetter.Call(this.options);
        }

        /// <summary>
        /// Fills in the comm's credentials from the options when it has none. It then uploads to
        /// the option's server if one is set, and afterwards may try the notification server.
        /// </summary>
        private void UploadToServers(IFileUploadOptions uploadOptions, string serverFilePath, string notificationServer, ITaskManager taskManager)
        {
            if (CommCredentialsGetter.Call(SlotHolder012.Call(uploadOptions)) == null)
            {
                CommCredentialsSetter.Call(SlotHolder012.Call(uploadOptions), SlotHolder004.Call(uploadOptions));
            }
            if (!string.IsNullOrEmpty(SlotHolder098.Call(uploadOptions)))
            {
                this.UploadTo(uploadOptions, SlotHolder098.Call(uploadOptions), serverFilePath, taskManager);
            }
            // The notification server is tried only when it is set, when the first attempt left
            // the state Starting (no attempt made) or Failed, and when the recorded exception is
            // not an upload policy exception.
            if (!string.IsNullOrEmpty(notificationServer) && (((this.state == TaskState.Starting) || (this.state == TaskState.Failed)) && (UploadPolicyExceptionCaster.TryCastAs(UploadTaskExceptionGetter.Invoke(this)) == null)))
            {
                // The state is reset and the exception cleared so UploadTo, which only acts in the
                // Starting state, can run the second attempt.
                this.state = (TaskState) EmbeddedResources.ReadInt32(1957);
                this.ForceException = FailureHolder.Failure;
                bool serverIsFile = false;
                int lastSlash = 1;
                // Short-circuit: when the server starts with table string 2521, lastSlash keeps
                // the value 1 and serverIsFile stays false.
                if (!notificationServer.StartsWith(StringTable.GetString(2521), false, CultureInfo.InvariantCulture) && (lastSlash = notificationServer.LastIndexOf('/')) > EmbeddedResources.ReadInt32(1973))
                {
                    // Example: h/x/recv.asp gives lastSlash 3 and tail /recv.asp, whose dot at
                    // index 5 is greater than 0. So the server counts as a file URL, as long as 3
                    // exceeds the threshold read from EmbeddedResources.
                    serverIsFile = notificationServer.Substring(lastSlash).LastIndexOf('.') > 0;
                }
                if (serverIsFile)
                {
                    CommUploadMethodSetter.Call(SlotHolder012.Call(uploadOptions), StringTable.GetString(2528));
                }
                // A file-style server URL gets no server path appended. Otherwise the built path
                // is sent along.
                this.UploadTo(uploadOptions, notificationServer, serverIsFile ? null : serverFilePath, taskManager);
            }
        }

        /// <summary>
        /// Acts only in the Starting state and moves to Started first. The result ends up in
        /// this.state: Completed on success, otherwise a failure state.
        /// </summary>
        private void UploadTo(IFileUploadOptions uploadOptions, string server, string serverFilePath, ITaskManager taskManager)
        {
            if (this.state == TaskState.Starting)
            {
                this.state = TaskState.Started;
                TaskAction action = this.RaiseStatusChanged(taskManager);
                string folder = Path.GetDirectoryName(this.LocalFileName);
                string localFileName = Path.GetFileName(this.LocalFileName);
                string url = server;
                // The separator is appended only when missing, so the URL and server path are
                // joined by exactly one separator.
                if (!url.EndsWith(StringTable.GetString(2216)))
                {
                    url = StringPairConcatenator.Concat(url, StringTable.GetString(2216));
                }
                url = StringPairConcatenator.Concat(url, serverFilePath);
                try
                {
                    CommUrlSetter.Call(SlotHolder012.Call(uploadOptions), url);
                    // An IUploadService comm also receives CustomServerFileName. Both paths pass
                    // OnUploadStatus with a ClientContext for progress and write the resulting
                    // location into serverLocation.
                    if (UploadServiceCaster.TryCastAs(SlotHolder012.Call(uploadOptions)) != null)
                    {
                        IUploadService service = UploadServiceCastHelper.CastTo(SlotHolder012.Call(uploadOptions));
                        UploadOverwritePolicy? policy = InstanceHolder04.Call(uploadOptions);
                        service.Upload(folder, localFileName, this.CustomServerFileName, policy ?? (UploadOverwritePolicy) EmbeddedResources.ReadInt32(1997), new UploadStatusDelegate(OnUploadStatus), new ClientContext(taskManager, this), out this.serverLocation);
                    }
                    else
                    {
                        IComm comm = SlotHolder012.Call(uploadOptions);
                        UploadOverwritePolicy? policy = InstanceHolder04.Call(uploadOptions);
                        CommUploadInvoker.Call(comm, folder, localFileName, policy ?? (UploadOverwritePolicy) EmbeddedResources.ReadInt32(2001), new UploadStatusDelegate(OnUploadStatus), new ClientContext(taskManager, this), ref this.serverLocation);
                    }
                    this.state = TaskState.Completed;
                }
                catch (UploadFailureException exception)
                {
                    // If a listener paused or cancelled the task through the progress callback,
                    // that state is kept, and the upload failure it caused is not recorded.
                    if ((this.state != TaskState.Paused) && (this.state != TaskState.Canceled))
                    {
                        this.taskException = exception;
                        this.state = TaskState.Failed;
                    }
                }
                catch (Exception exception2)
                {
                    this.taskException = exception2;
                    // A server response flagged as a client error gets a different failure state
                    // from any other exception.
                    if ((ServerResponseExceptionCaster.TryCastAs(exception2) != null) && ServerResponseIsClientErrorGetter.Call(ServerResponseExceptionCastHelper.CastTo(exception2)))
                    {
                        this.state = (TaskState) EmbeddedResources.ReadInt32(2021);
                    }
                    else
                    {
                        this.state = (TaskState) EmbeddedResources.ReadInt32(2025);
                    }
                }
            }
        }

        /// <summary>
        /// Only Cancel and Pause lead to action. Any other answer leaves the state unchanged.
        /// </summary>
        private void ProcessStatus(ITaskManager taskManager)
        {
            switch (this.RaiseStatusChanged(taskManager))
            {
                case TaskAction.Cancel:
                    this.CancelTask(taskManager);
                    break;

                case TaskAction.Pause:
                    this.PauseTask(taskManager);
                    break;
            }
        }

        /// <summary>
        /// Cancelling raises a second status report. A listener that answers it with Pause turns
        /// the cancel into a pause.
        /// </summary>
        private void CancelTask(ITaskManager taskManager)
        {
            this.state = TaskState.Canceled;
            if (this.RaiseStatusChanged(taskManager) == TaskAction.Pause)
            {
                this.PauseTask(taskManager);
            }
        }

        private void PauseTask(ITaskManager taskManager)
        {
            this.state = TaskState.Paused;
            this.RaiseStatusChanged(taskManager);
        }

        /// <summary>
        /// Progress callback passed to the upload calls. It finds the task through the
        /// ClientContext in userData, stores the progress values and lets listeners react through
        /// ProcessStatus.
        /// </summary>
        private static UploadStatus OnUploadStatus(long progress, long total, object userData, Exception error)
        {
            UploadStatus status = (UploadStatus) EmbeddedResources.ReadInt32(2041);
            ClientContext tag = ClientContextCaster.TryCastAs(userData);
            if (tag != null)
            {
                UploadTaskTotalProgressSetter.Call(tag.Task, total);
                UploadTaskCurrentProgressSetter.Call(tag.Task, progress);
                tag.Task.ProcessStatus(tag.TaskManager);
                // Whenever the task's state no longer equals the embedded state value, the
                // returned status changes. This is how a cancel or pause chosen by a listener
                // reaches the running upload.
                if (tag.Task.State != (TaskState) EmbeddedResources.ReadInt32(2045))
                {
                    status = (UploadStatus) EmbeddedResources.ReadInt32(2049);
                }
            }
            return status;
        }

        private void RegisterUpload(UploadSession session, ITaskManager taskManager)
        {
            byte[] buffer = session.ResponseBytes;
            byte[] requestBytes = BytesHolder.Bytes;
            // The session's response bytes are converted into request bytes using a value taken
            // from the product.
            PayloadConverter.Call(InstanceHolder23.Call(UploadTaskProductGetter.Invoke(this)), buffer, ref requestBytes);
            using (StatusQueryClient connectData = new StatusQueryClient(this.context))
            {
                try
                {
                    session.UploadFile(requestBytes, connectData);
                }
                catch (FlxException ex)
                {
                    // The statuses gathered by the query client are attached to the exception
                    // before rethrowing, so callers can inspect them.
                    ex.Statuses = connectData.Statuses;
                    throw;
                }
            }
            // The transaction id is copied from the session's TimeoutSeconds and later forms part
            // of the default server directory.
            this.transactionId = session.TimeoutSeconds;
            this.notificationOverwritePolicy = session.OverwritePolicy;
            string entryName = TextHolder.Text;
            // Only the second out value is kept. It becomes the notification server fallback that
            // RunUpload and UploadToServers use.
            session.GetEntryInfo(out entryName, out this.notificationServerUploadServer);
        }

        private void CompleteUpload(UploadSession session, bool succeeded)
        {
            byte[] requestBytes = BytesHolder.Bytes;
            byte[] convertedBytes = BytesHolder.Bytes;
            // A null serverLocation is passed as an empty string. The bytes read are then
            // converted with the same product value that RegisterUpload uses.
            requestBytes = session.ReadFile(this.serverLocation ?? string.Empty, succeeded);
            PayloadConverter.Call(InstanceHolder23.Call(UploadTaskProductGetter.Invoke(this)), requestBytes, ref convertedBytes);
        }
    }
}
