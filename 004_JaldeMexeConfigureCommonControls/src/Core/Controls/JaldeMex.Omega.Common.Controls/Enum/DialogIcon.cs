namespace JaldeMex.Omega.Common.Controls
{
    public enum DialogIcon
    {
        None,
        Checked,
        NonCriticalNotification,
        CriticalNotification,
        SafetyMessage
    }
}
