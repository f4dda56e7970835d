namespace NativeInterop
{
    internal sealed partial class ClientProductRegistrar
    {
        protected internal static readonly global::NativeInterop.ClientProductRegistrar Default;
    }
    internal sealed partial class FlxExceptionCodeGetter
    {
        protected internal static readonly global::NativeInterop.FlxExceptionCodeGetter Default;
    }
    internal sealed class SlotHolder069
    {
        protected internal static readonly global::NativeInterop.SlotHolder069 Default;
    }
    internal sealed partial class ManifestTotalSizeSetter
    {
        protected internal static readonly global::NativeInterop.ManifestTotalSizeSetter Default;
    }
    internal sealed partial class DownloadStateUserContextGetter
    {
        protected internal static readonly global::NativeInterop.DownloadStateUserContextGetter Default;
    }
    internal sealed partial class NotificationDownloadUrlGetter
    {
        protected internal static readonly global::NativeInterop.NotificationDownloadUrlGetter Default;
    }
    internal sealed partial class ConnectionWrapperDisposer
    {
        protected internal static readonly global::NativeInterop.ConnectionWrapperDisposer Default;
    }
    internal sealed class SlotHolder074
    {
        internal static readonly global::NativeInterop.SlotHolder074 Shared;
    }
    internal sealed class SlotHolder075
    {
        internal static readonly global::NativeInterop.SlotHolder075 Shared;
    }
    internal sealed class SlotHolder076
    {
        protected internal static readonly global::NativeInterop.SlotHolder076 Default;
    }
    internal sealed partial class UploadOptionsServerSetter
    {
        internal static readonly global::NativeInterop.UploadOptionsServerSetter Shared;
        protected internal static readonly global::NativeInterop.UploadOptionsServerSetter Default;
    }
    internal sealed partial class ZipSyncCentralDirectoryEntriesGetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCentralDirectoryEntriesGetter Default;
    }
    internal sealed partial class PayloadConverter
    {
        protected internal static readonly global::NativeInterop.PayloadConverter Default;
    }
    internal sealed partial class ManifestCurrentSizeSetter
    {
        protected internal static readonly global::NativeInterop.ManifestCurrentSizeSetter Default;
    }
    internal sealed partial class DownloadItemFileNameGetter
    {
        protected internal static readonly global::NativeInterop.DownloadItemFileNameGetter Default;
    }
    internal sealed partial class UploadOptionsCredentialsSetter
    {
        internal static readonly global::NativeInterop.UploadOptionsCredentialsSetter Shared;
        protected internal static readonly global::NativeInterop.UploadOptionsCredentialsSetter Default;
    }
    internal sealed partial class ManifestPreviousGetter
    {
        protected internal static readonly global::NativeInterop.ManifestPreviousGetter Default;
    }
    internal sealed partial class ZipSyncCentralDirectorySetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCentralDirectorySetter Default;
    }
    internal sealed partial class ManifestLastSizeGetter
    {
        protected internal static readonly global::NativeInterop.ManifestLastSizeGetter Default;
    }
    internal sealed partial class ZipSyncLastEntrySetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncLastEntrySetter Default;
    }
    internal sealed class SlotHolder087
    {
        internal static readonly global::NativeInterop.SlotHolder087 Shared;
    }
    internal sealed class SlotHolder088
    {
        internal static readonly global::NativeInterop.SlotHolder088 Shared;
    }
    internal sealed partial class ZipSyncCurrentSizeSetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncCurrentSizeSetter Default;
    }
}
