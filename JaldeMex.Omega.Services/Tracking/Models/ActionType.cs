namespace JaldeMex.Omega.Services.Tracking.Models
{
    /// <summary>
    /// Kind of a tracking action waiting to be sent
    /// </summary>
    public enum ActionType
    {
        UserUpdate,
        ProjectUpdate,
        ProjectDelete
    }

    /// <summary>
    /// State of a device as the tracking reports it
    /// </summary>
    public enum DeviceState
    {
        Configured,
        NotConfigured,
        Connected,
        NotConnected
    }
}
