/*
 * Exception for failures not otherwise classified, with the standard constructors plus one that
 * wraps an inner exception under a fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.SesuBrick
{
    [Serializable]
    public class UnknownSesuException : Exception
    {
        public UnknownSesuException(string message) : base(message) { }

        public UnknownSesuException()
        {
        }

        public UnknownSesuException(Exception exception) : base("Unknown exception occurred", exception) { }

        public UnknownSesuException(string message, Exception exception) : base(message, exception) { }

        /// <summary>
        /// Rebuilds the exception from serialized data, which goes with the Serializable attribute.
        /// </summary>
        protected UnknownSesuException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
