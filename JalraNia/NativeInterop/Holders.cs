using System;
using System.Collections.Generic;
using System.Net;
using VelriVia;

namespace NativeInterop
{
    // Accessors the obfuscated files call: each reads, sets or calls one member of its first argument.
    internal sealed partial class SlotHolder003 { internal static Exception Call(ushort method, string message) => new DownloadException(message, null); }
    internal sealed partial class SlotHolder004 { internal static ICredentials Get(IFileUploadOptions o) => o.Credentials; internal static ICredentials Call(IFileUploadOptions o) => o.Credentials; }
    internal sealed partial class MemoryUsageInvoker { internal static void Invoke(ConnectionWrapper.MemoryUsageHandler h, object sender, uint a, uint b, uint c, uint d, uint e) => h(sender, a, b, c, d, e); }
    internal sealed partial class ZipSyncCentralDirectorySizeGetter { internal static uint Invoke(UpdateClient.ZipSyncInfo z) => z.CentralDirectorySize; }
    internal sealed partial class ClientProductGetter { internal static IProduct Invoke(LicenseClient c, string code) => c.GetProduct(code); }
    internal sealed partial class SlotHolder012 { internal static IComm Get(IFileUploadOptions o) => o.Comm; internal static IComm Call(IFileUploadOptions o) => o.Comm; }
    internal sealed partial class UploadTaskTotalProgressSetter { internal static void Invoke(FileUploadTask t, long v) => t.TotalProgress = v; internal static void Call(FileUploadTask t, long v) => t.TotalProgress = v; }
    internal sealed partial class CommCreator { internal static IComm Invoke() => CommFactory.Create(); }
    internal sealed partial class DownloadItemFilePathSetter { internal static void Call(UpdateClient.DownloadItem i, string v) => i.DownloadFilePath = v; }
    internal sealed partial class TaskStatusEventArgsFactory { internal static TaskStatusEventArgs Invoke(ITaskManager m, ITask t, TaskState s, long p, long total, Exception e) => new TaskStatusEventArgs(m, t, s, p, total, e); }
    internal sealed partial class StateChangedInvoker { internal static void Invoke(ClientConnection.StateChangedHandler h, object sender) => h(sender); }
    internal sealed partial class SlotHolder020 { internal static IProduct Get(IFileUploadOptions o) => o.Product; }
    internal sealed partial class ErrorDispatcherDisposer { internal static void Invoke(ErrorDispatcher d) => d.Dispose(); }
    internal sealed partial class SlotHolder025 { internal static Exception Call(string message) => new DownloadException(message, null); }
    internal sealed partial class CommGetBytesInvoker { internal static void Invoke(IComm c, long? from, long? to, DownloadStatusDelegate s, object user, ref byte[] bytes) => c.GetBytes(from, to, s, user, ref bytes); }
    internal sealed partial class UploadTaskCurrentProgressSetter { internal static void Invoke(FileUploadTask t, long v) => t.CurrentProgress = v; internal static void Call(FileUploadTask t, long v) => t.CurrentProgress = v; }
    internal sealed partial class ClientProductUnregistrar { internal static void Invoke(LicenseClient c, IProduct p) => c.UnregisterProduct(p); }
    internal sealed partial class CommDownloadRangeInvoker { internal static void Invoke(IComm c, string path, long? from, long? to, DateTime modified, DownloadStatusDelegate s, object user) => c.DownloadRange(path, from, to, modified, s, user); }
    internal sealed partial class CommUploadInvoker { internal static void Call(IComm c, string folder, string file, UploadOverwritePolicy p, UploadStatusDelegate s, object user, ref string location) => c.Upload(folder, file, p, s, user, ref location); }
    internal sealed partial class ClientIdGetter { internal static string Invoke(LicenseClient c) => c.ClientId; internal static string Call(LicenseClient c) => c.ClientId; }
    internal sealed partial class SlotHolder033 { internal static Exception Call(string message) => new DownloadException(message, null); }
    internal sealed partial class SlotHolder034 { internal static Exception Invoke(string message) => new InvalidParameterException(message); }
    internal sealed partial class ManifestExceptionFactory { internal static Exception Call(string message, Exception e) => new ManifestException(message, e); }
    internal sealed partial class ProductCodeGetter { internal static string Invoke(ClientProduct p) => p.Code; }
    internal sealed partial class UnsupportedPackageExceptionFactory { internal static Exception Call(int packageType, string message) => new UnsupportedPackageException(packageType, message); }
    internal sealed partial class ZipSyncFileNamesSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, List<string> v) => z.SyncFileNames = v; }
    internal sealed partial class CommUploadMethodSetter { internal static void Call(IComm c, string method) => c.UploadMethod = method; }
    internal sealed partial class DownloadItemManifestInfoGetter { internal static UpdateClient.ManifestInfo Invoke(UpdateClient.DownloadItem i) => i.ManifestInfo; }
    internal sealed partial class NotificationCommandLineGetter { internal static string Invoke(DownloadState s) => s.Notification.CommandLine; }
    internal sealed partial class SlotHolder045 { internal static Exception Call(string message, Exception e) => new DownloadException(message, e); }
    internal sealed partial class SlotHolder046 { internal static Exception Call(string message) => new InvalidParameterException(message); }
    internal sealed partial class LogFilePathGetter { internal static string Call(InstrumentationLogFile f) => f.FilePath; }
    internal sealed partial class HandleBaseDisposer { internal static void Invoke(NativeHandleBase h, bool disposing) => h.DisposeBase(disposing); internal static void DisposeBase(NativeHandleBase h, bool disposing) => h.DisposeBase(disposing); }
    internal sealed partial class ManifestCurrentSetter { internal static void Invoke(UpdateClient.ManifestInfo m, uint v) => m.Current = v; }
    internal sealed partial class TaskOptionsGetter { internal static object Call(ITaskManager m, ITask t) => m.GetOptions(t); }
    internal sealed partial class ZipSyncLastEntryGetter { internal static uint Invoke(UpdateClient.ZipSyncInfo z) => z.LastEntry; }
    internal sealed partial class ManifestProcessedGetter { internal static uint Invoke(UpdateClient.ManifestInfo m) => m.Processed; }
    internal sealed partial class UploadOptionsDeleteOnCompletionSetter { internal static void Invoke(IFileUploadOptions o, bool? v) => o.DeleteOnCompletion = v; internal static void Call(IFileUploadOptions o, bool? v) => o.DeleteOnCompletion = v; }
    internal sealed partial class UploadOptionsTypeSetter { internal static void Invoke(IFileUploadOptions o, string v) => o.Type = v; internal static void Call(IFileUploadOptions o, string v) => o.Type = v; }
    internal sealed partial class ManifestFileSetter { internal static void Call(UpdateClient.ManifestInfo m, string v) => m.ManifestFile = v; }
    internal sealed partial class SlotHolder064 { internal static UploadOverwritePolicy? Invoke(IFileUploadOptions o) => o.OverwritePolicy; internal static UploadOverwritePolicy? Call(IFileUploadOptions o) => o.OverwritePolicy; }
    internal sealed partial class ClientProductRegistrar { internal static IProduct Invoke(LicenseClient c, string code, string version, string language, string platform) => c.RegisterProduct(code, version, language, platform); }
    internal sealed partial class FlxExceptionCodeGetter { internal static int Invoke(FlxException e) => e.Code; }
    internal sealed partial class ManifestTotalSizeSetter { internal static void Invoke(UpdateClient.ManifestInfo m, long v) => m.TotalSize = v; }
    internal sealed partial class DownloadStateUserContextGetter { internal static object Invoke(DownloadState s) => s.UserContext; }
    internal sealed partial class NotificationDownloadUrlGetter { internal static string Invoke(DownloadState s) => s.Notification.DownloadURL; }
    internal sealed partial class ConnectionWrapperDisposer { internal static void Invoke(ConnectionWrapper w) => w.Dispose(); }
    internal sealed partial class UploadOptionsServerSetter { internal static void Invoke(IFileUploadOptions o, string v) => o.Server = v; internal static void Call(IFileUploadOptions o, string v) => o.Server = v; }
    internal sealed partial class ZipSyncCentralDirectoryEntriesGetter { internal static uint Invoke(UpdateClient.ZipSyncInfo z) => z.CentralDirectoryEntries; }
    internal sealed partial class PayloadConverter { internal static void Call(NativeHandleBase product, byte[] input, ref byte[] output) => output = product.Native.Convert(HandleConverter.ToNative(product), input); internal static void Invoke(NativeHandleBase product, byte[] input, ref byte[] output) => Call(product, input, ref output); internal static void Convert(NativeHandleBase product, byte[] input, ref byte[] output) => Call(product, input, ref output); }
    internal sealed partial class ManifestCurrentSizeSetter { internal static void Invoke(UpdateClient.ManifestInfo m, long v) => m.CurrentSize = v; }
    internal sealed partial class DownloadItemFileNameGetter { internal static string Invoke(UpdateClient.DownloadItem i) => i.DownloadFileName; }
    internal sealed partial class UploadOptionsCredentialsSetter { internal static void Invoke(IFileUploadOptions o, ICredentials v) => o.Credentials = v; internal static void Call(IFileUploadOptions o, ICredentials v) => o.Credentials = v; }
    internal sealed partial class ManifestPreviousGetter { internal static uint Invoke(UpdateClient.ManifestInfo m) => m.Previous; }
    internal sealed partial class ZipSyncCentralDirectorySetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, byte[] v) => z.CentralDirectory = v; }
    internal sealed partial class ManifestLastSizeGetter { internal static long Invoke(UpdateClient.ManifestInfo m) => m.LastSize; }
    internal sealed partial class ZipSyncLastEntrySetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, uint v) => z.LastEntry = v; }
    internal sealed partial class ZipSyncCurrentSizeSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, long v) => z.CurrentSize = v; }
    internal sealed partial class DownloadItemFileSyncInfoGetter { internal static UpdateClient.ZipSyncInfo Invoke(UpdateClient.DownloadItem i) => i.FileSyncInfo; }
    internal sealed partial class MachineOSVersionGetter { internal static string Invoke(LicenseClient c) => c.MachineOSVersion; }
    internal sealed partial class UpdateCanceledExceptionFactory { internal static Exception Call(string message) => new UpdateCanceledException(message); }
    internal sealed partial class ProductHandleGetter { internal static NativeHandleBase Invoke(ClientProduct p) => p.Handle; internal static NativeHandleBase Call(ClientProduct p) => p.Handle; internal static NativeHandleBase Get(ClientProduct p) => p.Handle; }
    internal sealed partial class ProfileChangesUploader { internal static void Call(ProfileAdapter p) => p.Upload(false); }
    internal sealed partial class ZipSyncCurrentEntryGetter { internal static uint Invoke(UpdateClient.ZipSyncInfo z) => z.CurrentEntry; }
    internal sealed partial class SlotHolder098 { internal static string Get(IFileUploadOptions o) => o.Server; internal static string Call(IFileUploadOptions o) => o.Server; }
    internal sealed partial class ServerResponseIsClientErrorGetter { internal static bool Call(ServerResponseException e) => e.IsClientError; }
    internal sealed partial class ZipSyncTotalSizeSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, long v) => z.TotalSize = v; }
    internal sealed partial class UploadTaskCommSetter { internal static void Invoke(FileUploadTask t, IComm c) => t.Comm = c; }
    internal sealed partial class ManifestUrlGetter { internal static string Invoke(UpdateClient.ManifestInfo m) => m.ManifestURL; }
    internal sealed partial class NotificationLocalDirectoryGetter { internal static string Invoke(DownloadState s) => s.Notification.LocalDirectory; }
    internal sealed partial class NotificationPackageTypeGetter { internal static NotificationPackageType Invoke(DownloadState s) => s.Notification.PackageType; internal static NotificationPackageType Call(UpdateNotification n) => n.PackageType; }
    internal sealed partial class StoragePathGetter { internal static string Call(IConnect c) => c.StoragePath; }
    internal sealed partial class UploadTaskLocalFileNameSetter { internal static void Invoke(FileUploadTask t, string v) => t.LocalFileName = v; }
    internal sealed partial class DownloadItemExecuteAfterDownloadSetter { internal static void Call(UpdateClient.DownloadItem i, bool v) => i.ExecuteAfterDownload = v; }
    internal sealed partial class SlotHolder112 { internal static Exception Call(string message) => new InvalidParameterException(message); }
    internal sealed partial class UploadTaskExceptionGetter { internal static Exception Invoke(FileUploadTask t) => t.TaskException; }
    internal sealed partial class ZipSyncCentralDirectoryGetter { internal static byte[] Invoke(UpdateClient.ZipSyncInfo z) => z.CentralDirectory; }
    internal sealed partial class SlotHolder115 { internal static string Invoke(IFileUploadOptions o) => o.CustomServerFilePath; internal static string Call(IFileUploadOptions o) => o.CustomServerFilePath; }
    internal sealed partial class ClientConnectionDisposer { internal static void Call(ClientConnection c) => c.Dispose(); }
    internal sealed partial class SlotHolder117 { internal static IComm Invoke(IFileUploadOptions o) => o.Comm; internal static IComm Call(IFileUploadOptions o) => o.Comm; }
    internal sealed partial class SessionBaseDisposer { internal static void Invoke(SessionBase s, bool disposing) => s.DisposeBase(disposing); internal static void InvokeBaseDispose(SessionBase s, bool disposing) => s.DisposeBase(disposing); internal static void InvokeDispose(SessionBase s, bool disposing) => s.DisposeVirtual(disposing); }
    internal sealed partial class SlotHolder119 { internal static string Get(IFileUploadOptions o) => o.CustomServerFilePath; }
    internal sealed partial class UploadOptionsCustomServerFilePathSetter { internal static void Invoke(IFileUploadOptions o, string v) => o.CustomServerFilePath = v; internal static void Call(IFileUploadOptions o, string v) => o.CustomServerFilePath = v; }
    internal static class DownloadItemExecuteAfterDownloadGetter { internal static bool Invoke(UpdateClient.DownloadItem i) => i.ExecuteAfterDownload; }
    internal static class ZipSyncCentralDirectorySizeSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, uint v) => z.CentralDirectorySize = v; }
    internal static class InstanceHolder04 { internal static UploadOverwritePolicy? Get(IFileUploadOptions o) => o.OverwritePolicy; internal static UploadOverwritePolicy? Call(IFileUploadOptions o) => o.OverwritePolicy; }
    internal static class Disposer { internal static void Invoke(IDisposable d) => d.Dispose(); internal static void Call(IDisposable d) => d.Dispose(); internal static void InvokeDispose(IDisposable d) => d.Dispose(); internal static void Release(IDisposable d) => d.Dispose(); }
    internal static class ManifestCurrentGetter { internal static uint Invoke(UpdateClient.ManifestInfo m) => m.Current; }
    internal static class UploadOptionsCloner { internal static object Call(UploadOptions o) => o.Clone(); }
    internal static class InstanceHolder09 { internal static string Invoke(IFileUploadOptions o) => o.Server; internal static string Call(IFileUploadOptions o) => o.Server; }
    internal static class CommUrlSetter { internal static void Invoke(IComm c, string url) => c.Url = url; internal static void Call(IComm c, string url) => c.Url = url; }
    internal static class ZipSyncLastSizeSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, long v) => z.LastSize = v; }
    internal static class StatusCallbackInvoker { internal static NotificationUpdateStatus Invoke(UpdateStatusDelegate d, NotificationUpdateStage stage, long current, long total, DownloadState s, Exception e) => d(stage, current, total, s.Notification, e); }
    internal static class ClientConfigurationGetter { internal static string Invoke(LicenseClient c, string group, string name) => c.GetConfiguration(group, name); }
    internal static class CommIsUserDefinedGetter { internal static bool Call(IComm c) => c.IsUserDefined; }
    internal static class ZipSyncCurrentSizeGetter { internal static long Invoke(UpdateClient.ZipSyncInfo z) => z.CurrentSize; }
    internal static class ZipSyncCentralDirectoryOffsetGetter { internal static uint Invoke(UpdateClient.ZipSyncInfo z) => z.CentralDirectoryOffset; }
    internal static class RemoteSessionDisposer { internal static void Invoke(RemoteSession s) => s.Dispose(); }
    internal static class DownloadStateUserContextSetter { internal static void Invoke(DownloadState s, object v) => s.UserContext = v; }
    internal static class ManifestCurrentSizeGetter { internal static long Invoke(UpdateClient.ManifestInfo m) => m.CurrentSize; }
    internal static class InstanceHolder23 { internal static NativeHandleBase Call(IProduct p) => ((ClientProduct)p).Handle; }
    internal static class CommCredentialsGetter { internal static ICredentials Call(IComm c) => c.Credentials; }
    internal static class ZipSyncLastSizeGetter { internal static long Invoke(UpdateClient.ZipSyncInfo z) => z.LastSize; }
    internal static class InstanceHolder29 { internal static ICredentials Invoke(IFileUploadOptions o) => o.Credentials; internal static ICredentials Call(IFileUploadOptions o) => o.Credentials; }
    internal static class DownloadItemFileSyncInfoSetter { internal static void Invoke(UpdateClient.DownloadItem i, UpdateClient.ZipSyncInfo v) => i.FileSyncInfo = v; }
    internal static class InstanceHolder32 { internal static bool? Invoke(IFileUploadOptions o) => o.DeleteOnCompletion; internal static bool? Call(IFileUploadOptions o) => o.DeleteOnCompletion; }
    internal static class InstanceHolder33 { internal static string Get(IFileUploadOptions o) => o.Type; }
    internal static class UploadOptionsCommSetter { internal static void Invoke(IFileUploadOptions o, IComm v) => o.Comm = v; internal static void Call(IFileUploadOptions o, IComm v) => o.Comm = v; }
    internal static class EntryVisitorInvoker { internal static bool Invoke(Delegate visitor, uint index, uint offset, string name) => (bool)visitor.DynamicInvoke(index, offset, name); }
    internal static class InstanceHolder38 { internal static string Invoke(IFileUploadOptions o) => o.Type; internal static string Call(IFileUploadOptions o) => o.Type; }
    internal static class InstanceHolder39 { internal static bool? Get(IFileUploadOptions o) => o.DeleteOnCompletion; }
    internal static class ZipSyncFileNamesGetter { internal static List<string> Invoke(UpdateClient.ZipSyncInfo z) => z.SyncFileNames; }
    internal static class ManifestPreviousSetter { internal static void Invoke(UpdateClient.ManifestInfo m, uint v) => m.Previous = v; }
    internal static class InstanceHolder45 { internal static string GetProductCode(IProduct p) => p.Code; }
    internal static class InstanceHolder46 { internal static IProduct Call(UploadOptions o) => o.Product; }
    internal static class DownloadStatePausedSetter { internal static void Invoke(DownloadState s, bool v) => s.Paused = v; }
    internal static class ManifestUrlSetter { internal static void Invoke(UpdateClient.ManifestInfo m, string v) => m.ManifestURL = v; }
    internal static class ManifestTotalSizeGetter { internal static long Invoke(UpdateClient.ManifestInfo m) => m.TotalSize; }
    internal static class ManifestFileGetter { internal static string Invoke(UpdateClient.ManifestInfo m) => m.ManifestFile; }
    internal static class CommCredentialsSetter { internal static void Call(IComm c, ICredentials v) => c.Credentials = v; }
    internal static class UploadOptionsOverwritePolicySetter { internal static void Invoke(IFileUploadOptions o, UploadOverwritePolicy? v) => o.OverwritePolicy = v; internal static void Call(IFileUploadOptions o, UploadOverwritePolicy? v) => o.OverwritePolicy = v; }
    internal static class ManifestLastSizeSetter { internal static void Invoke(UpdateClient.ManifestInfo m, long v) => m.LastSize = v; }
    internal static class ZipSyncCentralDirectoryOffsetSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, uint v) => z.CentralDirectoryOffset = v; }
    internal static class DownloadItemFilePathGetter { internal static string Invoke(UpdateClient.DownloadItem i) => i.DownloadFilePath; }
    internal static class UploadOptionsResetter { internal static void Call(UploadOptions o) => o.Reset(); }
    internal static class ZipSyncTotalSizeGetter { internal static long Invoke(UpdateClient.ZipSyncInfo z) => z.TotalSize; }
    internal static class ZipSyncCurrentEntrySetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, uint v) => z.CurrentEntry = v; }
    internal static class NotificationStatusSender { internal static void Invoke(DownloadState s, NotificationStatusType type, uint error) => s.Notification.SendStatusMessage(type, error); }
    internal static class ZipSyncCentralDirectoryEntriesSetter { internal static void Invoke(UpdateClient.ZipSyncInfo z, ushort v) => z.CentralDirectoryEntries = v; }
    internal static class ManifestProcessedSetter { internal static void Invoke(UpdateClient.ManifestInfo m, uint v) => m.Processed = v; }
    internal static class DownloadStatePausedGetter { internal static bool Invoke(DownloadState s) => s.Paused; }
    internal static class CommDownloadInvoker { internal static void Invoke(IComm c, string folder, string file, DownloadStatusDelegate s, object user, ref string path, ref bool resume) => c.Download(folder, file, s, user, ref path, ref resume); }
    internal static class NotificationIndexGetter { internal static uint Invoke(DownloadState s) => s.Notification.Index; }
    internal static class ClientConfigurationSetter { internal static void Invoke(LicenseClient c, string group, string name, string value) => c.SetConfiguration(group, name, value); }
    internal static class DownloadStateLocalFileGetter { internal static string Invoke(DownloadState s) => s.LocalFile; }
    internal static class ProductProfileGetter { internal static IProfile Invoke(ClientProduct p) => p.Profile; }
    internal static class UploadTaskCreator { internal static IFileUploadTask Invoke(ClientProduct p, string file, string server, IComm comm) => p.CreateFileUploadTask(file, server, comm); }
    internal static class UploadTaskCurrentProgressGetter { internal static long Invoke(FileUploadTask t) => t.CurrentProgress; }
    internal static class DefaultHolder27 { internal static Exception Call(string message, Exception e) => new DownloadException(message, e); }
    internal static class DefaultHolder36 { internal static Exception Call(string message) => new InvalidParameterException(message); internal static Exception CreateException(string message) => new InvalidParameterException(message); internal static Exception Invoke(string message) => new InvalidParameterException(message); }
    internal static class UrlCommCreator { internal static IComm Invoke(string url) => CommFactory.Create(url); }
    internal static class UploadTaskProductGetter { internal static IProduct Invoke(FileUploadTask t) => t.Product; }
    internal static class DownloadItemFileNameSetter { internal static void Call(UpdateClient.DownloadItem i, string v) => i.DownloadFileName = v; }
    internal static class ProductNotificationServerGetter { internal static string Invoke(ClientProduct p) => p.NotificationServer; }
    internal static class UploadTaskTotalProgressGetter { internal static long Invoke(FileUploadTask t) => t.TotalProgress; }
    internal static class ErrorDescriptionGetter { internal static string Call(ClientConnection c, ErrorCode code) => c.GetErrorDescription(code); }
}
