/*
 * Carries one progress step of an update check: the product's position within the total count,
 * plus its display name and version, all set once and read-only afterwards.
 */
using System;

namespace JaldeMex.SoftwareUpdate {
	// Summary:
	//     Provides data for the Progress event.
	public class ProgressCheckForUpdatesEventArgs : EventArgs {
        public int CurrentProductNumber { get; private set; }

        public int TotalNumberOfProducts { get; private set; }

        public string ProductDisplayName { get; private set; }

        public string ProductVersion { get; private set; }

        /// <summary>
        /// Values are stored as passed, with no check that the current number stays within the
        /// total.
        /// </summary>
        public ProgressCheckForUpdatesEventArgs(int currentProductNumber, int totalNumberOfProducts, string productDisplayName, string productVersion) {
            CurrentProductNumber = currentProductNumber;
            TotalNumberOfProducts = totalNumberOfProducts;
            ProductDisplayName = productDisplayName;
            ProductVersion = productVersion;
        }
	}
}
