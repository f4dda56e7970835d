using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Indicates the current downloads termination state.
    /// </summary>
    public enum DownloadTerminationState
    {
        /// <summary>
        /// Indicates that downloads are currently in progress and the download termination state is unknown.
        /// </summary>
        [EnumMember]
        Running = 1,

        /// <summary>
        /// Downloads are completed successfully.
        /// </summary>
        [EnumMember]
        Success = 2,

        /// <summary>
        /// Downloads are canceled.
        /// </summary>
        [EnumMember]
        Canceled = 3,

        /// <summary>
        /// Something wrong happened on downloads.
        /// </summary>
        [EnumMember]
        Failed = 4
    }
}
