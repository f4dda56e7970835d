namespace NativeInterop
{
    internal sealed class HandleConverter
    {
        internal static nint ToNative(global::NativeInterop.NativeHandleBase handle)
        {
            return NativeHandleBase.ToHandle(handle);
        }
    }
}
