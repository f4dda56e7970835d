namespace NativeInterop
{
    internal sealed class InvalidManifestVersionTypeProbe
    {
        internal static global::System.RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(global::VelriVia.InvalidManifestVersionException).TypeHandle;
        }
    }
    internal sealed class LongArrayLengthReader
    {
        internal static nuint GetLength(long[] values)
        {
            return (nuint)values.Length;
        }
    }
    internal sealed class FieldInfoCast
    {
        internal static global::System.Reflection.FieldInfo AsFieldInfo(object value)
        {
            return value as global::System.Reflection.FieldInfo;
        }
    }
    internal sealed class ErrorCodeArrayLengthReader
    {
        internal static nuint GetLength(global::VelriVia.ErrorCode[] values)
        {
            return (nuint)values.Length;
        }
    }
    internal sealed class TypeCast
    {
        internal static global::System.Type AsType(object value)
        {
            return value as global::System.Type;
        }
    }
}
