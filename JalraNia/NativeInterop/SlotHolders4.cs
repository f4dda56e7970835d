namespace NativeInterop
{
    internal sealed partial class SlotHolder090
    {
        protected internal static readonly global::NativeInterop.SlotHolder090 Default;
    }
    internal sealed class SlotHolder091
    {
        protected internal static readonly global::NativeInterop.SlotHolder091 Default;
    }
    internal sealed partial class SlotHolder092
    {
        protected internal static readonly global::NativeInterop.SlotHolder092 Default;
    }
    internal sealed partial class SlotHolder093
    {
        internal static readonly global::NativeInterop.SlotHolder093 Shared;
    }
    internal sealed partial class SlotHolder094
    {
        protected internal static readonly global::NativeInterop.SlotHolder094 Default;
        internal static readonly global::NativeInterop.SlotHolder094 Shared;
    }
    internal sealed partial class SlotHolder095
    {
        protected internal static readonly global::NativeInterop.SlotHolder095 Default;
    }
    internal sealed partial class SlotHolder096
    {
        protected internal static readonly global::NativeInterop.SlotHolder096 Default;
    }
    internal sealed class SlotHolder097
    {
        protected internal static readonly global::NativeInterop.SlotHolder097 Default;
    }
    internal sealed partial class SlotHolder098
    {
        protected internal static readonly global::NativeInterop.SlotHolder098 Default;
    }
    internal sealed partial class SlotHolder099
    {
        protected internal static readonly global::NativeInterop.SlotHolder099 Default;
    }
    internal sealed partial class SlotHolder100
    {
        protected internal static readonly global::NativeInterop.SlotHolder100 Default;
    }
    internal sealed partial class SlotHolder101
    {
        internal static readonly global::NativeInterop.SlotHolder101 Shared;
    }
    internal sealed partial class SlotHolder102
    {
        protected internal static readonly global::NativeInterop.SlotHolder102 Default;
    }
    internal sealed partial class SlotHolder103
    {
        protected internal static readonly global::NativeInterop.SlotHolder103 Default;
    }
    internal sealed class SlotHolder104
    {
        protected internal static readonly global::NativeInterop.SlotHolder104 Default;
    }
    internal sealed class SlotHolder105
    {
        internal static global::System.IO.MemoryStream Buffer;
    }
    internal sealed partial class SlotHolder106
    {
        protected internal static readonly global::NativeInterop.SlotHolder106 Default;
    }
}
