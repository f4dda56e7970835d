/*
 * Defines the stages a download and its optional execution pass through, and the event data raised
 * at each stage: the stage, the current and total sizes, and an optional exception.
 */
using System;

namespace JaldeMex.SesuBrick
{
    public enum DownloadStage
    {
        FNC_IDLE = 0,
        FNC_DOWNLOAD_START = 1,
        FNC_DOWNLOADING = 2,
        FNC_DOWNLOAD_END = 3,
        FNC_DOWNLOAD_FAIL = 4,
        FNC_EXECUTION_START = 5,
        FNC_EXECUTION_END = 6,
        WORKER_ENDING = 7,
        WORKER_EXCEPTION = 8,
        WORKER_DOWNLOAD_CANCELLED = 9,
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadStage Stage { get; internal set; }

        public long CurrentSize { get; internal set; }

        public long TotalSize { get; internal set; }

        public Exception Exc { get; private set; }

        /// <summary>
        /// Internal, so only code in this assembly creates these. Stage and the sizes stay settable
        /// there afterwards, while Exc is fixed here.
        /// </summary>
        internal DownloadProgressEventArgs(DownloadStage stage, long currentSize, long totalSize, Exception exc)
        {
            Stage = stage;
            CurrentSize = currentSize;
            TotalSize = totalSize;
            Exc = exc;
        }
    }
}
