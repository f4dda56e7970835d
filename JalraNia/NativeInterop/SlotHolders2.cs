namespace NativeInterop
{
    internal sealed partial class SlotHolder045
    {
        internal static readonly global::NativeInterop.SlotHolder045 Shared;
    }
    internal sealed partial class SlotHolder046
    {
        internal static readonly global::NativeInterop.SlotHolder046 Shared;
    }
    internal sealed partial class LogFilePathGetter
    {
        protected internal static readonly global::NativeInterop.LogFilePathGetter Default;
    }
    internal sealed class SlotHolder048
    {
        protected internal static readonly global::NativeInterop.SlotHolder048 Default;
    }
    internal sealed partial class HandleBaseDisposer
    {
        internal static readonly global::NativeInterop.HandleBaseDisposer Shared;
    }
    internal sealed class SlotHolder050
    {
        internal static readonly global::NativeInterop.SlotHolder050 Shared;
    }
    internal sealed class SlotHolder051
    {
        internal static global::System.Type[] SupportedTypes;
    }
    internal sealed partial class ManifestCurrentSetter
    {
        protected internal static readonly global::NativeInterop.ManifestCurrentSetter Default;
    }
    internal sealed class ConnectionWrapperHolder
    {
        internal static global::NativeInterop.ConnectionWrapper Wrapper;
    }
    internal sealed partial class TaskOptionsGetter
    {
        protected internal static readonly global::NativeInterop.TaskOptionsGetter Default;
    }
    internal sealed partial class ZipSyncLastEntryGetter
    {
        protected internal static readonly global::NativeInterop.ZipSyncLastEntryGetter Default;
    }
    internal sealed class SlotHolder056
    {
        internal static global::NativeInterop.ClientConnection Registry;
    }
    internal sealed partial class ManifestProcessedGetter
    {
        protected internal static readonly global::NativeInterop.ManifestProcessedGetter Default;
    }
    internal sealed partial class UploadOptionsDeleteOnCompletionSetter
    {
        internal static readonly global::NativeInterop.UploadOptionsDeleteOnCompletionSetter Shared;
        protected internal static readonly global::NativeInterop.UploadOptionsDeleteOnCompletionSetter Default;
    }
    internal sealed class ChannelHolder
    {
        internal static global::VelriVia.IComm Channel;
    }
    internal sealed class SlotHolder060
    {
        protected internal static readonly global::NativeInterop.SlotHolder060 Default;
    }
    internal sealed class SlotHolder061
    {
        internal static readonly global::NativeInterop.SlotHolder061 Shared;
    }
    internal sealed partial class UploadOptionsTypeSetter
    {
        internal static readonly global::NativeInterop.UploadOptionsTypeSetter Shared;
        protected internal static readonly global::NativeInterop.UploadOptionsTypeSetter Default;
    }
    internal sealed partial class ManifestFileSetter
    {
        internal static readonly global::NativeInterop.ManifestFileSetter Shared;
    }
    internal sealed partial class SlotHolder064
    {
        internal static readonly global::NativeInterop.SlotHolder064 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder064 Default;
    }
    internal sealed class SlotHolder065
    {
        protected internal static readonly global::NativeInterop.SlotHolder065 Default;
    }
    internal sealed class SlotHolder066
    {
        internal static global::JalraNia.Error LastError;
    }
}
