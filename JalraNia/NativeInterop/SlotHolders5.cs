namespace NativeInterop
{
    internal sealed class DispatcherHolder
    {
        internal static global::NativeInterop.ErrorDispatcher Dispatcher;
    }
    internal sealed partial class StoragePathGetter
    {
        protected internal static readonly global::NativeInterop.StoragePathGetter Default;
    }
    internal sealed partial class UploadTaskLocalFileNameSetter
    {
        internal static readonly global::NativeInterop.UploadTaskLocalFileNameSetter Shared;
    }
    internal sealed partial class DownloadItemExecuteAfterDownloadSetter
    {
        internal static readonly global::NativeInterop.DownloadItemExecuteAfterDownloadSetter Shared;
    }
    internal sealed class SlotHolder111
    {
        internal static readonly global::NativeInterop.SlotHolder111 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder111 Default;
    }
    internal sealed partial class SlotHolder112
    {
        internal static readonly global::NativeInterop.SlotHolder112 Shared;
    }
    internal sealed partial class UploadTaskExceptionGetter
    {
        internal static readonly global::NativeInterop.UploadTaskExceptionGetter Shared;
    }
    internal sealed partial class ZipSyncCentralDirectoryGetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCentralDirectoryGetter Default;
    }
    internal sealed partial class SlotHolder115
    {
        internal static readonly global::NativeInterop.SlotHolder115 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder115 Default;
    }
    internal sealed partial class ClientConnectionDisposer
    {
        internal static readonly global::NativeInterop.ClientConnectionDisposer Shared;
        protected internal static readonly global::NativeInterop.ClientConnectionDisposer Default;
    }
    internal sealed partial class SlotHolder117
    {
        internal static readonly global::NativeInterop.SlotHolder117 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder117 Default;
    }
    internal sealed partial class SessionBaseDisposer
    {
        protected internal static readonly global::NativeInterop.SessionBaseDisposer Default;
        internal static readonly global::NativeInterop.SessionBaseDisposer Shared;
    }
    internal sealed partial class SlotHolder119
    {
        protected internal static readonly global::NativeInterop.SlotHolder119 Default;
    }
    internal sealed partial class UploadOptionsCustomServerFilePathSetter
    {
        internal static readonly global::NativeInterop.UploadOptionsCustomServerFilePathSetter Shared;
        protected internal static readonly global::NativeInterop.UploadOptionsCustomServerFilePathSetter Default;
    }
    internal interface IClientContext
    {
        global::VelriVia.IConnect Connection { get; }

        global::NativeInterop.LicenseClient Session { get; }

        global::NativeInterop.TokenClient Settings { get; }

        string Endpoint { get; set; }

        global::NativeInterop.ErrorDispatcher Transport { get; }

        global::NativeInterop.RemoteSession Store { get; }

    }
}
