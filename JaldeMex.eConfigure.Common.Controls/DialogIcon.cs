/*
 * Names the icon a dialog shows; the five base members take the values 0 to 4, and each later name
 * is an alias for one of them.
 */
namespace JaldeMex.Omega.Common.Controls
{
    public enum DialogIcon
    {
        None,
        Checked,
        NonCriticalNotification,
        CriticalNotification,
        SafetyMessage,
        /// <summary>
        /// Aliases share their base member's value, so ToString on that value may return any of its
        /// names.
        /// </summary>
        NONE = None, Default = None, Information = NonCriticalNotification, Informational = NonCriticalNotification, OFInformation = NonCriticalNotification, // names the callers use
        Error = CriticalNotification, ERROR = CriticalNotification, Critical = CriticalNotification, Stop = CriticalNotification, OFTargeted = CriticalNotification,
        Warning = SafetyMessage, Alert = SafetyMessage, ALERT = SafetyMessage, Exclamation = SafetyMessage, Question = SafetyMessage
    }
}
