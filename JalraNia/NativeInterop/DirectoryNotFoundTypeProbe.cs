namespace NativeInterop
{
    internal sealed class DirectoryNotFoundTypeProbe
    {
        internal static global::System.RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(global::System.IO.DirectoryNotFoundException).TypeHandle;
        }
    }
}
