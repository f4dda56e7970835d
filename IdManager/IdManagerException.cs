/*
 * Exception that the license readers throw when the licensing library is not ready or returns a
 * nonzero result. It has message and inner-exception constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace JaldeMex.SoftwareUpdate
{
    [Serializable]
    public class IdManagerException : Exception
    {
        public IdManagerException(string message)
            : base(message)
        {
        }

        public IdManagerException(string message, Exception exception)
            : base(message, exception)
        {
        }

        public IdManagerException()
        {
        }

        /// <summary>
        /// Deserialization constructor, needed for the [Serializable] type to round-trip through a
        /// formatter.
        /// </summary>
        protected IdManagerException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
