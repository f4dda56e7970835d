/*
 * Supplies notification settings with fixed values: each getter builds a new TimeSpan on every
 * call, so callers always read 4, 24 and 8 hours for the update periods and 1 hour for sleeping.
 */
using System;

namespace JaldeMex.SoftwareUpdate
{
    public class MockupNotificationSettings : INotificationSettings
    {
        #region INotificationSettings Members

        public TimeSpan NewCriticalUpdatePeriod
        {
            // TimeSpan(hours, minutes, seconds) here gives 4 hours; the other getters use the same
            // form.
            get { return new TimeSpan(4, 0, 0); }
        }

        public TimeSpan AvailableCriticalUpdatePeriod
        {
            get { return new TimeSpan(24, 0, 0); }
        }

        public TimeSpan NewNormalUpdatePeriod
        {
            get { return new TimeSpan(8, 0, 0); }
        }

        public TimeSpan SleepPeriod
        {
            get { return new TimeSpan(1, 0, 0); }
        }

        private void AvoidCompilerWarning()
        {
            if (SettingsChanged != null)
            {
                Console.WriteLine("Dummy");
            }
        }

        public event EventHandler SettingsChanged;
        #endregion
    }
}
