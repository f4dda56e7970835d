using System.ServiceModel;
using System.Threading.Tasks;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Specifies the KNX ETS project management service.
    /// </summary>
    /// <remarks>
    /// WCF architecture:
    /// https://docs.microsoft.com/fr-fr/dotnet/framework/wcf/samples/fault-contract-alpha
    /// https://stackoverflow.com/a/9484435
    /// </remarks>
    [ServiceContract]
    public interface IEtsProjectManager
    {
        /// <summary>
        /// Gets a value indicating whether this instance of ETS is available for project managment.
        /// </summary>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<bool> IsAvailableAsync();

        /// <summary>
        /// Gets the supported devices number by this ETS installation.
        /// </summary>
        /// <returns>The number of devices that can be added into an ETS project.</returns>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<uint> GetSupportedDevicesCount();

        /// <summary>
        /// Checks if the KNX bus can be reached during offline lifetime of ETS project.
        /// </summary>
        /// <param name="deviceId">The device ID to connect to.</param>
        /// <returns>True if the connection is available otherwise, false.</returns>
        /// <remarks>Connection is mandatory for client ETS SDK at OnProjectLoaded.</remarks>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<bool> IsConnectionAvailableAsync(string deviceId);

        /// <summary>
        /// Clears the ETS project currently managed.
        /// </summary>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DeviceEditingLockedException">When there is no temporary device to edit.</exception>
        /// <exception cref="System.InvalidOperationException">When a configuration is in progress.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(DeviceEditingLockedException))]
        [FaultContract(typeof(System.InvalidOperationException))]
        [FaultContract(typeof(System.Exception))]
        Task ClearAsync();

        /// <summary>
        /// Adds a new building part during ETS project creation.
        /// </summary>
        /// <param name="id">Identifier of a new building part.</param>
        /// <param name="name">Name of the new building part.</param>
        /// <param name="type">Type of the new building part.</param>
        /// <param name="parentId">Identifier of the parent. Empty string for root building part.</param>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task AddBuildingPartAsync(string id, string name, BuildingPartType type, string parentId);

        /// <summary>
        /// Creates and adds a new device by using a product's ETS database during ETS project creation.
        /// </summary>
        /// <param name="id">Identifier of a new device.</param>
        /// <param name="h2p">H2P code of a device to create.</param>
        /// <param name="orderNumber">Industrial product reference to build a new device.</param>
        /// <param name="name">Product designation to build a new device.</param>
        /// <param name="line">The line where the device is located on the topology.</param>
        /// <param name="mainLineMedium">Medium coupler of the line where the device resident on the topology.</param>
        /// <param name="ia">The individual address to assign to the device.</param>
        /// <param name="buildingPart">Identifier of a building part to place the device.</param>
        /// <param name="withConfigurationLoaded">Indicates if the device must be loaded with its configuration (parameters loaded and group objects linked) from application.</param>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.H2PNotFoundException">When the code cannot be found in ETS database.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(H2PNotFoundException))]
        [FaultContract(typeof(System.Exception))]
        Task AddDeviceAsync(string id, string h2p, string orderNumber, string name, int line, string mainLineMedium, int ia, string buildingPart, bool withConfigurationLoaded);

        /// <summary>
        /// Sets a parameter and its value of an ETS device.
        /// </summary>
        /// <param name="deviceId">The device hashcode where the parameter come from.</param>
        /// <param name="id">The identifier of the device parameter to set.</param>
        /// <param name="value">The device parameter value. It depends on the parameter, value must be inside min/max and have the accepted step.</param>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.ParameterNotSetException">When the device parameter value has not been set.</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.ParameterNotFoundException">When the identified device parameter cannot be found on the ETS device (device update required).</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DeviceNotFoundException">When the identified device cannot be found on ETS project (device update required).</exception>
        /// <exception cref="System.IndexOutOfRangeException">When the parameter value cannot be set.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ParameterNotSetException))]
        [FaultContract(typeof(ParameterNotFoundException))]
        [FaultContract(typeof(DeviceNotFoundException))]
        [FaultContract(typeof(System.IndexOutOfRangeException))]
        [FaultContract(typeof(System.Exception))]
        Task SetParameterAsync(string deviceId, string id, string value);

        /// <summary>
        /// Sets a Communication Object's Datapoints Address Book Mapping in ETS project.
        /// </summary>
        /// <param name="deviceId">The device hashcode where the communication object come from.</param>
        /// <param name="index">The Communication Object datapoint index.</param>
        /// <param name="address">The Communication Object datapoint address in the Address Book.</param>
        /// <param name="sending">The Datapoint transmitted on the bus if the Communication Object is sent over the bus.</param>
        /// <param name="transmit">The Datapoint transmitted on the bus if the Communication Object is periodically sent.</param>
        /// <param name="addressName">The name of the Datapoint Address. Must match the address in the Address Book.</param>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.InvalidProjectException">When the Datapoint cannot be linked because of ETS project's configuration errors.</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DatapointNotFoundException">When the identified Datapoint cannot be found on the ETS device (device update required).</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DeviceNotFoundException">When the identified device cannot be found on ETS project (device update required).</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(InvalidProjectException))]
        [FaultContract(typeof(DatapointNotFoundException))]
        [FaultContract(typeof(DeviceNotFoundException))]
        [FaultContract(typeof(System.Exception))]
        Task LinkDatapointAsync(string deviceId, int index, int address, bool sending, bool transmit, string addressName);

        /// <summary>
        /// Configures devices on the KNX installation.
        /// </summary>
        /// <param name="deviceId">The device hashcode to configure.</param>
        /// <param name="withIndividualAddress">Indicates if the device configuration includes KNX individual address.</param>
        /// <param name="withParameters">Indicates if the device configuration includes parameters.</param>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DeviceNotFoundException">When the identified device cannot be found on ETS project (device update required).</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.EtsDownloadFailedException">When an unhandled error occurs during ETS downloads.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundException))]
        [FaultContract(typeof(EtsDownloadFailedException))]
        [FaultContract(typeof(System.Exception))]
        Task ConfigureAsync(string deviceId, bool withIndividualAddress, bool withParameters);

        /// <summary>
        /// Unloads devices on the KNX installation.
        /// </summary>
        /// <param name="deviceId">The device hashcode to unload.</param>
        /// <param name="withIndividualAddress">Indicates if the device unload includes KNX individual address.</param>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.DeviceNotFoundException">When the identified device cannot be found on ETS project (device update required).</exception>
        /// <exception cref="Welsaria.Omega.Core.Configuration.Ets.EtsDownloadFailedException">When an unhandled error occurs during ETS downloads.</exception>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundException))]
        [FaultContract(typeof(EtsDownloadFailedException))]
        [FaultContract(typeof(System.Exception))]
        Task UnloadAsync(string deviceId, bool withIndividualAddress);

        /// <summary>
        /// Cancels pending operations (usually ETS downloads).
        /// </summary>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task CancelPendingOperationsAsync();

        /// <summary>
        /// Gets the pending configuration progress between 0% to 100%.
        /// </summary>
        /// <returns>The progress of the pending download between 0 and 100 otherwise a constant value defined by <see cref="Welsaria.Omega.Core.Configuration.Ets.DownloadProgressState"/>.</returns>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<int> GetConfigurationProgressAsync();

        /// <summary>
        /// Gets the pending configuration result.
        /// </summary>
        /// <returns>The terminaison state of the configuration.</returns>
        /// <exception cref="System.Exception">When an unhandled error occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(System.Exception))]
        Task<DownloadTerminationState> GetConfigurationTerminationStateAsync();
    }
}
