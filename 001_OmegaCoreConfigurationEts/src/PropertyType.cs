using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// KNX property data types (PDT codes of the KNX standard) of device properties.
    /// </summary>
    public enum PropertyType : byte
    {
        [EnumMember]
        PDT_CONTROL = 0x00,

        [EnumMember]
        PDT_CHAR = 0x01,

        [EnumMember]
        PDT_UNSIGNED_CHAR = 0x02,

        [EnumMember]
        PDT_INT = 0x03,

        [EnumMember]
        PDT_UNSIGNED_INT = 0x04,

        [EnumMember]
        PDT_LONG = 0x08,

        [EnumMember]
        PDT_UNSIGNED_LONG = 0x09,

        [EnumMember]
        PDT_GENERIC_01 = 0x11,

        [EnumMember]
        PDT_GENERIC_02 = 0x12,

        [EnumMember]
        PDT_GENERIC_06 = 0x16
    }
}
