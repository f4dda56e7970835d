namespace JaldeMex.SesuBrick
{
    /// <summary>
    /// Notification server type
    /// </summary>
    public enum NotificationServer
    {
        /// <summary>
        /// Production
        /// </summary>
        Production,
        /// <summary>
        /// Pre-production
        /// </summary>
        Preproduction,
        /// <summary>
        /// From registry
        /// </summary>
        FromRegistry
    }
}
