using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FlxClientCommon;

namespace VelriVia
{
    /// <summary>Error codes of the connect client.</summary>
    public enum ErrorCode
    {
        [ErrorMessages.Description("No error")] Err_Success = 0,
        [ErrorMessages.Description("No update available")] Err_NoUpdate = 1,
        [ErrorMessages.Description("Operation pending")] Err_Pending = 2,
        [ErrorMessages.Description("Invalid product language")] Err_InvalidProductLanguage = 10,
        [ErrorMessages.Description("Instrumentation log is full")] Err_InstrumentationLogFull,
        [ErrorMessages.Description("Invalid server message type")] Err_ServerInvalidMessageType,
        [ErrorMessages.Description("Invalid manifest version")] Err_InvalidManifestVersion,
        [ErrorMessages.Description("Invalid manifest file")] Err_InvalidManifestFile,
        [ErrorMessages.Description("Bad parameter")] Err_BadParameter,
        [ErrorMessages.Description("Corrupt data")] Err_CorruptData,
        [ErrorMessages.Description("Provided data exceeds maximum size allowed")] Err_MaxDataSizeExceeded,
        [ErrorMessages.Description("The size of provided data is incorrect")] Err_InsufficientData,
        [ErrorMessages.Description("Input type mismatch")] Err_InputTypeMismatch,
        [ErrorMessages.Description("Server error response")] Err_ServerErrorResponse,
        [ErrorMessages.Description("Platform not enabled")] Err_PlatformNotEnabled,
        [ErrorMessages.Description("Invalid keys")] Err_InvalidKeys,
        [ErrorMessages.Description("Expired keys")] Err_ExpiredKeys,
        [ErrorMessages.Description("Invalid signature")] Err_InvalidSignature,
        [ErrorMessages.Description("Index out of bounds")] Err_IndexOutOfBounds,
        [ErrorMessages.Description("Storage cannot be created")] Err_PersistStorageCreate,
        [ErrorMessages.Description("Internal storage error")] Err_PersistInternal,
        [ErrorMessages.Description("Collection not found")] Err_PersistCollectionNotFound,
        [ErrorMessages.Description("Collection cannot be created")] Err_PersistCollectionCreate,
        [ErrorMessages.Description("Attribute cannot be set")] Err_PersistAttributeSet,
        [ErrorMessages.Description("Attribute not found")] Err_PersistAttributeNotFound,
        [ErrorMessages.Description("Storage cannot be parsed")] Err_PersistParse,
        [ErrorMessages.Description("Storage internal state error")] Err_PersistState,
        [ErrorMessages.Description("Storage error")] Err_PersistStorage
    }

    /// <summary>Status codes the notification server returns with a request.</summary>
    public enum MessageStatusCode
    {
        [ErrorMessages.Description("Success")] Success = 0,
        [ErrorMessages.Description("Invalid product code")] ServerInvalidProductCode = 3001,
        [ErrorMessages.Description("Invalid product version")] ServerInvalidProductVersion = 3003,
        [ErrorMessages.Description("Invalid language code")] ServerNotSupportedLanguage = 3005,
        [ErrorMessages.Description("Invalid request")] ServerInvalidRequest = 3007
    }

    public enum IdentityType { Unknown = 0, Publisher = 1, Product = 2 }

    /// <summary>Base of the errors of the connect client (also known as ElvavelException).</summary>
    public class FlxException : Exception
    {
        private readonly int code;

        public FlxException(string message) : base(message) { }
        public FlxException(string message, Exception inner) : base(message, inner) { }
        internal FlxException(JalraNia.Error error) : base(error.Message) { code = (int)error; }
        public FlxException(int code) : base(string.Format("Connect client error {0}", code)) { this.code = code; }

        /// <summary>Numeric code of the error.</summary>
        public int Code { get { return code; } }

        public ErrorCode ErrorCode { get { return (ErrorCode)code; } }

        /// <summary>Statuses the server sent with the failed request.</summary>
        public List<StatusInformation> Statuses { get; set; }

        internal List<StatusInformation> ServerStatuses { get { return Statuses; } set { Statuses = value; } }

        public sealed class ProgrammingErrorException : FlxException { internal ProgrammingErrorException(JalraNia.Error e) : base(e) { } }
        public sealed class UnknownErrorException : FlxException { internal UnknownErrorException(JalraNia.Error e) : base(e) { } }
        public sealed class InvalidDatabaseFlxVersionRequirementException : FlxException { internal InvalidDatabaseFlxVersionRequirementException(JalraNia.Error e) : base(e) { } }
    }

    /// <summary>A call of the public client interface was refused (a bad argument, an unusable storage path).</summary>
    public class PublicConnectException : FlxException { public PublicConnectException(string m) : base(m) { } internal PublicConnectException(JalraNia.Error e) : base(e) { } }
    public class InvalidParameterException : PublicConnectException { public InvalidParameterException() : base("Invalid parameter") { } public InvalidParameterException(string m) : base(m) { } }
    public class InvalidProductLanguageException : FlxException { internal InvalidProductLanguageException(JalraNia.Error e) : base(e) { } }
    public class InstrumentationLogFullException : FlxException { internal InstrumentationLogFullException(JalraNia.Error e) : base(e) { } }
    public class ServerInvalidMessageTypeException : FlxException { internal ServerInvalidMessageTypeException(JalraNia.Error e) : base(e) { } }
    public class InvalidManifestVersionException : FlxException { internal InvalidManifestVersionException(JalraNia.Error e) : base(e) { } }
    public class InvalidManifestFileException : FlxException { internal InvalidManifestFileException(JalraNia.Error e) : base(e) { } }
    public class BadParameterException : FlxException { internal BadParameterException(JalraNia.Error e) : base(e) { } }
    public class CorruptDataException : FlxException { internal CorruptDataException(JalraNia.Error e) : base(e) { } }
    public class MaxDataSizeExceededException : FlxException { internal MaxDataSizeExceededException(JalraNia.Error e) : base(e) { } }
    public class InsufficientDataException : FlxException { internal InsufficientDataException(JalraNia.Error e) : base(e) { } }
    public class InputTypeMismatchException : FlxException { internal InputTypeMismatchException(JalraNia.Error e) : base(e) { } }
    public class PlatformNotEnabledException : FlxException { internal PlatformNotEnabledException(JalraNia.Error e) : base(e) { } }
    public class InvalidKeysException : FlxException { internal InvalidKeysException(JalraNia.Error e) : base(e) { } }
    public class ExpiredKeysException : FlxException { internal ExpiredKeysException(JalraNia.Error e) : base(e) { } }
    public class InvalidSignatureException : FlxException { internal InvalidSignatureException(JalraNia.Error e) : base(e) { } }
    public class IndexOutOfBounds : FlxException { internal IndexOutOfBounds(JalraNia.Error e) : base(e) { } }
    public class PersistStorageCreateException : FlxException { internal PersistStorageCreateException(JalraNia.Error e) : base(e) { } }
    public class PersistInternalException : FlxException { internal PersistInternalException(JalraNia.Error e) : base(e) { } }
    public class PersistCollectionNotFoundException : FlxException { internal PersistCollectionNotFoundException(JalraNia.Error e) : base(e) { } }
    public class PersistCollectionCreateException : FlxException { internal PersistCollectionCreateException(JalraNia.Error e) : base(e) { } }
    public class PersistAttributeSetException : FlxException { internal PersistAttributeSetException(JalraNia.Error e) : base(e) { } }
    public class PersistAttributeNotFoundException : FlxException { internal PersistAttributeNotFoundException(JalraNia.Error e) : base(e) { } }
    public class PersistParseException : FlxException { internal PersistParseException(JalraNia.Error e) : base(e) { } }
    public class PersistStorageException : FlxException { internal PersistStorageException(JalraNia.Error e) : base(e) { } }

    /// <summary>The server answered the request with error statuses.</summary>
    public class ServerErrorResponseException : FlxException
    {
        internal ServerErrorResponseException(JalraNia.Error e) : base(e) { }
        internal ServerErrorResponseException(string message, List<StatusInformation> statuses) : base(message) { Statuses = statuses; }
        public List<StatusInformation> StatusInformation { get { return Statuses; } }
    }

    /// <summary>Errors of the communication channel.</summary>
    public class CommException : Exception { public CommException(string m, Exception inner) : base(m, inner) { } }

    /// <summary>The server could not be reached or answered with an HTTP error.</summary>
    public class ServerResponseException : CommException
    {
        public ServerResponseException(string m, int statusCode, Exception inner) : base(m, inner) { StatusCode = statusCode; }
        /// <summary>HTTP status of the answer, 0 when there was none.</summary>
        public int StatusCode { get; private set; }
        /// <summary>True when the server refused the request itself (a 4xx answer): trying again does not help.</summary>
        public bool IsClientError { get { return StatusCode >= 400 && StatusCode < 500; } }
    }

    public class ExternalCommException : CommException { public ExternalCommException(string m, Exception inner) : base(m, inner) { } }
    public class DownloadException : CommException { public DownloadException(string m, Exception inner) : base(m, inner) { } }
    public class UploadFailureException : CommException { public UploadFailureException(string m, Exception inner) : base(m, inner) { } }
    public class UploadPolicyException : UploadFailureException { public UploadPolicyException(string m) : base(m, null) { } }
    public class ManifestException : DownloadException { public ManifestException(string m, Exception inner) : base(m, inner) { } }
    public class UpdateCanceledException : DownloadException { public UpdateCanceledException(string m) : base(m, null) { } }
    public class UnsupportedPackageException : DownloadException { public UnsupportedPackageException(int packageType, string m) : base(m, null) { PackageType = packageType; } public int PackageType { get; private set; } }
}

namespace FlxClientCommon
{
    /// <summary>One status the server returned with a request.</summary>
    public sealed class StatusInformation
    {
        public StatusInformation(VelriVia.MessageStatusCode code, string message) { Code = code; Message = message; }
        public VelriVia.MessageStatusCode Code { get; private set; }
        public string Message { get; private set; }
    }
}
