namespace NativeInterop
{
    internal sealed partial class SlotHolder067
    {
        protected internal static readonly global::NativeInterop.SlotHolder067 Default;
    }
    internal sealed partial class SlotHolder068
    {
        protected internal static readonly global::NativeInterop.SlotHolder068 Default;
    }
    internal sealed class SlotHolder069
    {
        protected internal static readonly global::NativeInterop.SlotHolder069 Default;
    }
    internal sealed partial class SlotHolder070
    {
        protected internal static readonly global::NativeInterop.SlotHolder070 Default;
    }
    internal sealed partial class SlotHolder071
    {
        protected internal static readonly global::NativeInterop.SlotHolder071 Default;
    }
    internal sealed partial class SlotHolder072
    {
        protected internal static readonly global::NativeInterop.SlotHolder072 Default;
    }
    internal sealed partial class SlotHolder073
    {
        protected internal static readonly global::NativeInterop.SlotHolder073 Default;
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
    internal sealed partial class SlotHolder077
    {
        internal static readonly global::NativeInterop.SlotHolder077 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder077 Default;
    }
    internal sealed partial class SlotHolder078
    {
        protected internal static readonly global::NativeInterop.SlotHolder078 Default;
    }
    internal sealed partial class SlotHolder079
    {
        protected internal static readonly global::NativeInterop.SlotHolder079 Default;
    }
    internal sealed partial class SlotHolder080
    {
        protected internal static readonly global::NativeInterop.SlotHolder080 Default;
    }
    internal sealed partial class SlotHolder081
    {
        protected internal static readonly global::NativeInterop.SlotHolder081 Default;
    }
    internal sealed partial class SlotHolder082
    {
        internal static readonly global::NativeInterop.SlotHolder082 Shared;
        protected internal static readonly global::NativeInterop.SlotHolder082 Default;
    }
    internal sealed partial class SlotHolder083
    {
        protected internal static readonly global::NativeInterop.SlotHolder083 Default;
    }
    internal sealed partial class SlotHolder084
    {
        protected internal static readonly global::NativeInterop.SlotHolder084 Default;
    }
    internal sealed partial class SlotHolder085
    {
        protected internal static readonly global::NativeInterop.SlotHolder085 Default;
    }
    internal sealed partial class SlotHolder086
    {
        protected internal static readonly global::NativeInterop.SlotHolder086 Default;
    }
    internal sealed class SlotHolder087
    {
        internal static readonly global::NativeInterop.SlotHolder087 Shared;
    }
    internal sealed class SlotHolder088
    {
        internal static readonly global::NativeInterop.SlotHolder088 Shared;
    }
    internal sealed partial class SlotHolder089
    {
        protected internal static readonly global::NativeInterop.SlotHolder089 Default;
    }
}
