namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Implemented by a view that unsubscribes its events when its tab is closed.
    /// </summary>
    public interface IReleaseEvents
    {
        /// <summary>
        /// Unsubscribes every event the view subscribed to.
        /// </summary>
        void ReleaseEvents();
    }
}
