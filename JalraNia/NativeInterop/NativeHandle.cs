namespace NativeInterop
{
    internal sealed class NativeHandle : NativeHandleBase
    {
        /// <summary>
        /// Takes the already-opened native handle value as this wrapper's handle and passes the
        /// client context to the base.
        /// </summary>
        public NativeHandle(IClientContext context, nint nativeHandle) : base(context)
        {
            handle = nativeHandle;
        }

        /// <summary>
        /// Runs ReleaseNative through the provider's ErrorDispatcher, passing this handle; does
        /// nothing when the handle is invalid or already closed.
        /// </summary>
        public void Release()
        {
            ErrorDispatcher.BoolCallback callback = null;
            if (!IsInvalid)
            {
                if (!IsClosed)
                {
                    ErrorDispatcher dispatcher = Provider;
                    if (callback == null)
                        callback = new ErrorDispatcher.BoolCallback(ReleaseNative);
                    dispatcher.RunBoolCallback(callback, this);
                }
            }
        }

        /// <summary>
        /// The native dispose runs only while the handle is valid and open, but base disposal at
        /// the end runs whenever isDisposed is false, even for an invalid or closed handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ErrorDispatcher.BoolCallback callback = null;
            ReleaseContext context = new ReleaseContext();
            context.Disposing = disposing;
            context.Owner = this;
            if (isDisposed)
                return;
            if (!IsInvalid)
            {
                if (!IsClosed)
                {
                    ErrorDispatcher dispatcher = Provider;
                    if (callback == null)
                        callback = new ErrorDispatcher.BoolCallback(context.TryReleaseHandle);
                    dispatcher.RunBoolCallback(callback, this);
                }
            }
            HandleBaseDisposer.DisposeBase(this, context.Disposing);
        }


        private bool ReleaseNative()
        {
            // Passes the handle by ref so the native call can update the stored value in place.
            return Native.TryRelease(ref handle, HandleConverter.ToNative(Resources.DefaultHandle), HandleConverter.ToNative(Provider.ErrorDetails));
        }

        /// <summary>
        /// Carries the owner and the disposing flag into the callback, because BoolCallback targets
        /// take no parameters.
        /// </summary>
        private sealed class ReleaseContext
        {
            public NativeHandle Owner;
            public bool Disposing;
            public ReleaseContext()
            {
            }

            public bool TryReleaseHandle()
            {
                // When disposing is false, a zero pointer goes in place of the provider's
                // error-details handle.
                return Owner.Native.TryDispose(ref Owner.handle, HandleConverter.ToNative(Owner.Resources.DefaultHandle), Disposing ? Owner.Provider.ErrorDetails.DangerousGetHandle() : System.IntPtr.Zero);
            }
        }
    }
}
