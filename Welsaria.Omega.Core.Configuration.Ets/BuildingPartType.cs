using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Represents the various kind of building parts in a building structure in an ETS project.
    /// </summary>
    public enum BuildingPartType
    {
        /// <summary>
        /// Root of a building structure.
        /// </summary>
        [EnumMember]
        Building,

        /// <summary>
        /// Generic building sub structure.
        /// </summary>
        [EnumMember]
        BuildingPart,

        /// <summary>
        /// Building sub structure that represents a floor into building.
        /// </summary>
        [EnumMember]
        Floor,

        /// <summary>
        /// Building sub structure that represents a stairway into building.
        /// </summary>
        [EnumMember]
        Stairway,

        /// <summary>
        /// Building sub structure that represents a room into building.
        /// </summary>
        [EnumMember]
        Room,

        /// <summary>
        /// Building sub structure that represents a corridor into building.
        /// </summary>
        [EnumMember]
        Corridor,

        /// <summary>
        /// Building sub structure that represents a distribution board into building.
        /// </summary>
        [EnumMember]
        DistributionBoard
    }
}
