namespace NativeInterop
{
    /// <summary>
    /// Provides access to a labelled record bound to a native handle.
    /// </summary>
    internal interface IRecord
    {
        /// <summary>
        /// Gets the label of the record.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets or sets the native handle of the record.
        /// </summary>
        NativeHandleBase Handle { get; set; }
    }
}
