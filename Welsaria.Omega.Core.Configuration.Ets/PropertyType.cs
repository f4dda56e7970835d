using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// KNX property data types (PDT codes of the KNX standard) of device properties.
    /// </summary>
    public enum PropertyType : byte
    {
        [EnumMember]
        PDT_UNSIGNED_CHAR = 0x02
    }
}
