/*
 * Defines the library's exception types for unreachable servers, wrong server addresses, unknown
 * product codes or versions, and unsupported cultures. Each type follows the standard serializable
 * exception pattern, with the usual constructors plus a protected serialization constructor. The
 * domain-specific constructors build a readable message from their arguments and keep those
 * arguments in properties with private setters. Product codes appear in messages as braced,
 * upper-case GUIDs.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace JaldeMex.SesuBrick
{
    [Serializable]
    public class NoConnectionException : Exception
    {
        /// <summary>
        /// Leaves Server null and uses the base default message.
        /// </summary>
        public NoConnectionException()
        {
        }

        /// <summary>
        /// The message is the server text followed by a fixed phrase, e.g. "srv01" gives "srv01
        /// could not be reached"; the given exception is kept as InnerException.
        /// </summary>
        public NoConnectionException(string server, Exception exception)
            : base(server + " could not be reached", exception)
        {
            Server = server;
        }

        public NoConnectionException(string server)
            : base(server + " could not be reached")
        {
            Server = server;
        }

        protected NoConnectionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string Server { get; private set; }

        /// <summary>
        /// Demands serialization-formatter permission from callers, then defers entirely to the
        /// base implementation.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [Serializable]
    public class NotSupportedCultureException : Exception
    {
        public NotSupportedCultureException(string message) : base(message)
        {
        }

        /// <summary>
        /// Builds its message from the culture's LCID and name, e.g. en-US gives "Lcid: 1033 Name:
        /// en-US is not supported"; a null culture leaves both fields empty instead of throwing.
        /// </summary>
        public NotSupportedCultureException(CultureInfo cultureInfo, Exception exception)
            : base("Lcid: " + GetLcid(cultureInfo) + " Name: " + GetName(cultureInfo) + " is not supported", exception)
        {
        }

        public NotSupportedCultureException() : base("Unknown error occurred during retrieval of the updates")
        {
        }

        public NotSupportedCultureException(string message, Exception exception) : base(message, exception)
        {
        }

        protected NotSupportedCultureException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Formats the LCID with the invariant culture so the digits do not depend on the current
        /// thread culture; null yields an empty string.
        /// </summary>
        private static string GetLcid(CultureInfo cultureInfo)
        {
            string lcid = "";
            if (cultureInfo != null)
            {
                lcid = cultureInfo.LCID.ToString(CultureInfo.InvariantCulture);
            }

            return lcid;
        }

        private static string GetName(CultureInfo cultureInfo)
        {
            string name = "";
            if (cultureInfo != null)
            {
                name = cultureInfo.Name;
            }

            return name;
        }
    }

    [Serializable]
    public class WrongServerUrlException : Exception
    {
        /// <summary>
        /// Appends fixed guidance to the server text, e.g. "srv01" gives "srv01 could not be found.
        /// Please specify a valid JaldeMex notification server url".
        /// </summary>
        public WrongServerUrlException(string server)
            : base(server + " could not be found. Please specify a valid JaldeMex notification server url")
        {
            Server = server;
        }

        public WrongServerUrlException()
        {
        }

        public WrongServerUrlException(string message, Exception exception)
            : base(message, exception)
        {
        }

        protected WrongServerUrlException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Set only by the single-argument constructor; the other constructors leave it null.
        /// </summary>
        public string Server { get; private set; }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [Serializable]
    public class InvalidProductCodeException : Exception
    {
        /// <summary>
        /// Format "B" writes the GUID as hyphenated hex groups inside braces, and ToUpper with the
        /// invariant culture makes the letters upper-case regardless of the current culture.
        /// </summary>
        public InvalidProductCodeException(Guid productCode, Exception exception)
            : base(
                "Product code " + productCode.ToString("B").ToUpper(CultureInfo.InvariantCulture) +
                " does not exist on the server. Please create this product code on the server or use an existing product code.",
                exception)
        {
            ProductCode = productCode;
        }


        public InvalidProductCodeException(string message) : base(message)
        {
        }

        public InvalidProductCodeException(string message, Exception exception) : base(message, exception)
        {
        }

        public InvalidProductCodeException()
        {
        }

        protected InvalidProductCodeException(SerializationInfo serializationInfo,
                                              StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Set only by the constructor taking a Guid; the other constructors leave it at its
        /// default value.
        /// </summary>
        public Guid ProductCode { get; private set; }


        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [Serializable]
    public class InvalidProductVersionException : Exception
    {
        /// <summary>
        /// Combines the version and the formatted product code into one message, e.g. version "2.1"
        /// gives "Version 2.1 is not available on the server for the product code {…}. Please
        /// create the version on the server or use an existing version".
        /// </summary>
        public InvalidProductVersionException(Guid productCode, string version, Exception exception)
            : base(
                "Version " + version + " is not available on the server for the product code " +
                productCode.ToString("B").ToUpper(CultureInfo.InvariantCulture) +
                ". Please create the version on the server or use an existing version", exception)
        {
            ProductCode = productCode;
            ProductVersion = version;
        }


        public InvalidProductVersionException(string message) : base(message)
        {
        }

        public InvalidProductVersionException()
        {
        }

        public InvalidProductVersionException(string message, Exception exception) : base(message, exception)
        {
        }

        protected InvalidProductVersionException(SerializationInfo serializationInfo,
                                                 StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Both properties are set only by the three-argument constructor; the message-only
        /// constructors leave them at their defaults.
        /// </summary>
        public Guid ProductCode { get; private set; }
        public string ProductVersion { get; private set; }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
