using JalraNia;
using VelriVia;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace NativeInterop
{
    internal sealed class ClientConnection : IConnect, IClient, IDisposable
    {
        private bool disposed;
        private uint? major;
        private uint? minor;
        private uint? build;
        private uint? revision;
        private uint? patch;
        private int state;
        private byte[] identity;
        private ConnectionWrapper serviceClient;
        private StateChangedHandler stateChanged;
        #region Proprietary events handling (thread-safe)

        internal delegate void StateChangedHandler(object sender);

        internal event StateChangedHandler StateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { stateChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { stateChanged -= value; }
        }

        #endregion
        #region Construction/destruction etc

        private ClientConnection()
        {
            NullableUIntResetter.ResetValue(ref major);
            NullableUIntResetter.ResetValue(ref minor);
            NullableUIntResetter.ResetValue(ref build);
            NullableUIntResetter.ResetValue(ref revision);
            NullableUIntResetter.ResetValue(ref patch);
            state = EmbeddedResources.ReadInt32(132);
        }

        internal ClientConnection(byte[] identity, byte[] data, string storagePath, string customHostId)
        {
            NullableUIntResetter.ResetValue(ref major);
            NullableUIntResetter.ResetValue(ref minor);
            NullableUIntResetter.ResetValue(ref build);
            NullableUIntResetter.ResetValue(ref revision);
            NullableUIntResetter.ResetValue(ref patch);
            state = EmbeddedResources.ReadInt32(136);
            Connect(identity, data, storagePath, customHostId);
        }

        static void CheckConnectOptions(byte[] identity, string storagePath)
        {
            if (identity == null || ByteArrayLengthReader.GetLength(identity) == 0)
            {
                throw DefaultHolder36.Call(Messages.ResourceStrings.Lookup(StringTable.GetString(265)));
            }

            if (!string.IsNullOrEmpty(storagePath))
            {
                char[] separators = CharArrayFactory.CreateArray(EmbeddedResources.ReadInt32(52));
                separators[EmbeddedResources.ReadInt32(56)] = Path.DirectorySeparatorChar;
                separators[EmbeddedResources.ReadInt32(60)] = Path.AltDirectorySeparatorChar;
                int index = storagePath.LastIndexOfAny(separators);
                if (index <= EmbeddedResources.ReadInt32(64) || !Directory.Exists(storagePath.Substring(EmbeddedResources.ReadInt32(68), index)))
                {
                    throw DefaultHolder36.Call(Messages.ResourceStrings.Lookup(StringTable.GetString(352)));
                }
            }
        }

        private void Connect(byte[] identity, byte[] data, string storagePath, string customHostId)
        {
            CheckConnectOptions(identity, storagePath);
            this.identity = data;

            serviceClient = new ConnectionWrapper(this, identity, storagePath, customHostId);
            serviceClient.MemoryUsage += new ConnectionWrapper.MemoryUsageHandler(UpdateCachedValues);
        }

        internal void UpdateCachedValues(object sender, uint minor, uint build, uint revision, uint patch, uint major)
        {
            this.minor = minor;
            this.build = build;
            this.revision = revision;
            this.patch = patch;
            this.major = major;
        }

        #endregion
        #region Union state checker

        internal int State
        {
            get { return state; }
            set { state = value; }
        }

        internal IClientContext Session
        {
            get { CheckUnion(); return serviceClient; }
        }

        internal LicenseClient SessionInfo
        {
            get { CheckUnion(); return serviceClient.Session; }
        }

        internal TokenClient Configuration
        {
            get { CheckUnion(); return serviceClient.Settings; }
        }

        private ErrorDispatcher Dispatcher
        {
            get { CheckUnion(); return serviceClient.Transport; }
        }

        private RemoteSession Store
        {
            get { CheckUnion(); return serviceClient.Store; }
        }

        private void CheckUnion()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(
                    Messages.ResourceStrings.Lookup(StringTable.GetString(447)),
                    Messages.ResourceStrings.Lookup(StringTable.GetString(462)));
            }
        }

        internal uint? Major
        {
            get
            {
                if (!disposed)
                {
                    major = Session.Store.GetVersion();
                }

                return major;
            }
        }

        internal uint? Revision
        {
            get
            {
                if (!disposed)
                {
                    revision = Session.Store.GetCapacity();
                }

                return revision;
            }
        }

        internal uint? Minor
        {
            get
            {
                if (!disposed)
                {
                    minor = Session.Store.GetRevision();
                }

                return minor;
            }
        }

        internal uint? Patch
        {
            get
            {
                if (!disposed)
                {
                    patch = Session.Store.GetTimeout();
                }

                return patch;
            }
        }

        internal uint? Build
        {
            get
            {
                if (!disposed)
                {
                    build = Session.Store.GetBuildNumber();
                }

                return build;
            }
        }

        internal byte[] ClientKey
        {
            get
            {
                return identity;
            }
        }

        #endregion
        #region External properties

        public string ClientId
        {
            get { CheckUnion(); return ClientIdGetter.Invoke(Session.Session); }
        }

        public string StoragePath
        {
            get
            {
                return StorageLocation;
            }
        }

        internal string StorageLocation
        {
            get { CheckUnion(); return serviceClient.Endpoint; }
            set { CheckUnion(); serviceClient.Endpoint = value; }
        }

        public string MachineOSVersion
        {
            get
            {
                CheckUnion();
                return MachineOSVersionGetter.Invoke(Session.Session);
            }
        }

        #endregion
        #region External methods

        public string GetConfiguration(string group, string name)
        {
            CheckUnion();
            return ClientConfigurationGetter.Invoke(Session.Session, group, name);
        }

        public void SetConfiguration(string group, string name, string value)
        {
            CheckUnion();
            ClientConfigurationSetter.Invoke(Session.Session, group, name, value);
        }

        public IProduct GetProduct(string productCode)
        {
            CheckUnion();
            return ClientProductGetter.Invoke(Session.Session, productCode);
        }

        public IProduct RegisterProduct(string productCode, string productVersion, string productLanguage, string platform)
        {
            CheckUnion();
            return ClientProductRegistrar.Invoke(Session.Session, productCode, productVersion, productLanguage, platform);
        }

        public void UnregisterProduct(IProduct product)
        {
            CheckUnion();
            ClientProductUnregistrar.Invoke(Session.Session, product);
        }

        public string GetErrorDescription(int code)
        {
            if(Enum.IsDefined(Type.GetTypeFromHandle(ErrorCodeAccess.GetTypeHandle()), code))
            {
                return ErrorDescriptionGetter.Call(this, (ErrorCode)code);
            }

            return Messages.ResourceStrings.Lookup(StringTable.GetString(575));
        }

        public string GetErrorDescription(ErrorCode code)
        {
            return EnumDescriptions.GetEnumDescription(code);
        }

        #endregion
        #region External object model closing/disposing

        public void Close()
        {
            ClientConnectionDisposer.Call(this);
        }

        public void Dispose()
        {
            if (disposed)
                return;

            if (stateChanged != null)
            {
                StateChangedInvoker.Invoke(stateChanged, this);
            }
            else
            {
                state = EmbeddedResources.ReadInt32(72);
            }

            if(state <= EmbeddedResources.ReadInt32(76))
            {
                Dispose(EmbeddedResources.ReadInt32(80) != 0);
            }
        }

        void Dispose(bool disposeServiceMechanism)
        {
            if (disposed)
                return;

            if(disposeServiceMechanism && serviceClient != null)
            {
                ConnectionWrapperDisposer.Invoke(serviceClient);
                serviceClient.MemoryUsage -= new ConnectionWrapper.MemoryUsageHandler(UpdateCachedValues);
                serviceClient = ConnectionWrapperHolder.Wrapper;
            }

            disposed = EmbeddedResources.ReadInt32(84) != 0;
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed
        {
            get { return disposed; }
        }

        #endregion

        #region Assembly informational properties and methods

        public string Version
        {
            get
            {
                VersionData version = new VersionData();
                version.Owner = this;
                CheckUnion();
                version.Major = EmbeddedResources.ReadInt32(88);
                version.Minor = EmbeddedResources.ReadInt32(92);
                version.Build = EmbeddedResources.ReadInt32(96);
                version.Suffix = string.Empty;
                version.Label = string.Empty;
                version.Revision = EmbeddedResources.ReadInt32(100);
                Dispatcher.RunCallback(new ErrorDispatcher.ActionCallback(version.LoadVersion), this);

                string format = StringTable.GetString(604);
                object[] args = ObjectArrayFactory.CreateObjectArray(EmbeddedResources.ReadInt32(104));
                args[EmbeddedResources.ReadInt32(108)] = version.Major;
                args[EmbeddedResources.ReadInt32(112)] = version.Minor;
                args[EmbeddedResources.ReadInt32(116)] = version.Build;
                args[EmbeddedResources.ReadInt32(120)] = version.Suffix;
                args[EmbeddedResources.ReadInt32(124)] = version.Label;
                args[EmbeddedResources.ReadInt32(128)] = version.Revision;
                return string.Format(format, args);
            }
        }

        private sealed class VersionData
        {
            public int Major;
            public int Minor;
            public int Build;
            public string Suffix;
            public string Label;
            public int Revision;
            public ClientConnection Owner;

            public void LoadVersion()
            {
                Owner.Store.QueryInfo(out Major, out Minor, out Build, out Suffix, out Label, out Revision);
            }
        }

        #endregion
    }

    internal sealed class ConnectOptions : IConnectOptions
    {
        internal ConnectOptions()
        {
        }

        public byte[] Identity { get; set; }
        public string StoragePath { get; set; }
        public string CustomHostId { get; set; }
    }
}
