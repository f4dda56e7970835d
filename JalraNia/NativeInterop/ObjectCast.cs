namespace NativeInterop
{
    internal sealed class ObjectCast
    {
        internal static global::NativeInterop.InstrumentationLogFile AsTarget(object value)
        {
            return value as global::NativeInterop.InstrumentationLogFile;
        }
    }
}
