/*
 * Declares four read-only time periods, three tied to critical or normal updates and one for
 * sleeping, plus an event for signalling that these settings changed.
 */
using System;

namespace JaldeMex.SoftwareUpdate
{
    public interface INotificationSettings
    {
        TimeSpan NewCriticalUpdatePeriod
        {
            get;
        }
        TimeSpan AvailableCriticalUpdatePeriod
        {
            get;
        }
        TimeSpan NewNormalUpdatePeriod
        {
            get;
        }
        TimeSpan SleepPeriod
        {
            get;
        }
        event EventHandler SettingsChanged;
    }
}
