namespace NativeInterop
{
    internal sealed class InstrumentationLogFileCast
    {
        internal static global::NativeInterop.InstrumentationLogFile AsInstrumentationLogFile(object value)
        {
            return value as global::NativeInterop.InstrumentationLogFile;
        }
    }
}
