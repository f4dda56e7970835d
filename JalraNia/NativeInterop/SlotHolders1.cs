namespace NativeInterop
{
    internal sealed class SlotHolder001
    {
        protected internal static readonly global::NativeInterop.SlotHolder001 Default;
    }
    internal sealed class SlotHolder002
    {
        internal static readonly global::NativeInterop.SlotHolder002 Shared;
    }
    internal sealed partial class SlotHolder003
    {
        internal static readonly global::NativeInterop.SlotHolder003 Shared;
    }
    internal sealed partial class SlotHolder004
    {
        protected internal static readonly global::NativeInterop.SlotHolder004 Default;
    }
    internal sealed class SlotHolder005
    {
        protected internal static readonly global::NativeInterop.SlotHolder005 Default;
    }
    internal sealed partial class MemoryUsageInvoker
    {
        protected internal static readonly global::NativeInterop.MemoryUsageInvoker Default;
    }
    internal sealed partial class ZipSyncCentralDirectorySizeGetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCentralDirectorySizeGetter Default;
    }
    internal sealed class CredentialsHolder
    {
        internal static global::System.Net.ICredentials Credentials;
    }
    internal sealed class SlotHolder009
    {
        protected internal static readonly global::NativeInterop.SlotHolder009 Default;
    }
    internal sealed partial class ClientProductGetter
    {
        protected internal static readonly global::NativeInterop.ClientProductGetter Default;
    }
    internal sealed class SlotHolder011
    {
        internal static readonly global::NativeInterop.SlotHolder011 Shared;
    }
    internal sealed partial class SlotHolder012
    {
        protected internal static readonly global::NativeInterop.SlotHolder012 Default;
    }
    internal sealed class TextHolder
    {
        internal static string Text;
    }
    internal sealed partial class UploadTaskTotalProgressSetter
    {
        internal static readonly global::NativeInterop.UploadTaskTotalProgressSetter Shared;
        protected internal static readonly global::NativeInterop.UploadTaskTotalProgressSetter Default;
    }
    internal sealed class SlotHolder015
    {
        internal static global::NativeInterop.ClientTransport Current;
    }
    internal sealed partial class CommCreator
    {
        internal static readonly global::NativeInterop.CommCreator Shared;
    }
    internal sealed partial class DownloadItemFilePathSetter
    {
        internal static readonly global::NativeInterop.DownloadItemFilePathSetter Shared;
    }
    internal sealed partial class TaskStatusEventArgsFactory
    {
        internal static readonly global::NativeInterop.TaskStatusEventArgsFactory Shared;
    }
    internal sealed partial class StateChangedInvoker
    {
        protected internal static readonly global::NativeInterop.StateChangedInvoker Default;
    }
    internal sealed partial class SlotHolder020
    {
        protected internal static readonly global::NativeInterop.SlotHolder020 Default;
    }
    internal sealed class SlotHolder021
    {
        protected internal static readonly global::NativeInterop.SlotHolder021 Default;
    }
    internal sealed class SlotHolder022
    {
        internal static readonly global::NativeInterop.SlotHolder022 Shared;
    }
    internal sealed class SlotHolder023
    {
        internal static readonly global::NativeInterop.SlotHolder023 Shared;
    }
    internal sealed partial class ErrorDispatcherDisposer
    {
        protected internal static readonly global::NativeInterop.ErrorDispatcherDisposer Default;
    }
    internal sealed partial class SlotHolder025
    {
        internal static readonly global::NativeInterop.SlotHolder025 Shared;
    }
    internal sealed partial class CommGetBytesInvoker
    {
        protected internal static readonly global::NativeInterop.CommGetBytesInvoker Default;
    }
    internal sealed class StatusClientHolder
    {
        internal static global::NativeInterop.StatusQueryClient StatusClient;
    }
    internal sealed partial class UploadTaskCurrentProgressSetter
    {
        internal static readonly global::NativeInterop.UploadTaskCurrentProgressSetter Shared;
        protected internal static readonly global::NativeInterop.UploadTaskCurrentProgressSetter Default;
    }
    internal sealed partial class ClientProductUnregistrar
    {
        protected internal static readonly global::NativeInterop.ClientProductUnregistrar Default;
    }
    internal sealed partial class CommDownloadRangeInvoker
    {
        protected internal static readonly global::NativeInterop.CommDownloadRangeInvoker Default;
    }
    internal sealed partial class CommUploadInvoker
    {
        protected internal static readonly global::NativeInterop.CommUploadInvoker Default;
    }
    internal sealed partial class ClientIdGetter
    {
        protected internal static readonly global::NativeInterop.ClientIdGetter Default;
    }
    internal sealed partial class SlotHolder033
    {
        internal static readonly global::NativeInterop.SlotHolder033 Shared;
    }
    internal sealed partial class SlotHolder034
    {
        internal static readonly global::NativeInterop.SlotHolder034 Shared;
    }
    internal sealed partial class ManifestExceptionFactory
    {
        internal static readonly global::NativeInterop.ManifestExceptionFactory Shared;
    }
    internal sealed class NotificationsHolder
    {
        internal static global::System.Collections.Generic.List<global::VelriVia.INotification> Notifications;
    }
    internal sealed partial class ProductCodeGetter
    {
        internal static readonly global::NativeInterop.ProductCodeGetter Shared;
    }
    internal sealed partial class UnsupportedPackageExceptionFactory
    {
        internal static readonly global::NativeInterop.UnsupportedPackageExceptionFactory Shared;
    }
    internal sealed partial class ZipSyncFileNamesSetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncFileNamesSetter Default;
    }
    internal sealed class SlotHolder040
    {
        protected internal static readonly global::NativeInterop.SlotHolder040 Default;
    }
    internal sealed class SlotHolder041
    {
        protected internal static readonly global::NativeInterop.SlotHolder041 Default;
    }
    internal sealed partial class CommUploadMethodSetter
    {
        protected internal static readonly global::NativeInterop.CommUploadMethodSetter Default;
    }
    internal sealed partial class DownloadItemManifestInfoGetter
    {
        protected internal static readonly global::NativeInterop.DownloadItemManifestInfoGetter Default;
    }
    internal sealed partial class NotificationCommandLineGetter
    {
        protected internal static readonly global::NativeInterop.NotificationCommandLineGetter Default;
    }
}
