using System;

namespace JaldeMex.Omega.Services.Commissioning
{
    /// <summary>
    /// Represents a design/panel verification error.
    /// </summary>
    public class DesignAndPanelError
    {
        /// <summary>
        /// Various types of verification error
        /// </summary>
        public enum DesignAndPanelErrorType
        {
            /// <summary>
            /// The enum declares no explicit values, so inserting a member renumbers every member
            /// after it.
            /// </summary>
            UnlinkedLoad,

            UnlinkedDevice,

            UnconnectedLoad,

            /// <summary>
            /// There is a link between a device and a load of incompatible types
            /// </summary>
            IncompatibleLink,

            /// <summary>
            /// There is a link between a device and a load but the load is not configured correctly to operate the device.
            /// </summary>
            IncompleteLink
        }

        #region Properties

        /// <summary>
        /// Gets or sets the type of the error.
        /// </summary>
        public DesignAndPanelErrorType ErrorType
        {
            // Settable after construction, so the type passed to the constructor can be replaced
            // later.
            get; set;
        }

        /// <summary>
        /// Gets or sets a boolean indicating if this error is critical or not.
        /// </summary>
        public bool Critical
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignAndPanelError"/> class.
        /// </summary>
        /// <param name="errorType">Type of the verification error.</param>
        /// <param name="critical">A boolean indicating whether the error is critical.</param>
        public DesignAndPanelError(DesignAndPanelErrorType errorType, bool critical)
        {
            ErrorType = errorType;
            // Severity is stored separately from the type; nothing here derives it from ErrorType,
            // so every caller chooses it.
            Critical = critical;
        }
    }
}
