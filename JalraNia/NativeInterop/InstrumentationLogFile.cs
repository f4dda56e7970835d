/*
 * Keeps one category-named log in a native store reached through the client context, with its size
 * and entry count, entry writes, and uploads in blocks. Each native call is wrapped in a small
 * state object whose method is handed to Dispatcher.RunBoolCallback with the product, because the
 * store reports its results through out parameters that a BoolCallback cannot carry. The cached
 * size and entry count come from LoadHeader, which runs from the constructor and again from the
 * Size and EntryCount getters whenever headerLoaded is false. Upload holds uploadLock for its
 * whole run and leaves LastUploadSize and LastUploadEntryCount holding what that run sent.
 */
using System;
using System.Threading;
using VelriVia;

namespace NativeInterop
{
    internal sealed class InstrumentationLogFile : IInstrumentationLog
    {
        /// <summary>
        /// Supplies the session, transport and store that every native call below uses, through the
        /// Session, Dispatcher and Store properties.
        /// </summary>
        private IClientContext context;
        private ClientProduct product;
        private string category;
        private string filePath;
        /// <summary>
        /// Copied from HeaderState after each LoadHeader; never changed anywhere else.
        /// </summary>
        private ulong size;
        /// <summary>
        /// Reset at the start of each Upload and then grown by each sent block, so it describes
        /// only the latest upload.
        /// </summary>
        private ulong lastUploadSize;
        private uint entryCount;
        private uint lastUploadEntryCount;
        /// <summary>
        /// Write and Upload set this from a resource value, so the next Size or EntryCount read may
        /// query the store again.
        /// </summary>
        private bool headerLoaded;
        /// <summary>
        /// Only Upload takes this lock, so two uploads on the same instance run one after the other
        /// and do not mix their counters.
        /// </summary>
        private object uploadLock = new object();

        public InstrumentationLogFile(IClientContext context, ClientProduct product, string category, string filePath)
        {
            this.context = context;
            this.product = product;
            // A null or empty category becomes TextHolder.Text, so the store calls always get a
            // category string.
            this.category = string.IsNullOrEmpty(category) ? TextHolder.Text : category;
            this.filePath = filePath;
            // The header is queried during construction, so the context must already provide a
            // working store, session and transport.
            this.LoadHeader();
        }

        internal LicenseClient Session
        {
            get
            {
                return this.context.Session;
            }
        }

        internal ErrorDispatcher Dispatcher
        {
            get
            {
                return this.context.Transport;
            }
        }

        internal RemoteSession Store
        {
            get
            {
                return this.context.Store;
            }
        }

        public string Category
        {
            get
            {
                return this.category ?? string.Empty;
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
        }

        public ulong Size
        {
            get
            {
                if (!this.headerLoaded)
                {
                    this.LoadHeader();
                }
                return this.size;
            }
        }

        public uint EntryCount
        {
            get
            {
                if (!this.headerLoaded)
                {
                    this.LoadHeader();
                }
                return this.entryCount;
            }
        }

        public ulong LastUploadSize
        {
            get
            {
                return this.lastUploadSize;
            }
        }

        public uint LastUploadEntryCount
        {
            get
            {
                return this.lastUploadEntryCount;
            }
        }

        internal void LoadHeader()
        {
            // Seeded from resource values and then overwritten through the out parameters of
            // TryQueryInfo.
            HeaderState headerState = new HeaderState();
            headerState.owner = this;
            headerState.totalSize = (uint)EmbeddedResources.ReadInt32(1117);
            headerState.totalEntries = (uint)EmbeddedResources.ReadInt32(1121);
            // If the dispatcher throws, the two assignments below never run and the earlier cached
            // values remain.
            this.Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(headerState.TryLoadHeader), this.product);
            this.size = headerState.totalSize;
            this.entryCount = headerState.totalEntries;
            this.headerLoaded = (EmbeddedResources.ReadInt32(1125) != 0);
        }

        public void Write(IInstrumentationEvent instEvent)
        {
            WriteContext writeContext = new WriteContext();
            writeContext.owner = this;
            // Only events that TryCastAs turns into an Uploader are accepted; any other event
            // throws an exception built from the message table.
            writeContext.entry = UploaderCaster.TryCastAs(instEvent);
            if (writeContext.entry == null)
            {
                throw DefaultHolder36.CreateException(Messages.ResourceStrings.GetMessage(StringTable.GetString(1924)));
            }
            // The entry handle is passed together with the product, session and category to
            // TryRemoveItem.
            this.Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(writeContext.TryWriteEntry), this.product);
            this.headerLoaded = (EmbeddedResources.ReadInt32(1129) != 0);
        }

        /// <summary>
        /// size chooses the block size for each read; maxSize is the limit for the fallback chunk
        /// read and must exceed the block size for that fallback to run.
        /// </summary>
        public void Upload(ulong size, uint maxSize)
        {
            UploadRequest request = new UploadRequest();
            request.maxSize = maxSize;
            request.owner = this;
            // Monitor.Enter with Exit in the outer finally releases the lock even when a
            // FlxException escapes.
            object syncObject = this.uploadLock;
            Monitor.Enter(syncObject);
            try
            {
                ErrorDispatcher.BoolCallback readChunkCallback = null;
                ChunkState chunkState = new ChunkState();
                chunkState.request = request;
                chunkState.position = EmbeddedResources.ReadInt32(1133);
                this.lastUploadEntryCount = (uint)EmbeddedResources.ReadInt32(1137);
                this.lastUploadSize = (ulong)EmbeddedResources.ReadInt32(1141);
                chunkState.chunkSize = (uint)EmbeddedResources.ReadInt32(1145);
                this.headerLoaded = (EmbeddedResources.ReadInt32(1149) != 0);
                // A single status client is shared by reference, so the send in each pass and the
                // exception handler see the same Statuses, and the finally disposes it once.
                StatusQueryHolder statusQueryHolder = new StatusQueryHolder();
                statusQueryHolder.statusQuery = new StatusQueryClient(this.context);
                try
                {
                    ErrorDispatcher.BoolCallback readBlockCallback = null;
                    BlockState blockState = new BlockState();
                    blockState.statusQueryHolder = statusQueryHolder;
                    blockState.chunkState = chunkState;
                    blockState.request = request;
                    // One resource value of size selects a fixed block size; a size above a
                    // resource threshold is replaced by another resource value; any other size is
                    // used as it is, so the uint cast only sees values at or below that threshold.
                    blockState.blockSize = ((long)size != EmbeddedResources.ReadInt32(1153)) ? ((size > (uint)EmbeddedResources.ReadInt32(1157)) ? (uint)EmbeddedResources.ReadInt32(1161) : (uint)size) : (uint)EmbeddedResources.ReadInt32(1165);
                    // The body runs at least once; it repeats only while size equals a resource
                    // value and the chunkSize returned by the last send stays above a resource
                    // threshold.
                    do
                    {
                        // Both buffers are reset each pass, so a pass never converts or sends data
                        // left over from the previous block.
                        chunkState.buffer = BytesHolder.Bytes;
                        chunkState.payload = BytesHolder.Bytes;
                        try
                        {
                            // The block-read delegate is created on first use and reused on later
                            // passes.
                            this.Dispatcher.RunBoolCallback(readBlockCallback ?? (readBlockCallback = new ErrorDispatcher.BoolCallback(blockState.TryReadBlock)), this.product);
                        }
                        catch (FlxException ex)
                        {
                            // Only one error code, together with maxSize larger than blockSize,
                            // leads to a second read limited by maxSize; any other failure is
                            // rethrown with its stack intact.
                            if (FlxExceptionCodeGetter.Invoke(ex) == EmbeddedResources.ReadInt32(1169) && request.maxSize > blockState.blockSize)
                            {
                                this.Dispatcher.RunBoolCallback(readChunkCallback ?? (readChunkCallback = new ErrorDispatcher.BoolCallback(chunkState.TryReadChunk)), this.product);
                            }
                            else
                            {
                                throw;
                            }
                        }
                        // The conversion uses the product's native handle and runs under its
                        // SyncRoot, turning the buffer that was read into the payload that is
                        // sent.
                        lock (this.product.SyncRoot)
                        {
                            PayloadConverter.Invoke(ProductHandleGetter.Invoke(this.product), chunkState.buffer, ref chunkState.payload);
                        }
                        try
                        {
                            BlockUpload blockUpload = new BlockUpload();
                            blockUpload.blockState = blockState;
                            blockUpload.statusQueryHolder = statusQueryHolder;
                            blockUpload.chunkState = chunkState;
                            blockUpload.request = request;
                            blockUpload.uploadedSize = (uint)EmbeddedResources.ReadInt32(1173);
                            blockUpload.uploadedEntryCount = (uint)EmbeddedResources.ReadInt32(1177);
                            // chunkSize is seeded before the send, which overwrites it along with
                            // position and the two uploaded counts through out parameters.
                            chunkState.chunkSize = (uint)EmbeddedResources.ReadInt32(1181);
                            this.Dispatcher.RunBoolCallback(new ErrorDispatcher.BoolCallback(blockUpload.TrySendBlock), this.product);
                            // Totals grow only after a send returns; a block whose send throws
                            // adds nothing.
                            this.lastUploadSize += blockUpload.uploadedSize;
                            this.lastUploadEntryCount += blockUpload.uploadedEntryCount;
                        }
                        catch (FlxException ex2)
                        {
                            // The status client's statuses are attached to the exception before it
                            // is rethrown, so callers can see them.
                            ex2.Statuses = statusQueryHolder.statusQuery.Statuses;
                            throw;
                        }
                    }
                    while ((long)size == EmbeddedResources.ReadInt32(1185) && chunkState.chunkSize > (uint)EmbeddedResources.ReadInt32(1189));
                }
                finally
                {
                    if (statusQueryHolder.statusQuery != null)
                    {
                        statusQueryHolder.statusQuery.Dispose();
                    }
                }
            }
            finally
            {
                Monitor.Exit(syncObject);
            }
        }

        /// <summary>
        /// Holds the out results of the header query until LoadHeader copies them into the owner.
        /// </summary>
        private sealed class HeaderState
        {
            public uint totalSize;
            public uint totalEntries;
            public InstrumentationLogFile owner;

            public bool TryLoadHeader()
            {
                return this.owner.Store.TryQueryInfo(HandleConverter.ToNative(this.owner.product.Handle), HandleConverter.ToNative(this.owner.Session.Handle), this.owner.category, out this.totalSize, out this.totalEntries, HandleConverter.ToNative(this.owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class WriteContext
        {
            public Uploader entry;
            public InstrumentationLogFile owner;

            public bool TryWriteEntry()
            {
                return this.owner.Store.TryRemoveItem(HandleConverter.ToNative(this.entry.Handle), HandleConverter.ToNative(this.owner.product.Handle), HandleConverter.ToNative(this.owner.Session.Handle), this.owner.category, HandleConverter.ToNative(this.owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class UploadRequest
        {
            public InstrumentationLogFile owner;
            public uint maxSize;
        }

        /// <summary>
        /// State shared by the fallback read and the send: the buffer is filled by a read, the
        /// payload by the conversion, and position and chunkSize by TrySendBlock.
        /// </summary>
        private sealed class ChunkState
        {
            public UploadRequest request;
            public byte[] buffer;
            public byte[] payload;
            public int position;
            public uint chunkSize;

            /// <summary>
            /// Reads into the same buffer as TryReadBlock but passes request.maxSize as the limit
            /// instead of blockSize.
            /// </summary>
            public bool TryReadChunk()
            {
                return this.request.owner.Store.TryReadDataAt(HandleConverter.ToNative(this.request.owner.product.Handle), HandleConverter.ToNative(this.request.owner.Session.Handle), this.request.owner.category, out this.buffer, this.request.maxSize, HandleConverter.ToNative(this.request.owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class StatusQueryHolder
        {
            public StatusQueryClient statusQuery;
        }

        /// <summary>
        /// Its read writes straight into chunkState.buffer, so the conversion step does not care
        /// which read path filled the buffer.
        /// </summary>
        private sealed class BlockState
        {
            public StatusQueryHolder statusQueryHolder;
            public ChunkState chunkState;
            public UploadRequest request;
            public uint blockSize;

            public bool TryReadBlock()
            {
                return this.request.owner.Store.TryReadDataAt(HandleConverter.ToNative(this.request.owner.product.Handle), HandleConverter.ToNative(this.request.owner.Session.Handle), this.request.owner.category, out this.chunkState.buffer, this.blockSize, HandleConverter.ToNative(this.request.owner.Dispatcher.ErrorDetails));
            }
        }

        private sealed class BlockUpload
        {
            public BlockState blockState;
            public StatusQueryHolder statusQueryHolder;
            public ChunkState chunkState;
            public UploadRequest request;
            public uint uploadedSize;
            public uint uploadedEntryCount;

            /// <summary>
            /// Sends the converted payload with the status client's handle and writes the new
            /// position, the uploaded size, the next chunkSize and the uploaded entry count back
            /// into the shared state objects.
            /// </summary>
            public bool TrySendBlock()
            {
                return this.request.owner.Store.TryGetAttributes(HandleConverter.ToNative(this.request.owner.product.Handle), HandleConverter.ToNative(this.request.owner.Session.Handle), this.request.owner.category, this.chunkState.payload, out this.chunkState.position, out this.uploadedSize, out this.chunkState.chunkSize, out this.uploadedEntryCount, HandleConverter.ToNative(this.statusQueryHolder.statusQuery.Handle), HandleConverter.ToNative(this.request.owner.Dispatcher.ErrorDetails));
            }
        }
    }
}
