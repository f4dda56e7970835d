/*
 * Wraps a native session opened from a product, server address, user name, passphrase and optional
 * sender as a handle object. The constructor opens it through Provider.RunBoolCallback and stores
 * the native result in handle, and Dispose closes it the same way before base disposal.
 */
namespace NativeInterop
{
    internal sealed class ConnectionHandle : NativeHandleBase
    {
        public ConnectionHandle(IClientContext context, ClientProduct product, string serverAddress, string userName, string passphrase, MessageSender extra) : base(context)
        {
            Initialize(product, serverAddress, userName, passphrase, extra);
        }


        private void Initialize(ClientProduct product, string serverAddress, string userName, string passphrase, MessageSender extra)
        {
            Provider.RunBoolCallback(delegate
            {
                // A null extra is passed to native code as IntPtr.Zero rather than dereferenced.
                return this.Native.OpenSession(out this.handle, HandleConverter.ToNative(this.Resources.Handle), HandleConverter.ToNative(product.Handle), serverAddress, userName, passphrase, (extra != null) ? HandleConverter.ToNative(extra.Handle) : System.IntPtr.Zero, HandleConverter.ToNative(this.Provider.ErrorDetails));
            }, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            if (!base.IsInvalid && !base.IsClosed)
            {
                Provider.RunBoolCallback(delegate
                {
                    // During finalization (disposing false), IntPtr.Zero replaces the error
                    // details handle, because that managed object may already have been finalized.
                    return this.Native.CloseSession(ref this.handle, disposing ? this.Provider.ErrorDetails.DangerousGetHandle() : System.IntPtr.Zero);
                }, this);
            }
            HandleBaseDisposer.Invoke(this, disposing);
        }
    }
}
