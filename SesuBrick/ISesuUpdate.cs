using System;

namespace JaldeMex.SesuBrick
{
    /// <summary>
    /// Return type of SesuUpdate.StartDownload(...)
    /// </summary>
    public enum StartDownloadResult
    {
        /// <summary>
        /// Downloading of the asked update has succeeded.
        /// </summary>
        Succeeded,

        /// <summary>
        /// A same update is already downloading in background (same Id for same Product code).
        /// </summary>
        UpdateIsCurrentlyDownloaded,

        /// <summary>
        /// The maximum number of allowed downloading reached.
        /// </summary>
        MaxDownloadsInParallelReached,

        /// <summary>
        /// No digital worker available for a new downloading
        /// </summary>
        NoWorkerFree,

        /// <summary>
        /// An internal error has occurred.
        /// </summary>
        Failed,
    }

    /// <summary>
    /// Update addresses can be ralated to various builds.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// First member, so a default UpdateType value reads as Unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Single file.
        /// </summary>
        SingleFile,
        /// <summary>
        /// Folder built in file-sync mode.
        /// </summary>
        FileSync,
        /// <summary>
        /// Folder built in manifest mode.
        /// </summary>
        Manifest
    }

    /// <summary>
    /// An update that can be downloaded.
    /// </summary>
    public interface ISesuUpdate : ISesuNotification
    {
        /// <summary>
        /// Get the download address of the update.
        /// </summary>
        string DownloadAddress { get; }

        /// <summary>
        /// Get the download URI of the update.
        /// </summary>
        Uri DownloadUri { get; }

        /// <summary>
        /// Get the download size of the update.
        /// </summary>
        long DownloadSize { get; }

        string AdditionalInstallInstructions { get; }

        UpdateType UpdateType { get; }

        string LastTriedDownloadPath { get; }

        string ErrorsDuringLastDownload { get; }

        bool CancelDownloadAsap();

        /// <summary>
        /// Handlers receive a Stage plus CurrentSize and TotalSize as long, so sizes beyond the int
        /// range need no cast.
        /// </summary>
        event EventHandler<DownloadProgressEventArgs> DownloadProgress;

        /// <summary>
        /// The default for withExecute is compiled into each caller, so changing it only takes
        /// effect once callers are rebuilt. Check the returned StartDownloadResult, which has busy,
        /// limit and failure values besides Succeeded.
        /// </summary>
        StartDownloadResult StartDownload(string targetFolderPath, string targetFileName, bool withExecute = false);

        bool IsDownloadBusy { get; }
    }
}
