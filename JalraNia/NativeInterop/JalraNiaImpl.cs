/*
 * Wraps a native licensing session. SessionBase holds a client context and a native handle,
 * exposes the context's services, and reports release and disposal state. LicenseClient builds on
 * it to read identity strings, read and write configuration values, and cache products keyed by a
 * normalized product code. Each native operation is a bool-returning callback passed to the error
 * dispatcher's RunBoolCallback, together with the session handle and the dispatcher's error
 * details. LicenseClient's constructor creates the handle because every native call passes it.
 * Access to the product cache is serialized by locking the dictionary, and released products are
 * purged before lookups and inserts.
 */
using System;
using System.Collections.Generic;
using JalraNia;
using VelriVia;

namespace NativeInterop
{
    internal abstract partial class SessionBase : IDisposable
    {
        /// <summary>
        /// Every service property below reads through this context, so it must be non-null from
        /// construction onward.
        /// </summary>
        private readonly IClientContext context;

        /// <summary>
        /// Holds the native session handle. It is null until a derived class assigns Handle, and it
        /// is passed to every native call and disposed by Dispose(true).
        /// </summary>
        private NativeHandleBase handle;

        protected bool isDisposed;

        /// <summary>
        /// Because this constructor is private, derived classes can only use the protected
        /// constructor, so a context is always supplied.
        /// </summary>
        private SessionBase() { }

        protected SessionBase(IClientContext context)
        {
            // A null context is rejected here rather than surfacing later as a
            // NullReferenceException inside one of the forwarding properties.
            if (context == null) throw new InvalidParameterException(Messages.ResourceStrings.GetMessage(StringTable.GetString(171)));
            this.context = context;
        }

        /// <summary>
        /// The properties from here to Dispatcher only forward to members of the stored context, so
        /// they reflect whatever that context currently returns.
        /// </summary>
        protected IClientContext Connection
        {
            get
            {
                return context;
            }
        }

        protected IConnect Connect
        {
            get
            {
                return Connection.Connection;
            }
        }

        protected RemoteSession ProductService
        {
            get
            {
                return Connection.Store;
            }
        }

        protected TokenClient AuthService
        {
            get
            {
                return Connection.Settings;
            }
        }

        protected LicenseClient ClientHost
        {
            get
            {
                return Connection.Session;
            }
        }

        protected ErrorDispatcher Dispatcher
        {
            get
            {
                return Connection.Transport;
            }
        }

        /// <summary>
        /// Reports whether the native session counts as released. A live, valid handle reports its
        /// own IsClosed state, and every other case takes a flag read from EmbeddedResources.
        /// </summary>
        public bool IsReleased
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (Handle == null)
                {
                    // With no handle assigned yet, the answer is a stored flag rather than a
                    // handle check.
                    return EmbeddedResources.ReadInt32(0) != 0;
                }
                else
                {
                    IntPtr nativeHandle = Handle.DangerousGetHandle();
                    // The raw pointer is compared against two pointer values read from
                    // EmbeddedResources. A match on either one skips the IsInvalid and IsClosed
                    // checks entirely.
                    if (!IntPtrComparer.AreEqual(nativeHandle, IntPtrConverter.ToIntPtr(EmbeddedResources.ReadInt32(4))) && !IntPtrComparer.AreEqual(nativeHandle, IntPtrConverter.ToIntPtr(EmbeddedResources.ReadInt32(8))))
                    {
                        if (!Handle.IsInvalid)
                        {
                            return Handle.IsClosed;
                        }
                        return EmbeddedResources.ReadInt32(12) != 0;
                    }
                    else
                    {
                        return EmbeddedResources.ReadInt32(16) != 0;
                    }
                }
            }
        }

        protected void ThrowIfDisposed()
        {
            // The check reads the handle field directly, so it relies on a handle having been
            // assigned.
            if (handle.IsInvalid)
            {
                throw new ObjectDisposedException(GetType().Name, Messages.ResourceStrings.GetMessage(StringTable.GetString(1)));
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected virtual void Dispose(bool disposing)
        {
            // The isDisposed guard makes repeated Dispose calls skip the handle disposal after the
            // first run.
            if (!isDisposed)
            {
                if (disposing)
                {
                    // The handle is disposed only on the explicit Dispose path (disposing true).
                    handle.Dispose();
                }
                isDisposed = EmbeddedResources.ReadInt32(20) != 0;
                GC.SuppressFinalize(this);
            }
        }

        public NativeHandleBase Handle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return handle;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                handle = value;
            }
        }

        public void Dispose()
        {
            // Routes through SessionBaseDisposer rather than calling Dispose(bool) directly, so an
            // override such as LicenseClient's runs first.
            SessionBaseDisposer.InvokeDispose(this, EmbeddedResources.ReadInt32(24) != 0);
        }
    }

	internal class AssemblyInfoAttribute : Attribute
	{
        /// <summary>
        /// The constructor ignores its argument, so the attribute carries no data.
        /// </summary>
        public AssemblyInfoAttribute(string str)
        {
        }
    }

	internal sealed class LicenseClient : SessionBase, IClient, IDisposable
    {

        /// <summary>
        /// Cache of loaded or registered products, keyed by trimmed, upper-cased product code. It
        /// also serves as the lock object for every cache operation.
        /// </summary>
        private Dictionary<string, ClientProduct> products = new Dictionary<string, ClientProduct>();

        public LicenseClient(IClientContext context) : base(context)
        {
            InitializeHandle();
        }

        private void InitializeHandle()
        {
            // The handle is created from the same context the base class holds, before any
            // property that calls native code can run.
            Handle = new SafeRegionHandle(Connection);
        }

        public string ClientId
        {
            get
            {
                // The local function captures clientId, so the value written through its out
                // parameter is what the property returns after the dispatcher runs the callback.
                string clientId = TextHolder.Text;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(Local), this);
                return clientId;

                bool Local()
                {
                    return ProductService.TryReadName(HandleConverter.ToNative(Handle), out clientId, HandleConverter.ToNative(Dispatcher.ErrorDetails));
                }
            }
        }

        public string MachineOSVersion
        {
            get
            {
                string machineOsVersion = TextHolder.Text;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(Local), this);
                return machineOsVersion;

                bool Local()
                {
                    return ProductService.TryReadLabel(HandleConverter.ToNative(Handle), out machineOsVersion, HandleConverter.ToNative(Dispatcher.ErrorDetails));
                }
            }
        }

        /// <summary>
        /// A PersistAttributeNotFoundException from the native read is turned into the
        /// TextHolder.Text value instead of being thrown. Any other exception from the dispatcher
        /// still propagates.
        /// </summary>
        public string GetConfiguration(string group, string name)
        {
            string value = TextHolder.Text;
            try
            {
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(Local), this);
                return value;

                bool Local()
                {
                    return ProductService.TrySignData(HandleConverter.ToNative(Handle), group, name, out value, HandleConverter.ToNative(Dispatcher.ErrorDetails));
                }
            }
            catch (PersistAttributeNotFoundException)
            {
                return TextHolder.Text;
            }
        }

        /// <summary>
        /// Writes go through TryVerifySignature with the same group and name addressing as the read
        /// path. There is no local caching, so each call reaches native code.
        /// </summary>
        public void SetConfiguration(string group, string name, string value)
        {
            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(Local), this);

            bool Local()
            {
                return ProductService.TryVerifySignature(HandleConverter.ToNative(Handle), group, name, value, HandleConverter.ToNative(Dispatcher.ErrorDetails));
            }
        }

        public IProduct GetProduct(string productCode)
        {
            lock (products)
            {
                ProductCodeHolder codeHolder = new ProductCodeHolder();
                // Released products are purged first so a stale cached entry is never returned for
                // a code that must be reloaded.
                RemoveReleasedProducts();
                // The code is normalized for the key. For example, "  ab1 " becomes "AB1", while a
                // null or all-whitespace code falls back to TextHolder.Text.
                codeHolder.productCode = ((productCode != null && !string.IsNullOrEmpty(productCode.Trim()))) ? productCode.Trim().ToUpperInvariant() : TextHolder.Text;
                if (codeHolder.productCode != null && products.ContainsKey(codeHolder.productCode))
                {
                    return products[codeHolder.productCode];
                }
                ProductLoadRequest loadRequest = new ProductLoadRequest();
                loadRequest.codeHolder = codeHolder;
                loadRequest.owner = this;
                loadRequest.handle = IntPtr.Zero;
                try
                {
                    ErrorDispatcher dispatcher = Dispatcher;
                    // The load callback writes the native product handle into loadRequest.handle,
                    // which is read once the call returns.
                    dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(loadRequest.TryLoadProduct), this);
                }
                catch
                {
                    // Any failure during loading returns ProductHolder.Product instead of
                    // throwing, and nothing is added to the cache.
                    return ProductHolder.Product;
                }
                // Only a successful load creates a ClientProduct and caches it, so later calls
                // with the same code return this instance.
                ClientProduct product = new ClientProduct(Connection, loadRequest.handle);
                products.Add(codeHolder.productCode, product);
                return product;
            }
        }

        /// <summary>
        /// The product code is normalized the same way as in GetProduct, so registering "ab1"
        /// replaces a cached "AB1". Version and language pass through unchanged, while a non-null
        /// platform is upper-cased in TryRegisterProduct.
        /// </summary>
        public IProduct RegisterProduct(string productCode, string productVersion, string
            productLanguage, string platform)
        {
            ProductRegistrationRequest request = new ProductRegistrationRequest();
            request.handle = IntPtr.Zero;
            request.productCode = ((productCode != null && !string.IsNullOrEmpty(productCode.Trim()))) ? productCode.Trim().ToUpperInvariant() : TextHolder.Text;
            request.productVersion = productVersion;
            request.productLanguage = productLanguage;
            request.platform = platform;
            request.owner = this;
            // Native registration runs outside the lock. Only the cache update that follows is
            // serialized.
            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(request.TryRegisterProduct), this);

            lock (products)
            {
                // An existing entry for the same code is disposed and removed before the new
                // handle is wrapped, so at most one ClientProduct per code stays cached.
                if (products.ContainsKey(request.productCode))
                {
                    Disposer.InvokeDispose(products[request.productCode]);
                    products.Remove(request.productCode);
                }
                RemoveReleasedProducts();
                ClientProduct product =
                new ClientProduct(Connection, request.handle);
                products.Add(request.productCode, product);
                return product;
            }
        }

        public void UnregisterProduct(IProduct product)
        {
            // A product that is not a ClientProduct yields null here and is rejected inside the
            // lock.
            ClientProduct clientProduct = ClientProductCaster.TryCastAs(product);
            lock (products)
            {
                if (clientProduct == null)
                {
                    throw DefaultHolder36.CreateException(Messages.ResourceStrings.GetMessage(StringTable.GetString(216)));
                }
                // A released product and a product whose code is not cached both fail with the
                // same exception as a wrong type.
                if (clientProduct.IsReleased || !products.ContainsKey(InstanceHolder45.GetProductCode(product)))
                {
                    throw DefaultHolder36.CreateException(Messages.ResourceStrings.GetMessage(StringTable.GetString(216)));
                }
                products.Remove(InstanceHolder45.GetProductCode(product));
                RemoveReleasedProducts();
            }
            // Flush and dispose run after the lock is released. The finally block ensures the
            // product is disposed even if Flush throws.
            try
            {
                clientProduct.Flush();
            }
            finally
            {
                Disposer.InvokeDispose(clientProduct);
            }
        }

        /// <summary>
        /// Removes every cached product whose IsReleased is true. Removing during foreach would
        /// invalidate the enumerator, so each pass removes at most one entry, breaks, and then
        /// repeats according to the flag set after the removal.
        /// </summary>
        private void RemoveReleasedProducts()
        {
            bool removedAny;
            do
            {
                removedAny = (byte)EmbeddedResources.ReadInt32(28) != 0;
                foreach (KeyValuePair<string, ClientProduct> kvp in products)
                {
                    if (kvp.Value.IsReleased)
                    {
                        products.Remove(kvp.Key);
                        removedAny = (byte)EmbeddedResources.ReadInt32(32) != 0;
                        break;
                    }
                }
            }
            while (removedAny);
        }

        /// <summary>
        /// All cached products are disposed and the cache cleared before the base disposes the
        /// session handle, so products are released before the handle they were created from.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    foreach (ClientProduct product in products.Values) Disposer.InvokeDispose(product);
                    products.Clear();
                }
            }
            SessionBaseDisposer.InvokeBaseDispose(this, disposing);
        }

        /// <summary>
        /// Holds the owner and receives the client id through its field. It performs the same call
        /// as the ClientId local function.
        /// </summary>
        private sealed class ClientIdRequest
        {
            public string clientId;
            public LicenseClient owner;
            public ClientIdRequest() { }

            public bool TryGetClientId()
            {
                return owner.ProductService.TryReadName(HandleConverter.ToNative(owner.Handle), out clientId, HandleConverter.ToNative(owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class MachineOsVersionRequest
        {
            public string machineOsVersion;
            public LicenseClient owner;
            public MachineOsVersionRequest() { }

            public bool TryGetMachineOsVersion()
            {
                return owner.ProductService.TryReadLabel(HandleConverter.ToNative(owner.Handle), out machineOsVersion, HandleConverter.ToNative(owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class ConfigReadContext
        {
            public LicenseClient owner;
            public string group;
            public string key;
            public ConfigReadContext() { }
        }

        /// <summary>
        /// Reads a configuration value for context.group and context.key into value, using the same
        /// native call as GetConfiguration.
        /// </summary>
        private sealed class ConfigReadRequest
        {
            public ConfigReadContext context;
            public string value;
            public ConfigReadRequest() { }

            public bool TryReadConfiguration()
            {
                return context.owner.ProductService.TrySignData(HandleConverter.ToNative(context.owner.Handle), context.group, context.key, out value, HandleConverter.ToNative(context.owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class ConfigWriteRequest
        {
            public LicenseClient owner;
            public string group;
            public string key;
            public string value;
            public ConfigWriteRequest() { }

            public bool TryWriteConfiguration()
            {
                return owner.ProductService.TryVerifySignature(HandleConverter.ToNative(owner.Handle), group, key, value, HandleConverter.ToNative(owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class ProductCodeHolder
        {
            public string productCode;
            public ProductCodeHolder() { }
        }

        /// <summary>
        /// The out parameter fills handle, which stays IntPtr.Zero as set by the caller until the
        /// native import assigns it.
        /// </summary>
        private sealed class ProductLoadRequest
        {
            public ProductCodeHolder codeHolder;
            public IntPtr handle;
            public LicenseClient owner;
            public ProductLoadRequest() { }

            public bool TryLoadProduct()
            {
                return owner.ProductService.TryImportKey(out handle, HandleConverter.ToNative(owner.Handle), codeHolder.productCode, HandleConverter.ToNative(owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class ProductRegistrationRequest
        {
            public IntPtr handle;
            public string productCode;
            public LicenseClient owner;
            public string productVersion;
            public string productLanguage;
            public string platform;
            public ProductRegistrationRequest() { }

            public bool TryRegisterProduct()
            {
                // The platform string is upper-cased invariantly when present, and a null platform
                // is passed through as null.
                return owner.ProductService.TryCreateEntry(out handle, HandleConverter.ToNative(owner.Handle), productCode, productVersion, productLanguage, ((platform != null)) ? platform.ToUpperInvariant() : platform, HandleConverter.ToNative(owner.Dispatcher.ErrorDetails));
            }
        }
    }
}
