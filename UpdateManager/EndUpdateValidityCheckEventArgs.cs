using System;

namespace JaldeMex.SoftwareUpdate {
	// Summary:
	//     Provides data in the case the end of the current update was checked by the previous check.
	public class EndUpdateValidityCheckEventArgs : EventArgs  {
		/// <summary>
		/// Set only in the constructor, so no handler can change the outcome seen by later
		/// handlers.
		/// </summary>
		public bool IsUpdateStillValid { get; private set; }

        public EndUpdateValidityCheckEventArgs(bool isUpdateStillValid) {
            IsUpdateStillValid = isUpdateStillValid;
        }
	}
}
