namespace JaldeMex.Omega.UI.Design.Multifloor
{
    /// <summary>
    /// Represents the possible object type for the Dialog result.
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// Gets or sets the type as Ok.
        /// </summary>
        Ok,

        /// <summary>
        /// Gets or sets the type as Cancel.
        /// </summary>
        Cancel,
    }
}
