/*
 * Runs file downloads on a shared, capped pool of background workers. All instances share one
 * static list of download contexts, guarded by one static lock. StartDownloadBase claims or
 * creates a context, binds it to the calling instance and starts its worker with the context as
 * argument. IsDownloadBusy and CancelDownloadAsap look up the caller's own context in that same
 * list. ErrorsDuringLastDownload collects error text for one download and is reset at each start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace JaldeMex.SesuBrick
{
    public class BaseUpdate
    {
        /// <summary>
        /// Each download is handled by a separate (background) worker.
        /// Increase the maximum number of workers if you see the MaxDownloadsInParallelReached error.
        /// </summary>
        public static int MaxDownloadsInParallel = 2;

        /// <summary>
        /// Guards every read and write of DownloadContexts, so scanning for a free context and
        /// claiming it happen as one step across threads and instances.
        /// </summary>
        protected static readonly object StartDownloadLock = new object();

        /// <summary>
        /// Contexts are reused rather than recreated: StartDownloadBase picks one whose worker is
        /// idle and whose Update is null, and adds a new one only when none qualifies.
        /// </summary>
        protected static List<DownloadContext> DownloadContexts = new List<DownloadContext>();

        private string _errorsDuringLastDownload;
        /// <summary>
        /// Set by CancelDownloadAsap and reset to false by StartDownloadBase just before a worker
        /// starts; internal, so other code in this assembly can read it.
        /// </summary>
        internal bool _cancelDownload;

        /// <summary>
        /// can be accessed after a DownloadProgressChanged event is thrown
        /// </summary>
        public string LastTriedDownloadPath { get; protected set; }

        /// <summary>
        /// can be accessed after a DownloadCompleted event if the status was DownloadNotSucceded
        /// </summary>
        public string ErrorsDuringLastDownload
        {
            get
            {
                return _errorsDuringLastDownload;
            }

            // Null or empty clears the text, and the first non-empty value is stored as is; later
            // values are appended on a new line, e.g. set "a", then "b" gives "a\nb", then ""
            // gives "".
            set
            {
                if (string.IsNullOrEmpty(value) == true || string.IsNullOrEmpty(_errorsDuringLastDownload) == true)
                {
                    _errorsDuringLastDownload = value;
                }
                else
                {
                    _errorsDuringLastDownload = _errorsDuringLastDownload + "\n" + value;
                }
            }
        }

        public bool IsDownloadBusy
        {
            get
            {
                bool result = false;
                // Takes the same lock as StartDownloadBase so the list is not changed while it is
                // being scanned.
                lock (StartDownloadLock)
                {
                    foreach (DownloadContext ctx in DownloadContexts)
                    {
                        // Matches by reference, so only a context bound to this very instance
                        // counts; a bound context whose worker has finished yields false.
                        if (ReferenceEquals(this, ctx.Update) && ctx.Worker.IsBusy)
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }

        public bool CancelDownloadAsap()
        {
            bool result = false;
            // Requests cancellation only while one of this instance's workers is running;
            // otherwise it returns false and leaves the flag as it is.
            if (IsDownloadBusy)
            {
                _cancelDownload = true;
                result = true;
            }

            return result;
        }

        internal StartDownloadResult StartDownloadBase(string targetFolderPath,
                                                       string targetFileName,
                                                       bool withExecute,
                                                       string downloadAddress,
                                                       DoWorkEventHandler worker)
        {
            StartDownloadResult result = StartDownloadResult.Succeeded;

            // Assigning an empty string clears earlier text through the setter, so errors from a
            // previous download do not carry over.
            ErrorsDuringLastDownload = string.Empty;

            if (string.IsNullOrEmpty(targetFileName))
            {
                string cleanedAddress = downloadAddress;
                int index = cleanedAddress.LastIndexOf("/", StringComparison.InvariantCultureIgnoreCase);
                if (index >= 0 && cleanedAddress.Length > index + 1)
                {
                    targetFileName = cleanedAddress.Substring(index + 1);
                }
                else
                {
                    throw new UnknownSesuException("could not extract filename from DownloadAddress=" + downloadAddress);
                }
            }

            // Set before the lock and before any check, so it holds the attempted path even when
            // no worker is then started.
            LastTriedDownloadPath = Path.Combine(targetFolderPath, targetFileName);

            lock (StartDownloadLock)
            {
                DownloadContext nextFree = null;
                int numBusy = 0;

                // Counts contexts occupied by a running worker or by a bound Update and remembers
                // the first unoccupied one; finding this instance already bound stops the scan
                // early.
                foreach (DownloadContext ctx in DownloadContexts)
                {
                    if (ctx.Worker.IsBusy || ctx.Update != null)
                    {
                        ++numBusy;

                        if (ReferenceEquals(this, ctx.Update))
                        {
                            result = StartDownloadResult.UpdateIsCurrentlyDownloaded;
                            break;
                        }
                    }
                    else if (nextFree == null)
                    {
                        nextFree = ctx;
                    }
                }

                // create a new on if necessary and possible:
                if (result == StartDownloadResult.Succeeded
                    && numBusy < MaxDownloadsInParallel
                    && nextFree == null)
                {
                    // Reached only when no unoccupied context exists and the occupied count is
                    // still below the cap.
                    Logger.Info("StartDownload: adding a new worker");
                    nextFree = new DownloadContext();
                    nextFree.Worker = new BackgroundWorker();
                    DownloadContexts.Add(nextFree);
                }

                // StartAsync if possible:
                if (result == StartDownloadResult.Succeeded
                    && numBusy < MaxDownloadsInParallel
                    && nextFree != null)
                {
                    Logger.Info("StartDownload: starting a worker");
                    // The cancel flag is reset before the worker starts so a request left from an
                    // earlier download cannot stop this one.
                    _cancelDownload = false;
                    nextFree.TargetFolderPath = targetFolderPath;
                    nextFree.TargetFileName   = targetFileName;
                    nextFree.WithExecute      = withExecute;
                    nextFree.Update           = this;
                    // The handler is attached to this context's worker, and RunWorkerAsync passes
                    // the context itself, so the handler receives it as DoWorkEventArgs.Argument.
                    nextFree.Worker.DoWork   += worker;

                    nextFree.Worker.RunWorkerAsync(nextFree);
                }

                // The cap check runs after the start attempt, but a started worker always had
                // numBusy below the cap; e.g. with MaxDownloadsInParallel 2 and two occupied
                // contexts, nothing starts, even if a third context is free.
                if (result == StartDownloadResult.Succeeded && numBusy >= MaxDownloadsInParallel)
                {
                    Logger.Warn("StartDownload: MaxDownloadsInParallel=" + MaxDownloadsInParallel + " reached, numBusy=" + numBusy);
                    result = StartDownloadResult.MaxDownloadsInParallelReached;
                }

                if (result == StartDownloadResult.Succeeded && nextFree == null)
                {
                    Logger.Error("StartDownload: could not start a worker, nextFree was null");
                    result = StartDownloadResult.NoWorkerFree;
                }
            }

            return result;
        }
    }
}
