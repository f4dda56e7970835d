// Stand-in for the native layer of the JalraNia connect client (its handles): native handles are keys of the in-process
// handle table of NativeApi. Compiled into JalraNia (see JalraNia.csproj), as the native layer's managed face was.
using System;

namespace NativeInterop
{
    /// <summary>A handle of the native layer, owned by a connection.</summary>
    internal abstract class NativeHandleBase : IDisposable
    {
        private readonly IClientContext context;
        protected IntPtr handle;
        protected bool isDisposed;
        private bool closed;

        protected NativeHandleBase(IClientContext context)
        {
            this.context = context;
        }

        public bool IsInvalid { get { return handle == IntPtr.Zero; } }
        public bool IsClosed { get { return closed; } }
        public IntPtr DangerousGetHandle() { return handle; }

        protected ErrorDispatcher Provider { get { return context.Transport; } }
        internal NativeApi Native { get { return NativeApi.Instance; } }
        protected NativeResources Resources { get { return new NativeResources(context); } }

        internal static IntPtr ToHandle(NativeHandleBase handle)
        {
            return handle == null ? IntPtr.Zero : handle.handle;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            DisposeBase(disposing);
        }

        /// <summary>Marks the handle closed; the overrides of <see cref="Dispose(bool)"/> end with it.</summary>
        internal void DisposeBase(bool disposing)
        {
            closed = true;
            isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>The handles of a connection that native calls take besides their own.</summary>
    internal sealed class NativeResources
    {
        private readonly IClientContext context;
        internal NativeResources(IClientContext context) { this.context = context; }
        /// <summary>The client (host) handle.</summary>
        public NativeHandleBase Handle { get { return context.Session == null ? null : context.Session.Handle; } }
        /// <summary>The identity (token) handle.</summary>
        public NativeHandleBase DefaultHandle { get { return context.Settings == null ? null : context.Settings.Handle; } }
    }

    /// <summary>The client (host) record of the native layer: client id, configuration and registered products.</summary>
    internal sealed class SafeRegionHandle : NativeHandleBase
    {
        public SafeRegionHandle(IClientContext context) : base(context)
        {
            handle = Native.OpenHost(context.Endpoint);
        }

        protected override void Dispose(bool disposing)
        {
            if (!isDisposed) Native.Close(ref handle);
            DisposeBase(disposing);
        }
    }

    /// <summary>Reads the identity (token) record.</summary>
    internal static class AtomicOps
    {
        internal static string GetTokenLabel(IntPtr token) { return NativeApi.Instance.Get<NativeApi.Token>(token).Label; }
        internal static uint GetTokenIdentityType(IntPtr token) { return (uint)NativeApi.Instance.Get<NativeApi.Token>(token).Kind; }
    }
}
