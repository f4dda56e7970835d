using System;
using VelriVia;

namespace NativeInterop
{
    // Constants, casts and type handles the obfuscated files call.
    internal static class BytesHolder { internal static readonly byte[] Bytes = null; }
    internal static class FailureHolder { internal static readonly Exception Failure = null; }
    internal static class PayloadHolder { internal static readonly object Payload = null; }
    internal static class ProductHolder { internal static readonly IProduct Product = null; }
    internal static class ConnectionHolder { internal static readonly IConnect Connection = null; }
    internal static class SettingsHolder { internal static readonly TokenClient Settings = null; }
    internal static class SessionHolder { internal static readonly LicenseClient Session = null; }
    internal static class StoreHolder { internal static readonly RemoteSession Store = null; }
    internal static class MessageSenderHolder { internal static readonly MessageSender Sender = null; }
    internal static class StatusCallbackHolder { internal static readonly UpdateStatusDelegate StatusCallback = null; }
    internal static class TaskManagerHolder { internal static readonly ITaskManager TaskManager = null; }
    internal static class ByteArrayLengthReader { internal static int GetLength(byte[] values) => values.Length; }
    internal static class StringArrayLengthReader { internal static int GetLength(string[] values) => values.Length; }
    internal static class CharArrayFactory { internal static char[] CreateArray(int length) => new char[length]; }
    internal static class IntPtrConverter { internal static IntPtr ToIntPtr(int value) => new IntPtr(value); }
    internal static class NullableUIntResetter { internal static void ResetValue(ref uint? value) => value = null; }
    internal static class NullableBoolResetter { internal static void ResetValue(ref bool? value) => value = null; }
    internal static class NullableOverwritePolicyResetter { internal static void ResetValue(ref UploadOverwritePolicy? value) => value = null; }
    internal static class StringNotEqualsComparer { internal static bool NotEquals(string a, string b) => a != b; }
    internal static class StringPairConcatenator { internal static string Concat(string a, string b) => a + b; }
    internal static class ThreeStringConcatenator { internal static string Concat(string a, string b, string c) => a + b + c; }
    internal static class StringTryCaster { internal static string TryCastAs(object value) => value as string; }
    internal static class StringCaster { internal static string CastTo(object value) => (string)value; }
    internal static class IntTryCaster { internal static int? TryCastAs(object value) => value as int?; }
    internal static class CommExceptionCaster { internal static CommException TryCastAs(Exception e) => e as CommException; }
    internal static class DownloadExceptionCaster { internal static DownloadException TryCastAs(Exception e) => e as DownloadException; }
    internal static class FlxExceptionCaster { internal static FlxException TryCastAs(Exception e) => e as FlxException; }
    internal static class InvalidSignatureExceptionCaster { internal static InvalidSignatureException TryCastAs(Exception e) => e as InvalidSignatureException; }
    internal static class ManifestExceptionCaster { internal static ManifestException TryCastAs(Exception e) => e as ManifestException; }
    internal static class ServerInvalidMessageTypeExceptionCaster { internal static ServerInvalidMessageTypeException TryCastAs(Exception e) => e as ServerInvalidMessageTypeException; }
    internal static class ServerResponseExceptionCaster { internal static ServerResponseException TryCastAs(Exception e) => e as ServerResponseException; }
    internal static class ServerResponseExceptionCastHelper { internal static ServerResponseException CastTo(Exception e) => (ServerResponseException)e; }
    internal static class UploadPolicyExceptionCaster { internal static UploadPolicyException TryCastAs(Exception e) => e as UploadPolicyException; }
    internal static class FileUploadOptionsCaster { internal static IFileUploadOptions TryCastAs(object value) => value as IFileUploadOptions; }
    internal static class NativeHandleCaster { internal static NativeHandle CastTo(NativeHandleBase handle) => (NativeHandle)handle; }
    internal static class UploadOptionsCaster { internal static UploadOptions CastTo(object value) => (UploadOptions)value; }
    internal static class ClientProductCaster { internal static ClientProduct TryCastAs(IProduct value) => value as ClientProduct; }
    internal static class ClientProductCastHelper { internal static ClientProduct CastTo(IProduct value) => (ClientProduct)value; }
    internal static class ProfileAdapterCaster { internal static ProfileAdapter TryCastAs(IProfile value) => value as ProfileAdapter; }
    internal static class ClientContextCaster { internal static ClientContext TryCastAs(object value) => value as ClientContext; }
    internal static class UploaderCaster { internal static Uploader TryCastAs(object value) => value as Uploader; }
    internal static class TaskStatusListenerCaster { internal static ITaskStatusListener TryCastAs(ITaskManager value) => value as ITaskStatusListener; }
    internal static class UploadServiceCaster { internal static IUploadService TryCastAs(IComm value) => value as IUploadService; }
    internal static class UploadServiceCastHelper { internal static IUploadService CastTo(IComm value) => (IUploadService)value; }
    internal static class InvalidProductLanguageExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InvalidProductLanguageException).TypeHandle; }
    internal static class InstrumentationLogFullExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InstrumentationLogFullException).TypeHandle; }
    internal static class ServerInvalidMessageTypeExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(ServerInvalidMessageTypeException).TypeHandle; }
    internal static class InvalidManifestFileExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InvalidManifestFileException).TypeHandle; }
    internal static class BadParameterExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(BadParameterException).TypeHandle; }
    internal static class CorruptDataExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(CorruptDataException).TypeHandle; }
    internal static class MaxDataSizeExceededExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(MaxDataSizeExceededException).TypeHandle; }
    internal static class InsufficientDataExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InsufficientDataException).TypeHandle; }
    internal static class InputTypeMismatchExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InputTypeMismatchException).TypeHandle; }
    internal static class ServerErrorResponseExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(ServerErrorResponseException).TypeHandle; }
    internal static class InvalidKeysExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InvalidKeysException).TypeHandle; }
    internal static class ExpiredKeysExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(ExpiredKeysException).TypeHandle; }
    internal static class InvalidSignatureExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(InvalidSignatureException).TypeHandle; }
    internal static class PersistStorageCreateExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistStorageCreateException).TypeHandle; }
    internal static class PersistInternalExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistInternalException).TypeHandle; }
    internal static class PersistCollectionNotFoundExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistCollectionNotFoundException).TypeHandle; }
    internal static class PersistCollectionCreateExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistCollectionCreateException).TypeHandle; }
    internal static class PersistAttributeSetExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistAttributeSetException).TypeHandle; }
    internal static class PersistAttributeNotFoundExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistAttributeNotFoundException).TypeHandle; }
    internal static class PersistParseExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistParseException).TypeHandle; }
    internal static class PersistStorageExceptionAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(PersistStorageException).TypeHandle; }
    internal static class ErrorCodeAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(ErrorCode).TypeHandle; }
    internal static class ErrorAccess { internal static RuntimeTypeHandle GetTypeHandle() => typeof(JalraNia.Error).TypeHandle; }
}
