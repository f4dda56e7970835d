/*
 * Reports that an update check started or stopped, together with its result.
 */
using System;

namespace JaldeMex.SoftwareUpdate {
	// Summary:
	//     Provides data for the Started and Stopped event.
	public class StartOrStopCheckForUpdatesEventArgs : EventArgs {
        public bool WasStarted { get; private set; }

        public bool WasStopped { get; private set; }

        public CheckForUpdatesResult Result { get; private set; }

        /// <summary>
        /// The two flags are stored separately, so each must be read on its own.
        /// </summary>
        public StartOrStopCheckForUpdatesEventArgs(bool wasStarted, bool wasStopped, CheckForUpdatesResult result) {
            WasStarted = wasStarted;
            WasStopped = wasStopped;
            Result = result;
        }
	}
}
