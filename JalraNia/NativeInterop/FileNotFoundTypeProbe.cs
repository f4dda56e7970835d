namespace NativeInterop
{
    internal sealed class FileNotFoundTypeProbe
    {
        internal static global::System.RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(global::System.IO.FileNotFoundException).TypeHandle;
        }
    }
}
