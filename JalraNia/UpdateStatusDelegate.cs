/*
 * Defines the stages an update moves through and the status a progress callback returns, so the
 * listener can continue, cancel or pause it.
 */
using System;

namespace VelriVia
{
    public enum NotificationUpdateStage
    {
        /// <summary>
        /// Zero makes a default stage value read as idle.
        /// </summary>
        [ErrorMessages.Description("Idle")] IDLE = 0,
        [ErrorMessages.Description("Download start")] DOWNLOAD_START,
        [ErrorMessages.Description("Download in progress")] DOWNLOADING,
        [ErrorMessages.Description("Download complete")] DOWNLOAD_END,
        [ErrorMessages.Description("Download failure")] DOWNLOAD_FAIL,
        [ErrorMessages.Description("Execution start")] EXECUTION_START,
        [ErrorMessages.Description("Execution complete")] EXECUTION_END
    }

    public enum NotificationUpdateStatus
    {
        /// <summary>
        /// Zero makes a default reply mean continue.
        /// </summary>
        [ErrorMessages.Description("Continue update")] CONTINUE = 0,
        [ErrorMessages.Description("Cancel update")] CANCEL,
        [ErrorMessages.Description("Pause update")] PAUSE
    }

    /// <summary>
    /// Receives the stage with current and total size, the update itself and an exception value.
    /// </summary>
    public delegate NotificationUpdateStatus UpdateStatusDelegate(NotificationUpdateStage stage, long currentSize, long totalSize, INotificationUpdate update, Exception exc);
}
