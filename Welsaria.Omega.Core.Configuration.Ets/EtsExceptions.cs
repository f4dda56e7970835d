using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Thrown when no product of the ETS database matches the H2P code of a device to create.
    /// </summary>
    [Serializable]
    public class H2PNotFoundException : Exception
    {
        public string H2P { get; }

        public H2PNotFoundException(string h2p) : base($"H2P {h2p} not found in the ETS database")
        {
            H2P = h2p;
        }

        protected H2PNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            H2P = info.GetString("H2P");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("H2P", H2P);
        }
    }

    /// <summary>
    /// Thrown when the identified device is not in the ETS project.
    /// </summary>
    [Serializable]
    public class DeviceNotFoundException : Exception
    {
        public string Id { get; }

        public DeviceNotFoundException(string id) : base($"Device {id} not found in the ETS project")
        {
            Id = id;
        }

        protected DeviceNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Id = info.GetString("Id");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id);
        }
    }

    /// <summary>
    /// Thrown when the ETS device has no active communication object with the datapoint index.
    /// </summary>
    [Serializable]
    public class DatapointNotFoundException : Exception
    {
        public string DeviceId { get; }
        public int Index { get; }

        public DatapointNotFoundException(string deviceId, int index) : base($"Datapoint {index} not found on device {deviceId}")
        {
            DeviceId = deviceId;
            Index = index;
        }

        protected DatapointNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            DeviceId = info.GetString("DeviceId");
            Index = info.GetInt32("Index");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DeviceId", DeviceId);
            info.AddValue("Index", Index);
        }
    }

    /// <summary>
    /// Thrown when ETS downloads are canceled.
    /// </summary>
    [Serializable]
    public class EtsDownloadCanceledException : Exception
    {
        public EtsDownloadCanceledException(string message) : base(message) {}

        protected EtsDownloadCanceledException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Thrown when ETS has no KNX bus interface to reach the bus.
    /// </summary>
    [Serializable]
    public class BusInterfaceNotAvailableException : Exception
    {
        public BusInterfaceNotAvailableException(string message) : base(message) {}

        protected BusInterfaceNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Thrown when ETS could not be started.
    /// </summary>
    [Serializable]
    public class EtsLaunchFailedException : Exception
    {
        public EtsLaunchFailedException(string message) : base(message) {}

        protected EtsLaunchFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
