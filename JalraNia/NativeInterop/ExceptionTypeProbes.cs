namespace NativeInterop
{
    internal sealed class PlatformNotEnabledTypeProbe
    {
        internal static global::System.RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(global::VelriVia.PlatformNotEnabledException).TypeHandle;
        }
    }
    internal sealed class IndexOutOfBoundsTypeProbe
    {
        internal static global::System.RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(global::VelriVia.IndexOutOfBounds).TypeHandle;
        }
    }
}
