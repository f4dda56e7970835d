using System;

namespace JaldeMex.SoftwareUpdate
{
    /// <summary>
    /// This enumeration is used to determine when the client has to be informed about an update
    /// if the the property InformOnNewAvailableUpdates of the UpdateManager object is true
    /// </summary>
    [Flags]
    public enum InformOnUpdateKind
    {
        /// <summary>
        /// Do not inform on any update
        /// </summary>
        DoNotInform = 0,

        /// <summary>
        /// Inform the client at each updates descriptors reception, if there is new critical update (since the previous check for updates)
        /// </summary>
        InformOnNewCritical = 1,

        /// <summary>
        /// Inform on each updates descriptors reception, if there is any critical update
        /// </summary>
        InformOnAvailableCritical = 2,

        /// <summary>
        /// Inform the client at each updates descriptors reception, if there is any new others update (not critical) (since the previous check for updates)
        /// </summary>
        InformOnNewNormal = 4

    }
}
