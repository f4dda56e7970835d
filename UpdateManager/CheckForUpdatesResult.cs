namespace JaldeMex.SoftwareUpdate
{
    /// <summary>
    /// Enumeration that contains the result of the method CheckForUpdates
    /// </summary>
    public enum CheckForUpdatesResult
    {
        #region Enumerators
        /// <summary>
        /// Undefined result value
        /// </summary>
        Undefined = -1,

        /// <summary>
		/// Means that the CheckForUpdates method execution succeeded
		/// </summary>
		Succeeded = 0,

        /// <summary>
		/// Means that no connection found
		/// </summary>
		NoConnection = 1,

        /// <summary>
		/// Means that wrong server URL has been passed to the CheckForUpdates method
		/// </summary>
		WrongServerUrl = 2,

        /// <summary>
        /// Any unexpected error
        /// </summary>
        UnexpectedError = 3
        #endregion Enumerators
    }
}
