// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): the Knx.Ets.Common.Types
// enumerations that Omega's parts name, with the members they call.

namespace Knx.Ets.Common.Types
{
    /// <summary>The end state of an online operation (download, unload).</summary>
    public enum OnlineOperationState
    {
        Finished,
        Cancelled,
        Error
    }
}

namespace Knx.Ets.Common.Types.Strategies
{
    /// <summary>How new objects get their addresses when added to a collection.</summary>
    public enum AddressAllocations
    {
        /// <summary>The first free addresses from the start address upwards.</summary>
        ASCENDING
    }
}

namespace Knx.Ets.Common.Types.Enumerations
{
    public enum BuildingPartType
    {
        Building,
        BuildingPart,
        Floor,
        Stairway,
        Room,
        Corridor,
        DistributionBoard
    }

    public enum GroupAddressStyle
    {
        Free,
        Two,
        Three
    }

    /// <summary>The access that the ETS user has to a parameter.</summary>
    public enum Access
    {
        None,
        Read,
        ReadWrite
    }

    public enum BaseTypes
    {
        Unsigned
    }

    public enum NumberTypes
    {
        SignedInteger,
        UnsignedInteger
    }

    /// <summary>The size of a communication object.</summary>
    public enum ComObjectSize
    {
        Size1Bit,
        Size2Bit,
        Size4Bit,
        Size1Byte,
        Size2Bytes,
        Size4Bytes
    }

    /// <summary>KNX property data types (codes of the KNX standard).</summary>
    public enum PropType : byte
    {
        PDT_GENERIC_02 = 0x12
    }

    public enum WriteOptions
    {
        None,
        Verify
    }
}
