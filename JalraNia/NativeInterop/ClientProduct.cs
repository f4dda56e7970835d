/*
 * Exposes a native product handle as an IProduct. Each native call is packed into a small private
 * helper object, and that object's bool method is run through Dispatcher.RunBoolCallback. Most
 * read accessors seed their result with TextHolder.Text and return TextHolder.Text again when a
 * PersistAttributeNotFoundException escapes the dispatcher. The comm object and the profile
 * adapter are created lazily under their own locks. Instrumentation logs are cached from files in
 * the storage directory, and instrumentation events are tracked through weak references so Dispose
 * can release the live ones. Notifications come from a request/response exchange and are cached
 * until a forced refresh, a failure or disposal resets the cache.
 */
namespace NativeInterop {
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;

    /// <summary>
    /// The product's handle, dispatcher, native service and connection are reached through members
    /// used but not declared in this class; the nested helper classes below all go through Product
    /// to reach them.
    /// </summary>
    internal sealed class ClientProduct : SessionBase, VelriVia.IProduct, IDisposable {
        /// <summary>
        /// Created on first access to Profile under profileLock and reused afterwards.
        /// </summary>
        private ProfileAdapter profile;
        /// <summary>
        /// Created lazily by the Comm getter, replaced by the setter, and disposed and reset in
        /// Dispose; its URL follows the notification server.
        /// </summary>
        private VelriVia.IComm comm;
        /// <summary>
        /// Handed out through SyncRoot and not locked anywhere in this class.
        /// </summary>
        private Object syncRoot = new Object();
        /// <summary>
        /// Separate lock objects let comm creation, profile creation and notification fetching
        /// proceed without blocking one another.
        /// </summary>
        private Object commLock = new Object();
        private Object profileLock = new Object();
        /// <summary>
        /// Maps a log identifier to its log object, with String.Empty as the key for the default
        /// log; the dictionary also serves as its own lock and must be held while
        /// ReloadInstrumentationLogs runs.
        /// </summary>
        private Dictionary<string, VelriVia.IInstrumentationLog> instrumentationLogs = new Dictionary<string, VelriVia.IInstrumentationLog>();
        /// <summary>
        /// Weak references let tracked events be collected; dead or released entries are pruned on
        /// each new event and the survivors are disposed in Dispose.
        /// </summary>
        private List<WeakReference> instrumentationEvents = new List<WeakReference>();
        /// <summary>
        /// Cached result of NotificationCollectionCreate; a fetch runs only while this is null.
        /// </summary>
        private List<VelriVia.INotification> notifications;
        /// <summary>
        /// Serializes the whole of NotificationCollectionCreate, so concurrent callers never fetch
        /// at the same time.
        /// </summary>
        private Object notificationLock = new Object();
        public ClientProduct(IClientContext context, IntPtr handle) : base(context) {
            Initialize(handle);
        }
        private void Initialize(IntPtr handle) {
            // Wraps the raw pointer with the connection; the nested helpers turn it back into an
            // IntPtr with HandleConverter.ToNative on every native call.
            Handle = new NativeHandle(Connection, handle);
        }
        public VelriVia.IComm Comm {
            get {
                // Double-checked creation: the outer test skips the lock once comm exists, and the
                // inner test stops a second thread that waited on the lock from building another
                // instance.
                if (null == comm) {
                    lock (commLock) {
                        if (null == comm) {
                            // The URL is the notification server joined with a suffix from the
                            // string table; the setter and the NotificationServer setter build the
                            // same string, so the three places must stay in step.
                            comm = UrlCommCreator.Invoke(StringPairConcatenator.Concat(ProductNotificationServerGetter.Invoke(this), StringTable.GetString(2005)));
                        }
                    }
                }
                return comm;
            }
            set {
                lock (commLock) {
                    if (null != comm) {
                        // The old object is disposed only when it is replaced by a different
                        // instance and is not user-defined; assigning the same instance again, or
                        // replacing a user-supplied one, leaves it undisposed.
                        if (comm != value && false == CommIsUserDefinedGetter.Call(comm)) {
                            comm.Dispose();
                        }
                    }
                    comm = value;
                    if (null != comm) {
                        // A newly assigned comm is retargeted to this product's notification URL,
                        // so callers do not need to set it themselves; assigning null just clears
                        // the field.
                        CommUrlSetter.Call(comm, StringPairConcatenator.Concat(ProductNotificationServerGetter.Invoke(this), StringTable.GetString(2005)));
                    }
                }
            }
        }
        internal Object SyncRoot {
            get {
                return syncRoot;
            }
        }
        public VelriVia.IProfile Profile {
            get {
                // Same double-checked pattern as Comm, using profileLock.
                if (null == profile) {
                    lock (profileLock) {
                        if (null == profile) {
                            profile = new ProfileAdapter(Connection, this);
                        }
                    }
                }
                return profile;
            }
        }
        public String Code {
            get {
                try {
                    // TextHolder.Text is only the starting value of query.Code; Execute overwrites
                    // it through an out parameter.
                    String code = TextHolder.Text;
                    CodeQuery query = new CodeQuery();
                    query.Code = code;
                    query.Product = this;
                    // The dispatcher runs the delegate with this product as context; the catch
                    // below handles the PersistAttributeNotFoundException that can escape it.
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                    return query.Code;
                } catch (VelriVia.PersistAttributeNotFoundException) {
                    return TextHolder.Text;
                }
            }
        }
        public String Version {
            get {
                try {
                    String version = TextHolder.Text;
                    VersionQuery query = new VersionQuery();
                    query.Version = version;
                    query.Product = this;
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                    return query.Version;
                } catch (VelriVia.PersistAttributeNotFoundException) {
                    return TextHolder.Text;
                }
            }
            set {
                VersionSetter setter = new VersionSetter();
                setter.Value = value;
                setter.Product = this;
                // SetVersion applies the value on the handle first; SaveVersion then records the
                // same Value as an entry, so the two steps stay in this order.
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SetVersion), this);
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SaveVersion), this);
            }
        }
        public String Language {
            get {
                try {
                    String language = TextHolder.Text;
                    LanguageQuery query = new LanguageQuery();
                    query.Language = language;
                    query.Product = this;
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                    return query.Language;
                } catch (VelriVia.PersistAttributeNotFoundException) {
                    return TextHolder.Text;
                }
            }
            set {
                // Created only when the read-back below is needed.
                ErrorDispatcher.BoolCallback readCallback = null;
                LanguageSetter setter = new LanguageSetter();
                setter.Product = this;
                // A null or empty argument is replaced by TextHolder.Text before it reaches the
                // native call.
                setter.Language = String.IsNullOrEmpty(value) ? TextHolder.Text : value;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SetLanguage), this);
                // setter.Language is null here only when the argument was null or empty and
                // TextHolder.Text is null, since SetLanguage does not change it; the current value
                // is then read back so SaveLanguage stores what the handle holds.
                if (null == setter.Language) {
                    if (null == readCallback) {
                        readCallback = new ErrorDispatcher.BoolCallback(setter.ReadLanguage);
                    }
                    Dispatcher.RunBoolCallback(readCallback, this);
                }
                // Runs in every case, storing either the assigned or the read-back language.
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SaveLanguage), this);
            }
        }
        public string Platform {
            get {
                try {
                    String platform = TextHolder.Text;
                    PlatformQuery query = new PlatformQuery();
                    query.Platform = platform;
                    query.Product = this;
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                    return query.Platform;
                } catch (VelriVia.PersistAttributeNotFoundException) {
                    return TextHolder.Text;
                }
            }
            set {
                ErrorDispatcher.BoolCallback readCallback = null;
                PlatformSetter setter = new PlatformSetter();
                setter.Product = this;
                // Same substitution as Language: a null or empty argument becomes TextHolder.Text.
                setter.Platform = String.IsNullOrEmpty(value) ? TextHolder.Text : value;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SetPlatform), this);
                // Null only when both the argument and TextHolder.Text were missing; ReadPlatform
                // then fills Platform from the handle before it is saved.
                if (null == setter.Platform) {
                    if (null == readCallback) {
                        readCallback = new ErrorDispatcher.BoolCallback(setter.ReadPlatform);
                    }
                    Dispatcher.RunBoolCallback(readCallback, this);
                }
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.SavePlatform), this);
            }
        }
        public string NotificationServer {
            get {
                try {
                    String server = TextHolder.Text;
                    NotificationServerQuery query = new NotificationServerQuery();
                    query.Server = server;
                    query.Product = this;
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                    return query.Server;
                } catch (VelriVia.PersistAttributeNotFoundException) {
                    return TextHolder.Text;
                }
            }
            set {
                NotificationServerSetter setter = new NotificationServerSetter();
                setter.Value = value;
                setter.Product = this;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.Execute), this);
                // An existing comm is retargeted to the new server right away; if comm has not
                // been created yet, the getter builds the URL from the server on first use.
                if (null != comm) {
                    CommUrlSetter.Call(comm, StringPairConcatenator.Concat(setter.Value, StringTable.GetString(2005)));
                }
            }
        }
        public String GetConfiguration(String group, String name) {
            // Group and name travel together in one key object that ConfigurationQuery reads
            // during Execute.
            ConfigurationKey key = new ConfigurationKey();
            key.Group = group;
            key.Name = name;
            key.Product = this;
            try {
                ConfigurationQuery query = new ConfigurationQuery();
                query.Key = key;
                // Seed value only; TryGetEntryPath replaces Result through its out parameter.
                query.Result = TextHolder.Text;
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(query.Execute), this);
                return query.Result;
            } catch (VelriVia.PersistAttributeNotFoundException) {
                // As with the property getters, a missing attribute yields TextHolder.Text instead
                // of an exception.
                return TextHolder.Text;
            }
        }
        public void SetConfiguration(String group, String name, String value) {
            ConfigurationSetter setter = new ConfigurationSetter();
            setter.Group = group;
            setter.Name = name;
            setter.Value = value;
            setter.Product = this;
            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.Execute), this);
        }
        public void Flush() {
            // Calls Release on the product handle after NativeHandleCaster casts it; no cached
            // state of this class is touched.
            NativeHandleCaster.CastTo(Handle).Release();
        }
        public uint MaxLogSize {
            set {
                MaxLogSizeSetter setter = new MaxLogSizeSetter();
                setter.Value = value;
                setter.Product = this;
                // The native call receives both the product handle and the client host handle
                // together with the new size.
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(setter.Execute), this);
            }
        }
        public Dictionary<string, VelriVia.IInstrumentationLog> InstrumentationLogs {
            get {
                Dictionary<string, VelriVia.IInstrumentationLog> logs;
                // Locks the cache dictionary itself, the same lock GetInstrumentationLog and
                // DeleteInstrumentationLog take, which ReloadInstrumentationLogs needs to be held.
                lock (instrumentationLogs) {
                    // The directory is rescanned only while the cache holds no more entries than
                    // the limit read from embedded resources; larger caches are returned without
                    // touching the disk.
                    if (instrumentationLogs.Count <= EmbeddedResources.ReadInt32(1721)) {
                        ReloadInstrumentationLogs();
                    }
                    // Callers get a copy of the dictionary, so they can enumerate it without the
                    // lock and cannot change the cache; the log objects inside are still shared.
                    logs = new Dictionary<string, VelriVia.IInstrumentationLog>(instrumentationLogs);
                }
                return logs;
            }
        }
        public VelriVia.IInstrumentationLog GetInstrumentationLog(string identifier) {
            String key;
            lock (instrumentationLogs) {
                // A null identifier and String.Empty both map to the default log's key.
                key = null == identifier? 
                    String.Empty :
                    identifier;
                // Once created, the same log object is returned for an identifier until a reload
                // or delete replaces the cache entry.
                if (instrumentationLogs.ContainsKey(key)) {
                    return instrumentationLogs[key];
                }
                VelriVia.IInstrumentationLog log;
                // String equality here compares values; the default and the named log use
                // different file-name formats from the string table, each formatted with the
                // product code and the key, under the storage path.
                if (String.Empty == key) {
                   log = new InstrumentationLogFile(Connection, this, key, Path.Combine(StoragePathGetter.Call(Connect), string.Format(StringTable.GetString(2046), ProductCodeGetter.Invoke(this), key)));
                } else {
                   log = new InstrumentationLogFile(Connection, this, key, Path.Combine(StoragePathGetter.Call(Connect), string.Format(StringTable.GetString(2071), ProductCodeGetter.Invoke(this), key)));
                }
                // The ContainsKey test above runs under the same lock, so this Add cannot hit a
                // duplicate key.
                instrumentationLogs.Add(key, log);
                return log;
            }
        }
        public void DeleteInstrumentationLog(string identifier) {
            String key;
            lock (instrumentationLogs) {
                key = null == identifier? 
                    String.Empty :
                    identifier;
                // An unknown key triggers a rescan so a file written since the last scan can still
                // be deleted; the rescan rebuilds the whole cache, so log objects returned earlier
                // are no longer the cached ones.
                if (!instrumentationLogs.ContainsKey(key)) {
                    ReloadInstrumentationLogs();
                }
                if (instrumentationLogs.ContainsKey(key)) {
                    // Only InstrumentationLogFile entries have a file to delete; any other log
                    // type is just dropped from the cache.
                    InstrumentationLogFile logFile = InstrumentationLogFileCast.AsInstrumentationLogFile(instrumentationLogs[key]);
                    if (null != logFile) {
                        // File.Delete does not throw when the file is already gone, so a log whose
                        // file was never written can still be removed.
                        File.Delete(LogFilePathGetter.Call(logFile));
                    }
                    instrumentationLogs.Remove(key);
                }
            }
        }
        /// <summary>
        /// Rebuilds the cache from files in the storage directory; the caller must hold the
        /// instrumentationLogs lock, and a missing directory leaves the cache empty because Clear
        /// runs first.
        /// </summary>
        private void ReloadInstrumentationLogs() {
            instrumentationLogs.Clear();
            String directory = StoragePathGetter.Call(Connect);
            if (Directory.Exists(directory)) {
                // Two patterns are formatted with the product code: a match on the first makes a
                // file the default log, and the second supplies the key of a named log through a
                // capture group.
                String defaultPattern = String.Format(StringTable.GetString(2104), ProductCodeGetter.Invoke(this));
                String namedPattern = String.Format(StringTable.GetString(2139), ProductCodeGetter.Invoke(this));
                String[] files = Directory.GetFiles(directory);
                String filePath;
                String fileName;
                String key;
                Match match;
                // The start index and step of this loop are read from embedded resources rather
                // than written as literals.
                for (int i = EmbeddedResources.ReadInt32(1725); i < StringArrayLengthReader.GetLength(files); i += EmbeddedResources.ReadInt32(1749)) {
                    filePath = files[i];
                    fileName = Path.GetFileName(filePath);
                    key = string.Empty;
                    // The default pattern is tried first, so a file matching both patterns is
                    // treated as the default log.
                    match = Regex.Match(fileName, defaultPattern, (RegexOptions) EmbeddedResources.ReadInt32(1729));
                    if (match.Success) {
                        // Dictionary.Add throws ArgumentException if two files map to the same
                        // key, which aborts the scan.
                        instrumentationLogs.Add(key, new InstrumentationLogFile(Connection, this, key, filePath));
                    } else {
                        match = Regex.Match(fileName, namedPattern, (RegexOptions) EmbeddedResources.ReadInt32(1733));
                        if (match.Success) {
                            // A named log is added only when the match has more groups than the
                            // count read from embedded resources; otherwise the file is skipped.
                            if (match.Groups.Count > EmbeddedResources.ReadInt32(1737)) {
                                // The key is cut from the file name at the group's index and
                                // length, so it is exactly the captured text.
                                key = fileName.Substring(match.Groups[EmbeddedResources.ReadInt32(1741)].Index, match.Groups[EmbeddedResources.ReadInt32(1745)].Length);
                                instrumentationLogs.Add(key, new InstrumentationLogFile(Connection, this, key, filePath));
                            }
                        }
                    }
                }
            }
        }
        public VelriVia.IInstrumentationEvent CreateInstrumentationEvent(String group, String action, String value) {
            InstrumentationEventData data = new InstrumentationEventData();
            data.Group = group;
            data.Action = action;
            data.Value = value;
            data.Product = this;
            data.EventHandle = IntPtr.Zero;
            // Execute stores the created native event handle in data.EventHandle through its out
            // parameter, and the Uploader below wraps whatever handle was written there.
            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(data.Execute), this);
            Uploader instrumentationEvent;
            instrumentationEvent = new Uploader(Connection, data.EventHandle, this);
            // Pruning before each Add keeps the list from growing with collected or released
            // events.
            lock (instrumentationEvents) {
                PurgeReleasedEvents();
                instrumentationEvents.Add(new WeakReference(instrumentationEvent));
                return instrumentationEvent;
            }
        }
        /// <summary>
        /// Drops tracked events that were collected, are not Uploaders, or are already released.
        /// After each Remove the foreach is left with break, because changing a List during
        /// enumeration makes the next MoveNext throw; the do-while then uses the flag to decide
        /// whether another pass runs. The caller must hold the instrumentationEvents lock.
        /// </summary>
        private void PurgeReleasedEvents() {
            bool removed;
            do {
                removed = EmbeddedResources.ReadInt32(1753) != 0;
                foreach (WeakReference reference in instrumentationEvents) {
                    if (reference.IsAlive) {
                        Uploader instrumentationEvent = UploaderCaster.TryCastAs(reference.Target);
                        if (null != instrumentationEvent && !instrumentationEvent.IsReleased) {
                            continue;
                        }
                    }
                    instrumentationEvents.Remove(reference);
                    removed = EmbeddedResources.ReadInt32(1757) != 0;
                    break;
                }
            } while (removed);
        }
        public List<VelriVia.INotification> NotificationCollectionCreate(bool force) {
            // The whole build runs under notificationLock, so the shared cache is never filled by
            // two threads at once.
            lock (notificationLock) {
                NotificationRequest request = new NotificationRequest();
                request.Force = force;
                request.Product = this;
                // A forced call first replaces the cache with NotificationsHolder.Notifications,
                // the same value Dispose and the failure path assign, so the cached list is not
                // simply returned.
                if (request.Force) {
                    notifications = NotificationsHolder.Notifications;
                }
                if (null == notifications) {
                    NotificationPayload payload = new NotificationPayload();
                    payload.Request = request;
                    payload.Config = BytesHolder.Bytes;
                    payload.RequestData = BytesHolder.Bytes;
                    payload.ResponseData = BytesHolder.Bytes;
                    payload.StatusClient = StatusClientHolder.StatusClient;
                    payload.StatusCode = EmbeddedResources.ReadInt32(1761);
                    ProfileAdapter profileAdapter = ProfileAdapterCaster.TryCastAs(ProductProfileGetter.Invoke(this));
                    // The product's profile, cast to ProfileAdapter, goes through
                    // ProfileChangesUploader before the config is read and the request is built.
                    ProfileChangesUploader.Call(profileAdapter);
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(payload.ReadConfig), this);
                    // Converts the config bytes into RequestData using the product handle;
                    // RequestData is passed by ref, so the converter supplies the buffer Exchange
                    // later sends.
                    PayloadConverter.Call(ProductHandleGetter.Invoke(this), payload.Config, ref payload.RequestData);
                    // The status client is stored in the payload so Exchange can pass its handle;
                    // the using disposes it afterwards, which is why its statuses are read inside
                    // the block.
                    using (StatusQueryClient statusClient = payload.StatusClient = new StatusQueryClient(Connection)) {
                        try {
                            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(payload.Exchange), this);
                            if (null != payload.ResponseData) {
                                // Only a response longer than the threshold read from embedded
                                // resources is converted; RequestData is reset first and then
                                // filled by PayloadConverter from the response.
                                if (ByteArrayLengthReader.GetLength(payload.ResponseData) > EmbeddedResources.ReadInt32(1765)) {
                                    payload.RequestData = BytesHolder.Bytes;
                                    PayloadConverter.Call(ProductHandleGetter.Invoke(this), payload.ResponseData, ref payload.RequestData);
                                }
                            }
                        } catch (VelriVia.FlxException fe) {
                            // The server statuses are attached to the FlxException before the
                            // status client is disposed; throw; keeps the original stack trace.
                            fe.ServerStatuses = payload.StatusClient.Statuses;
                            throw;
                        }
                    }
                    payload.Count = (uint) EmbeddedResources.ReadInt32(1769);
                    // Count is seeded from a resource value and then overwritten by the native
                    // ReadCount.
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(payload.ReadCount), this);
                    // The count only sets the initial capacity; the list may end up with fewer
                    // items, because some states are skipped.
                    notifications = new List<VelriVia.INotification>((int) payload.Count);
                    try {
                        NotificationIndex index = new NotificationIndex();
                        index.Value = (uint) EmbeddedResources.ReadInt32(1773);
                        // The loop index sits in a shared NotificationIndex object, so each item's
                        // ReadState reads index.Value as it is when the call runs.
                        for (; index.Value < payload.Count; index.Value += (uint) EmbeddedResources.ReadInt32(1789)) {
                            NotificationItemState item = new NotificationItemState();
                            item.Index = index;
                            item.Payload = payload;
                            item.Request = request;
                            item.State = (uint) EmbeddedResources.ReadInt32(1777);
                            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(item.ReadState), this);
                            // A state equal to the resource value gives a plain Notification;
                            // state 0 gives an update notification that must pass the checks
                            // below; any other state is skipped.
                            if (item.State == EmbeddedResources.ReadInt32(1781)) {
                                notifications.Add(CreateNotification(index.Value));
                            } else if (item.State == 0) {
                                // The update notification is built and initialized before
                                // IsApplicable runs, so it is created even when it is not added.
                                UpdateNotification notification = CreateUpdateNotification(index.Value);
                                if (IsApplicable(index.Value)) {
                                    // For the package type named by the resource value, the
                                    // notification is kept only if its manifest loads; continue
                                    // skips the Add below.
                                    if ((uint) NotificationPackageTypeGetter.Call(notification) == EmbeddedResources.ReadInt32(1785)) {
                                        if (!IsManifestAvailable(notification)) {
                                            continue;
                                        }
                                    }
                                    notifications.Add(notification);
                                }
                            }
                        }
                    } catch {
                        // Any failure replaces the partly filled list with
                        // NotificationsHolder.Notifications before rethrowing, so it is not kept
                        // as the cache.
                        notifications = NotificationsHolder.Notifications;
                        throw;
                    }
                }
                // Returns the cached list instance itself, not a copy, so every caller shares it
                // until a forced refresh, a failure or Dispose.
                return notifications;
            }
        }
        private Notification CreateNotification(uint index) {
            Notification notification = new Notification(Connection, this, index);
            // Initialize runs after construction, before the notification is handed out.
            notification.Initialize();
            return notification;
        }
        private UpdateNotification CreateUpdateNotification(uint index) {
            UpdateNotification notification = new UpdateNotification(Connection, this, index);
            notification.Initialize();
            return notification;
        }
        private bool IsManifestAvailable(UpdateNotification notification) {
            // A fresh comm is created for each check and disposed by the using; the update client
            // is disposed in the finally, whatever TryLoadManifest returns or throws.
            using (VelriVia.IComm updateComm = CommCreator.Invoke()) {
                UpdateClient updateClient = new UpdateClient(Connection, this, updateComm, notification.State);
                try {
                    return updateClient.TryLoadManifest();
                }
                finally {
                    if (null != updateClient) {
                        updateClient.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Reads how many records belong to the notification at index. With more than the resource
        /// threshold, each record's four strings are fetched and validated, the per-record result
        /// is written back with SetEnabled, and the final answer is read with ReadEnabled.
        /// Otherwise a constant from embedded resources is returned.
        /// </summary>
        private bool IsApplicable(uint index) {
            CountContext context = new CountContext();
            context.Index = index;
            context.Product = this;
            context.Count = (uint) EmbeddedResources.ReadInt32(1793);
            Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(context.ReadCount), this);
            if (context.Count > EmbeddedResources.ReadInt32(1797)) {
                RangeState range = new RangeState();
                range.Context = context;
                range.Position = (uint) EmbeddedResources.ReadInt32(1801);
                range.Enabled = EmbeddedResources.ReadInt32(1805) != 0;
                range.Position = (uint) EmbeddedResources.ReadInt32(1809);
                while (range.Position < context.Count) {
                    FetchState fetch = new FetchState();
                    fetch.Range = range;
                    fetch.Context = context;
                    // All four strings are seeded with TextHolder.Text; ReadRecord overwrites them
                    // through out parameters.
                    fetch.First = fetch.Second = fetch.Third = fetch.Fourth = TextHolder.Text;
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(fetch.ReadRecord), this);
                    // Validate writes its result into range.Enabled, so it must run between
                    // ReadRecord and SetEnabled, which sends that value for the current Position.
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(fetch.Validate), this);
                    Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(range.SetEnabled), this);
                    range.Position += (uint) EmbeddedResources.ReadInt32(1813);
                }
                // The returned answer comes from the native query, not from the last record's
                // value set in the loop.
                Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(range.ReadEnabled), this);
                return range.Enabled;
            }
            return EmbeddedResources.ReadInt32(1817) != 0;
        }
        public VelriVia.IFileUploadTask CreateFileUploadTask(String clientFileName, String targetServer) {
            // Without an explicit comm, the task is built by UploadTaskCreator with
            // ChannelHolder.Channel as the channel.
            return UploadTaskCreator.Invoke(this, clientFileName, targetServer, ChannelHolder.Channel);
        }
        public VelriVia.IFileUploadTask CreateFileUploadTask(String clientFileName, String targetServer, VelriVia.IComm comm) {
            // The caller's comm is passed straight to the task; nothing in this class stores or
            // disposes it.
            return new FileUploadTask(Connection, this, comm, targetServer, clientFileName);
        }
        /// <summary>
        /// Managed cleanup runs only on the first call with disposing true; the base disposer is
        /// called on every call, including finalizer-style calls with disposing false.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!isDisposed) {
                if (disposing) {
                    if (null != comm) {
                        // Unlike the Comm setter, this disposes comm without consulting
                        // CommIsUserDefinedGetter, then resets the field to ChannelHolder.Channel.
                        comm.Dispose();
                        comm = ChannelHolder.Channel;
                    }
                    // Resets the notification cache to the same value the forced and failure paths
                    // use.
                    notifications = NotificationsHolder.Notifications;
                    // Only events that are still alive, are Uploaders and are not yet released are
                    // disposed; the list is then cleared.
                    foreach (WeakReference reference in instrumentationEvents) {
                        if (reference.IsAlive) {
                            Uploader instrumentationEvent = UploaderCaster.TryCastAs(reference.Target);
                            if (null != instrumentationEvent && !instrumentationEvent.IsReleased) {
                                Disposer.Call(instrumentationEvent);
                            }
                        }
                    }
                    instrumentationEvents.Clear();
                }
            }
            SessionBaseDisposer.Invoke(this, disposing);
        }
        /// <summary>
        /// Execute reads the product's primary name into Code through an out parameter; like every
        /// helper here, it passes the native product handle and the dispatcher's error-details
        /// handle.
        /// </summary>
        private sealed class CodeQuery {
            public String Code;
            public ClientProduct Product;
            public bool Execute() {
                return Product.ProductService.TryGetPrimaryName(HandleConverter.ToNative(Product.Handle), out Code, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class VersionQuery {
            public String Version;
            public ClientProduct Product;
            public bool Execute() {
                return Product.ProductService.TryGetSecondaryName(HandleConverter.ToNative(Product.Handle), out Version, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Holds the value across its two dispatcher calls: SetVersion applies it to the handle and
        /// SaveVersion stores it as an entry.
        /// </summary>
        private sealed class VersionSetter {
            public ClientProduct Product;
            public String Value;
            public bool SetVersion() {
                return Product.ProductService.SetSecondaryName(HandleConverter.ToNative(Product.Handle), Value, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
            public bool SaveVersion() {
                // The entry group comes from the same string table id as the language and platform
                // saves; only the entry name differs.
                return Product.ProductService.AddEntry(HandleConverter.ToNative(Product.Handle), StringTable.GetString(2932), StringTable.GetString(2951), Value, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class LanguageQuery {
            public String Language;
            public ClientProduct Product;
            public bool Execute() {
                return Product.ProductService.TryGetTertiaryName(HandleConverter.ToNative(Product.Handle), out Language, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Language holds the value to set; ReadLanguage may overwrite it before SaveLanguage
        /// stores it.
        /// </summary>
        private sealed class LanguageSetter {
            public ClientProduct Product;
            public String Language;
            public bool SetLanguage() {
                return Product.ProductService.SetTertiaryName(HandleConverter.ToNative(Product.Handle), Language, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
            /// <summary>
            /// Overwrites Language through the out parameter with the value currently on the
            /// handle.
            /// </summary>
            public bool ReadLanguage() {
                return Product.ProductService.TryGetTertiaryName(HandleConverter.ToNative(Product.Handle), out Language, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
            public bool SaveLanguage() {
                return Product.ProductService.AddEntry(HandleConverter.ToNative(Product.Handle), StringTable.GetString(2932), StringTable.GetString(2966), Language, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class PlatformQuery {
            public String Platform;
            public ClientProduct Product;
            public bool Execute() {
                return Product.ProductService.TryGetQuaternaryName(HandleConverter.ToNative(Product.Handle), out Platform, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Same three-step set, optional read-back and save sequence as LanguageSetter, applied to
        /// the platform.
        /// </summary>
        private sealed class PlatformSetter {
            public String Platform;
            public ClientProduct Product;
            public bool SetPlatform() {
                return Product.ProductService.SetQuaternaryName(HandleConverter.ToNative(Product.Handle), Platform, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
            public bool ReadPlatform() {
                return Product.ProductService.TryGetQuaternaryName(HandleConverter.ToNative(Product.Handle), out Platform, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
            public bool SavePlatform() {
                return Product.ProductService.AddEntry(HandleConverter.ToNative(Product.Handle), StringTable.GetString(2932), StringTable.GetString(2983), Platform, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class NotificationServerQuery {
            public String Server;
            public ClientProduct Product;
            public bool Execute() {
                return Product.ProductService.TryGetEntryName(HandleConverter.ToNative(Product.Handle), out Server, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Value goes to the native call here, and the NotificationServer setter reuses the same
        /// Value afterwards to rebuild the comm URL.
        /// </summary>
        private sealed class NotificationServerSetter {
            public ClientProduct Product;
            public String Value;
            public bool Execute() {
                return Product.ProductService.DeleteEntry(HandleConverter.ToNative(Product.Handle), Value, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class ConfigurationKey {
            public ClientProduct Product;
            public String Group;
            public String Name;
        }
        /// <summary>
        /// Result enters as the seed from GetConfiguration and leaves as the value TryGetEntryPath
        /// writes through its out parameter.
        /// </summary>
        private sealed class ConfigurationQuery {
            public ConfigurationKey Key;
            public String Result;
            public bool Execute() {
                return Key.Product.ProductService.TryGetEntryPath(HandleConverter.ToNative(Key.Product.Handle), Key.Group, Key.Name, out Result, HandleConverter.ToNative(Key.Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class ConfigurationSetter {
            public ClientProduct Product;
            public String Group;
            public String Name;
            public String Value;
            public bool Execute() {
                return Product.ProductService.AddEntry(HandleConverter.ToNative(Product.Handle), Group, Name, Value, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class MaxLogSizeSetter {
            public ClientProduct Product;
            public uint Value;
            public bool Execute() {
                return Product.ProductService.TryDeleteEntry(HandleConverter.ToNative(Product.Handle), HandleConverter.ToNative(Product.ClientHost.Handle), Value, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Inputs and output of event creation: EventHandle starts as IntPtr.Zero and is filled by
        /// the native call.
        /// </summary>
        private sealed class InstrumentationEventData {
            public IntPtr EventHandle;
            public ClientProduct Product;
            public String Group;
            public String Action;
            public String Value;
            public bool Execute() {
                // A null Value is passed as String.Empty; Group and Action are passed as given.
                return Product.ProductService.TryCreateHandle(out EventHandle, HandleConverter.ToNative(Product.Handle), HandleConverter.ToNative(Product.ClientHost.Handle), Group, Action, Value ?? String.Empty, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        private sealed class NotificationRequest {
            public ClientProduct Product;
            public bool Force;
        }
        /// <summary>
        /// Mutable state shared by ReadConfig, Exchange and ReadCount across one
        /// NotificationCollectionCreate call; each native step reads or overwrites these fields in
        /// place.
        /// </summary>
        private sealed class NotificationPayload {
            public NotificationRequest Request;
            public byte[] Config;
            public byte[] RequestData;
            public byte[] ResponseData;
            public StatusQueryClient StatusClient;
            public Int32 StatusCode;
            public uint Count;
            public bool ReadConfig() {
                return Request.Product.ProductService.TryReadConfig(HandleConverter.ToNative(Request.Product.Handle), HandleConverter.ToNative(Request.Product.ClientHost.Handle), out Config, HandleConverter.ToNative(Request.Product.Dispatcher.ErrorDetails));
            }
            public bool Exchange() {
                RemoteSession session = Request.Product.ProductService;
                IntPtr productHandle = HandleConverter.ToNative(Request.Product.Handle);
                IntPtr hostHandle = HandleConverter.ToNative(Request.Product.ClientHost.Handle);
                byte[] requestData = RequestData;
                // The exchange mode is one of two resource values, chosen by whether the request
                // was forced.
                int mode = Request.Force? EmbeddedResources.ReadInt32(3342) : EmbeddedResources.ReadInt32(3338);
                // StatusCode and ResponseData are overwritten through out parameters; StatusClient
                // must already be assigned, since its handle is read here.
                return session.TryExchangeBlock(productHandle, hostHandle, requestData, mode, out StatusCode, out ResponseData, HandleConverter.ToNative(StatusClient.Handle), HandleConverter.ToNative(Request.Product.Dispatcher.ErrorDetails));
            }
            public bool ReadCount() {
                // Passes the host handle before the product handle, the reverse of ReadConfig and
                // Exchange.
                return Request.Product.ProductService.TryGetCount(HandleConverter.ToNative(Request.Product.ClientHost.Handle), HandleConverter.ToNative(Request.Product.Handle), out Count, HandleConverter.ToNative(Request.Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// A reference holder for the loop index, so items share the counter instead of copying it.
        /// </summary>
        private sealed class NotificationIndex {
            public uint Value;
        }
        private sealed class NotificationItemState {
            public NotificationIndex Index;
            public NotificationPayload Payload;
            public NotificationRequest Request;
            public uint State;
            public bool ReadState() {
                // Reads the state of the single notification at Index.Value into State.
                return Request.Product.ProductService.TryGetCount(HandleConverter.ToNative(Request.Product.ClientHost.Handle), HandleConverter.ToNative(Request.Product.Handle), Index.Value, out State, HandleConverter.ToNative(Request.Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Holds the notification index and the record count that IsApplicable iterates over.
        /// </summary>
        private sealed class CountContext {
            public uint Count;
            public ClientProduct Product;
            public uint Index;
            public bool ReadCount() {
                return Product.ProductService.TryGetUIntWithHandles(HandleConverter.ToNative(Product.ClientHost.Handle), HandleConverter.ToNative(Product.Handle), Index, out Count, HandleConverter.ToNative(Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// Position is the current record and Enabled carries the per-record result between
        /// Validate, SetEnabled and ReadEnabled.
        /// </summary>
        private sealed class RangeState {
            public CountContext Context;
            public uint Position;
            public bool Enabled;
            public bool SetEnabled() {
                return Context.Product.ProductService.SetEnabled(HandleConverter.ToNative(Context.Product.ClientHost.Handle), HandleConverter.ToNative(Context.Product.Handle), Context.Index, Position, Enabled, HandleConverter.ToNative(Context.Product.Dispatcher.ErrorDetails));
            }
            public bool ReadEnabled() {
                return Context.Product.ProductService.QueryEnabled(HandleConverter.ToNative(Context.Product.ClientHost.Handle), HandleConverter.ToNative(Context.Product.Handle), Context.Index, out Enabled, HandleConverter.ToNative(Context.Product.Dispatcher.ErrorDetails));
            }
        }
        /// <summary>
        /// ReadRecord fills the four strings for Range.Position, and Validate consumes them.
        /// </summary>
        private sealed class FetchState {
            public RangeState Range;
            public CountContext Context;
            public String First;
            public String Second;
            public String Third;
            public String Fourth;
            public bool ReadRecord() {
                return Context.Product.ProductService.QueryRecordStrings(HandleConverter.ToNative(Context.Product.ClientHost.Handle), HandleConverter.ToNative(Context.Product.Handle), Context.Index, Range.Position, out First, out Second, out Third, out Fourth, HandleConverter.ToNative(Context.Product.Dispatcher.ErrorDetails));
            }
            public bool Validate() {
                // Writes its verdict directly into Range.Enabled, the field SetEnabled then sends.
                return Context.Product.ProductService.ValidateNames(First, Second, Third, Fourth, out Range.Enabled, HandleConverter.ToNative(Context.Product.Dispatcher.ErrorDetails));
            }
        }
        private enum ResultCode {
            Pending = 0,
            Succeeded = 1,
            Failed = 2
        }
    }
}
