using System;
using System.Runtime.Serialization;

namespace Welsaria.Omega.Core.Configuration.Ets
{
	/// <summary>
	/// This exception is thrown when the ETS failed to create a group object, that is needed to create an
	/// indicator, that is throwed when the ETS editing of a device is locked.
	/// </summary>
	[Serializable]
    public class DeviceEditingLockedException : Exception {
        public DeviceEditingLockedException() {}
        protected DeviceEditingLockedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

	/// <summary>
	/// Thrown when the loaded project with the specified name is not found.
	/// </summary>
	[Serializable]
    public class InvalidProjectException : Exception {
        public InvalidProjectException(string message) : base(message) {}
        protected InvalidProjectException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
