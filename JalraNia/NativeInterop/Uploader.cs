/*
 * Wraps a native session handle so named values can be written through it, then read back and
 * handed to a product through native service calls. The constructor requires a non-null product
 * and a non-zero handle before either dictionary-writing overload or Upload can use the handle.
 * Upload reads a reply, converts it under the product's lock into a payload, and passes that
 * payload on with a status scope, so a failure carries the scope's statuses. Every native call
 * goes through Dispatcher.RunBoolCallback with the dispatcher's error details.
 */
namespace NativeInterop
{
    internal sealed class Uploader : SessionBase, VelriVia.IInstrumentationEvent, System.IDisposable
    {
        public Uploader(IClientContext context, System.IntPtr nativeHandle, ClientProduct product) : base(context)
        {
            if (product == null)
            {
                throw new VelriVia.InvalidParameterException(Messages.ResourceStrings.GetMessage(StringTable.GetString(0x000000d8)));
            }
            this.product = product;
            Initialize(nativeHandle);
        }


        private void Initialize(System.IntPtr nativeHandle)
        {
            if (IntPtrComparer.AreEqual(nativeHandle, System.IntPtr.Zero))
            {
                throw DefaultHolder36.Invoke(Messages.ResourceStrings.GetMessage(StringTable.GetString(0x0000073b)));
            }
            // The raw pointer is wrapped together with Connection, and later calls turn it back
            // into a native value with HandleConverter.ToNative.
            Handle = new SessionHandle(Connection, nativeHandle);
        }


        public void AddDictionaryItem(string name, string value)
        {
            // A null value is sent as BytesHolder.Bytes; any other string is sent as UTF-8, so "é"
            // becomes two bytes.
            byte[] valueBytes = BytesHolder.Bytes;
            if (value != null)
            {
                valueBytes = System.Text.Encoding.UTF8.GetBytes(value);
            }
            Dispatcher.RunBoolCallback(delegate
            {
                return this.ProductService.TryWriteData(HandleConverter.ToNative(this.Handle), name, valueBytes, (uint)EmbeddedResources.ReadInt32(0x00000CF6), HandleConverter.ToNative(this.Dispatcher.ErrorDetails));
            }, this);
        }

        /// <summary>
        /// The byte array is passed through unchanged, null included, with a different constant as
        /// the fourth argument than the string overload uses.
        /// </summary>
        public void AddDictionaryItem(string name, byte[] value)
        {
            Dispatcher.RunBoolCallback(delegate
            {
                return this.ProductService.TryWriteData(HandleConverter.ToNative(this.Handle), name, value, (uint)EmbeddedResources.ReadInt32(0x00000CFA), HandleConverter.ToNative(this.Dispatcher.ErrorDetails));
            }, this);
        }

        public void Upload()
        {
            byte[] reply = BytesHolder.Bytes;
            byte[] payload = BytesHolder.Bytes;
            // When TrySetAttributes runs, its out arguments overwrite these four values.
            int limit = EmbeddedResources.ReadInt32(0x0000044d);
            uint offset = (uint)EmbeddedResources.ReadInt32(0x00000451);
            uint length = (uint)EmbeddedResources.ReadInt32(0x00000455);
            uint flags = (uint)EmbeddedResources.ReadInt32(0x00000459);
            // The scope is created before the try, so the finally disposes it on every path,
            // including a failed read.
            StatusQueryClient scope = new StatusQueryClient(Connection);
            try
            {
                Dispatcher.RunBoolCallback(delegate
                {
                    return this.ProductService.TryReadData(HandleConverter.ToNative(this.Handle), HandleConverter.ToNative(this.product.Handle), HandleConverter.ToNative(this.Connection.Session.Handle), out reply, HandleConverter.ToNative(this.Dispatcher.ErrorDetails));
                }, this);
                // Holding the product's SyncRoot keeps other code that locks it out while the
                // reply is converted into the payload.
                lock (this.product.SyncRoot)
                {
                    PayloadConverter.Call(ProductHandleGetter.Call(this.product), reply, ref payload);
                }
                try
                {
                    Dispatcher.RunBoolCallback(delegate
                    {
                        return this.ProductService.TrySetAttributes(HandleConverter.ToNative(this.product.Handle), HandleConverter.ToNative(this.Connection.Session.Handle), null, payload, out limit, out offset, out length, out flags, HandleConverter.ToNative(scope.Handle), HandleConverter.ToNative(this.Dispatcher.ErrorDetails));
                    }, this);
                }
                catch (VelriVia.FlxException ex)
                {
                    // Only a failure of the attribute call gets the scope's statuses, and the bare
                    // throw keeps the original stack trace.
                    ex.Statuses = scope.Statuses;
                    throw;
                }
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }
        }

        /// <summary>
        /// Set once in the constructor; Upload uses its Handle and SyncRoot.
        /// </summary>
        private ClientProduct product;


        private enum Mode
        {
            /// <summary>
            /// Standard is implicitly 0, next to Extended's explicit 1.
            /// </summary>
            Standard,
            Extended = 0x00000001
        }
    }
}
