/*
 * Wraps a byte buffer in a native resource handle tied to the session's connection, then reads the
 * token's label and identity kind from that handle, running each native read through Dispatcher
 * callbacks.
 */
namespace NativeInterop
{
	internal sealed class TokenClient : SessionBase, IRecord
	{
		public TokenClient(IClientContext context, byte[] data)
			: base(context)
		{
			Initialize(data);
		}

		private void Initialize(byte[] data)
		{
			if (data == null)
			{
				// A null buffer throws before any handle is created, so no handle is built here
				// from missing data.
				throw DefaultHolder36.CreateException(Messages.ResourceStrings.GetMessage(StringTable.GetString(2736)));
			}
			Handle = new NativeResourceHandle(Connection, data);
		}

		public string Label
		{
			get
			{
				return Dispatcher.RunStringCallback(new ErrorDispatcher.StringCallback(GetLabelCore), this);
			}
		}

		public VelriVia.IdentityType IdentityKind
		{
			get
			{
				// The raw unsigned value from the native call is cast straight to IdentityType,
				// with no range check.
				return (VelriVia.IdentityType)Dispatcher.RunUIntCallback(new ErrorDispatcher.UIntCallback(GetIdentityKindCore), this);
			}
		}

		private string GetLabelCore()
		{
			return AtomicOps.GetTokenLabel(HandleConverter.ToNative(Handle));
		}

		private uint GetIdentityKindCore()
		{
			return AtomicOps.GetTokenIdentityType(HandleConverter.ToNative(Handle));
		}
	}
}
