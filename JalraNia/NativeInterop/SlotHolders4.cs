namespace NativeInterop
{
    internal sealed partial class DownloadItemFileSyncInfoGetter
    {
        protected internal static readonly global::NativeInterop.DownloadItemFileSyncInfoGetter Default;
    }
    internal sealed class SlotHolder091
    {
        protected internal static readonly global::NativeInterop.SlotHolder091 Default;
    }
    internal sealed partial class MachineOSVersionGetter
    {
        protected internal static readonly global::NativeInterop.MachineOSVersionGetter Default;
    }
    internal sealed partial class UpdateCanceledExceptionFactory
    {
        internal static readonly global::NativeInterop.UpdateCanceledExceptionFactory Shared;
    }
    internal sealed partial class ProductHandleGetter
    {
        protected internal static readonly global::NativeInterop.ProductHandleGetter Default;
        internal static readonly global::NativeInterop.ProductHandleGetter Shared;
    }
    internal sealed partial class ProfileChangesUploader
    {
        protected internal static readonly global::NativeInterop.ProfileChangesUploader Default;
    }
    internal sealed partial class ZipSyncCurrentEntryGetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCurrentEntryGetter Default;
    }
    internal sealed class SlotHolder097
    {
        protected internal static readonly global::NativeInterop.SlotHolder097 Default;
    }
    internal sealed partial class SlotHolder098
    {
        protected internal static readonly global::NativeInterop.SlotHolder098 Default;
    }
    internal sealed partial class ServerResponseIsClientErrorGetter
    {
        protected internal static readonly global::NativeInterop.ServerResponseIsClientErrorGetter Default;
    }
    internal sealed partial class ZipSyncTotalSizeSetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncTotalSizeSetter Default;
    }
    internal sealed partial class UploadTaskCommSetter
    {
        internal static readonly global::NativeInterop.UploadTaskCommSetter Shared;
    }
    internal sealed partial class ManifestUrlGetter
    {
        protected internal static readonly global::NativeInterop.ManifestUrlGetter Default;
    }
    internal sealed partial class NotificationLocalDirectoryGetter
    {
        protected internal static readonly global::NativeInterop.NotificationLocalDirectoryGetter Default;
    }
    internal sealed class SlotHolder104
    {
        protected internal static readonly global::NativeInterop.SlotHolder104 Default;
    }
    internal sealed class SlotHolder105
    {
        internal static global::System.IO.MemoryStream Buffer;
    }
    internal sealed partial class NotificationPackageTypeGetter
    {
        protected internal static readonly global::NativeInterop.NotificationPackageTypeGetter Default;
    }
}
