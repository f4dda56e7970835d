namespace Welsaria.Omega.Core.Library.Protocol.Fieldbus.Knx
{
    /// <summary>
    /// KNX data type of a group address, in the order of the controllers' data types (IO.Swagger KnxDt),
    /// which 006 converts it to by its number. No caller names a member yet.
    /// </summary>
    public enum KnxDataType
    {
    }
}
