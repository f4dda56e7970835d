namespace NativeInterop
{
    internal sealed class IntPtrComparer
    {
        internal static bool AreEqual(global::System.IntPtr value, nint j)
        {
            return value == j;
        }
    }
}
