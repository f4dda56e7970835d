/*
 * Takes ownership of a native pointer created elsewhere. On Dispose, if the handle is still valid
 * and open, it passes the handle by reference to TryRefreshHandle through
 * Provider.RunBoolCallback, then runs base disposal.
 */
namespace NativeInterop
{
    internal sealed class SessionHandle : NativeHandleBase
    {
        public SessionHandle(IClientContext context, System.IntPtr nativeHandle) : base(context)
        {
            this.handle = nativeHandle;
        }


        protected override void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            if (!this.IsInvalid && !this.IsClosed)
            {
                Provider.RunBoolCallback(delegate
                {
                    // The error details handle is passed only on explicit disposal.
                    return this.Native.TryRefreshHandle(ref this.handle, disposing ? this.Provider.ErrorDetails.DangerousGetHandle() : System.IntPtr.Zero);
                }, this);
            }
            HandleBaseDisposer.Invoke(this, disposing);
        }
    }
}
