using System.ServiceModel;
using System.Threading.Tasks;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Specifies the KNX ETS runtime network service.
    /// </summary>
    /// <remarks>
    /// WCF architecture:
    /// https://docs.microsoft.com/fr-fr/dotnet/framework/wcf/samples/fault-contract-alpha
    /// https://stackoverflow.com/a/9484435
    /// </remarks>
    [ServiceContract]
    public interface IEtsRuntimeNetwork
    {
        /// <summary>
        /// Gets a value indicating whether this instance of ETS is already initialized to read/write to a bus.
        /// </summary>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<bool> IsAvailableAsync();

        /// <summary>
        /// Writes a value on an address in KNX GroupValue_Write mode.
        /// </summary>
        /// <param name="groupAddress">The KNX GroupValue.</param>
        /// <param name="less7Bits">True if data size is a single byte (data can embed up to 6 bits). False Otherwise.</param>
        /// <param name="data">The value to write to the bus. Byte array to embed up to 14 bytes.</param>
        /// <exception cref="System.InvalidOperationException">When the write can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task GroupCommunicationWriteAsync(int groupAddress, bool less7Bits, byte[] data);

        /// <summary>
        /// Writes a value to a KNX device memory.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <param name="address">The memory device address to write.</param>
        /// <param name="data">The value to write to the device memory.</param>
        /// <param name="mask">The device memory mask. Default no mask.</param>
        /// <param name="verify">True to verify that data is successfully written.</param>
        /// <exception cref="System.InvalidOperationException">When the write can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task WriteMemoryAsync(int ia, uint address, byte[] data, byte[] mask = null, bool verify = false);

        /// <summary>
        /// Reads a value from a KNX device memory.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <param name="address">The memory device address to read.</param>
        /// <param name="size">The size of the value to read from the device memory.</param>
        /// <returns>The value read from the device memory.</returns>
        /// <exception cref="System.InvalidOperationException">When the read can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task<byte[]> ReadMemoryAsync(int ia, uint address, uint size);

        /// <summary>
        /// Reads the software version from a KNX device.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <returns>The device mask version.</returns>
        /// <exception cref="System.InvalidOperationException">When the read can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task<ushort> ReadMaskVersionAsync(int ia);

        /// <summary>
        /// Converts object type OT and object occurence into device object index.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <param name="objectType">Object type in KNX KnxPropertyObjectType enumeration.</param>
        /// <param name="occurence">The occurence of the device object type.</param>
        /// <returns>The object index.</returns>
        /// <exception cref="System.InvalidOperationException">When the read can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task<byte> ReadObjectIndex(int ia, ushort objectType, byte occurence);

        /// <summary>
        /// Writes a property value to a KNX device.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <param name="objectIndex">The KNX device object index.</param>
        /// <param name="propertyId">The KNX device object property ID.</param>
        /// <param name="propertyType">The KNX device property descriptor.</param>
        /// <param name="startElement">The property array element.</param>
        /// <param name="count">The number of array element to set.</param>
        /// <param name="data">The data to write to the property.</param>
        /// <param name="mask">The data mask. Use mask if value are only partially set.</param>
        /// <param name="verify">Control for data verification.</param>
        /// <exception cref="System.InvalidOperationException">When the write can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task WritePropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask = null, bool verify = false);

        /// <summary>
        /// Reads a property from a KNX device.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <param name="objectIndex">The KNX device object index.</param>
        /// <param name="propertyId">The KNX device property ID.</param>
        /// <param name="propertyType">The KNX device property size.</param>
        /// <param name="startElement">The property array element.</param>
        /// <param name="count">The number of array element to be read.</param>
        /// <param name="size">The number of array element to read.</param>
        /// <returns>The data of the device property.</returns>
        /// <exception cref="System.InvalidOperationException">When the read can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task<byte[]>  ReadPropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, uint size);

        /// <summary>
        /// Pings a KNX device.
        /// </summary>
        /// <param name="ia">The individual address of the destination device.</param>
        /// <returns>True if device responds properly otherwise False on failure.</returns>
        /// <exception cref="System.InvalidOperationException">When the ping can't be performed.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task<bool> PingAsync(int ia);
    }
}
