namespace JaldeMex.Omega.UI.Design.Controls
{
    /// <summary>
    /// Reason for the invalidation of an <see cref="Link"/> object.
    /// </summary>
    public enum LinkInvalidationCause
    {
        /// <summary>
        /// The link was added or the related object-data has been updated.
        /// </summary>
        AddedOrUpdated,

        /// <summary>
        /// The link has been removed.
        /// </summary>
        Removed,
    }
}
