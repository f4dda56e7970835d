using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Indicates the current downloads progression state.
    /// </summary>
    public enum DownloadProgressState
    {
        /// <summary>
        /// Indicates that ETS is currently turning the local bus interface into configuration mode.
        /// </summary>
        [EnumMember]
        ProgModeRequested = -100,

        /// <summary>
        /// Indicates that the last configuration part is sent to the devices over the bus.
        /// </summary>
        [EnumMember]
        LastConfigEnded = 100
    }
}
