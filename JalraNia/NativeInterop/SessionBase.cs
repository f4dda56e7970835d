using System;

namespace NativeInterop
{
    internal abstract partial class SessionBase
    {
        /// <summary>Runs the overridden <c>Dispose(bool)</c> of the session.</summary>
        internal void DisposeVirtual(bool disposing)
        {
            Dispose(disposing);
        }

        /// <summary>What <c>SessionBase.Dispose(bool)</c> does, for the overrides that end with it.</summary>
        internal void DisposeBase(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing && handle != null)
                {
                    handle.Dispose();
                }
                isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }
    }
}
