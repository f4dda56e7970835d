using System;

namespace NativeInterop
{
	internal sealed class ConnectionWrapper : IDisposable, IClientContext
	{
		private bool isDisposed;

		private VelriVia.IConnect connection;

		private TokenClient settings;

		private LicenseClient session;

		private string endpoint;

		private string location;

		private ErrorDispatcher transport;

		private RemoteSession store;

		public ConnectionWrapper(ClientConnection connection, byte[] tokenData, string endpoint, string location)
		{
			this.connection = connection;
			this.transport = new ErrorDispatcher(this);
			this.store = new RemoteSession();
			this.Endpoint = endpoint;
			this.Location = location;
			this.settings = new TokenClient(this, tokenData);
			this.session = new LicenseClient(this);
		}

		~ConnectionWrapper()
		{
			this.ReleaseResources(EmbeddedResources.ReadInt32(148) != 0);
		}

		internal event ConnectionWrapper.MemoryUsageHandler MemoryUsage;

		public VelriVia.IConnect Connection
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(447));
				return this.connection;
			}
		}

		public TokenClient Settings
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(749));
				return this.settings;
			}
		}

		public LicenseClient Session
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(766));
				return this.session;
			}
		}

		public string Endpoint
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(779));
				return this.endpoint;
			}
			set
			{
				this.ThrowIfDisposed(StringTable.GetString(779));
				this.endpoint = value;
				this.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(this.SubmitEndpoint), this);
			}
		}

		public string Location
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(802));
				return this.location;
			}
			set
			{
				ErrorDispatcher.BoolCallback callback = null;
				this.ThrowIfDisposed(StringTable.GetString(802));
				if (StringNotEqualsComparer.NotEquals(this.location, value))
				{
					this.location = value;
					ErrorDispatcher dispatcher = this.Transport;
					if (callback == null)
					{
						callback = new ErrorDispatcher.BoolCallback(this.DeleteLocation);
					}
					dispatcher.RunBoolCallback(callback, this);
				}
			}
		}

		public ErrorDispatcher Transport
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(827));
				return this.transport;
			}
		}

		public RemoteSession Store
		{
			get
			{
				this.ThrowIfDisposed(StringTable.GetString(846));
				return this.store;
			}
		}

		public void Dispose()
		{
			this.ReleaseResources(EmbeddedResources.ReadInt32(140) != 0);
			GC.SuppressFinalize(this);
		}

		private void ReleaseResources(bool disposing)
		{
			if (this.isDisposed)
			{
				return;
			}
			this.Location = TextHolder.Text;
			if (this.settings != null)
			{
				Disposer.Invoke(this.settings);
				this.settings = SettingsHolder.Settings;
			}
			if (this.session != null)
			{
				Disposer.Invoke(this.session);
				this.session = SessionHolder.Session;
			}
			if (this.transport != null)
			{
				ErrorDispatcherDisposer.Invoke(this.transport);
				this.transport = DispatcherHolder.Dispatcher;
			}
			if (this.store != null)
			{
				if (this.MemoryUsage != null)
				{
					MemoryUsageInvoker.Invoke(this.MemoryUsage, this, this.store.GetRevision(), this.store.GetBuildNumber(), this.store.GetCapacity(), this.store.GetTimeout(), this.store.GetVersion());
				}
				RemoteSessionDisposer.Invoke(this.store);
				this.store = StoreHolder.Store;
			}
			this.connection = ConnectionHolder.Connection;
			this.isDisposed = EmbeddedResources.ReadInt32(144) != 0;
		}

		private void ThrowIfDisposed(string memberName)
		{
			if (this.isDisposed)
			{
				throw new ObjectDisposedException(StringTable.GetString(651), string.Format(Messages.ResourceStrings.GetString(StringTable.GetString(666)), memberName));
			}
		}

		private bool SubmitEndpoint()
		{
			return this.Store.SubmitName(this.endpoint, HandleConverter.ToNative(this.Transport.ErrorDetails));
		}

		private bool DeleteLocation()
		{
			return this.Store.DeleteName(this.location, HandleConverter.ToNative(this.Transport.ErrorDetails));
		}

		internal delegate void MemoryUsageHandler(object sender, uint memoryusage, uint memoryusagehwm, uint sessionmemoryusage, uint sessionmemoryusagehwm, uint handles);
	}
}
