using NativeInterop;

namespace JalraNia
{
    /// <summary>The last error the native layer reported for a connection.</summary>
    internal sealed class Error
    {
        private readonly NativeHandle handle;

        public Error(IClientContext context)
        {
            handle = new NativeHandle(context, NativeApi.Instance.CreateError());
        }

        public NativeHandleBase Handle { get { return handle; } }

        public bool IsReleased { get { return handle.IsInvalid || handle.IsClosed; } }

        /// <summary>Text the native layer gave the error.</summary>
        public string Message { get { return NativeApi.Instance.GetErrorMessage(HandleConverter.ToNative(handle)); } }

        public static explicit operator int(Error error)
        {
            return NativeApi.Instance.GetErrorCode(HandleConverter.ToNative(error.handle));
        }

        public void Dispose()
        {
            handle.Dispose();
        }
    }
}
