/*
 * Runs a product update or download by driving a native store (context.Store) and a transfer
 * channel (comm), with the DownloadState's user context holding a DownloadItem that carries
 * progress between calls. For manifest packages, LoadManifest reads the entry count and total
 * size, and DownloadManifestEntries fetches each entry in order and records its saved path. It can
 * then hand each present entry back to the store. For archive packages, SyncArchive finds the ZIP
 * central directory with ranged reads of the archive's tail and walks its records twice: once to
 * pick the entries IsFileMatch selects, and once to fetch and unpack them. Native calls are
 * wrapped as parameterless bool methods on small context objects and run through
 * Transport.RunBoolCallback. Progress comes back through OnDownloadProgress, which turns the
 * status callback's answer into pause, cancel or continue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

using VelriVia;

namespace NativeInterop
{
	internal sealed partial class UpdateClient : IDisposable
	{
		/// <summary>
		/// Called by EnumerateEntries once for each file record whose path lies under the target
		/// directory. It receives the record's position in the directory, the byte offset of the
		/// record inside ZipSyncInfo.CentralDirectory, and the combined local path. Returning false
		/// ends the walk at once.
		/// </summary>
		private delegate bool EntryVisitor(uint entryIndex, uint entryOffset, string fileName);

		/// <summary>
		/// Written to DownloadItem.Control by OnDownloadProgress, based on what the status callback
		/// answered for the current transfer.
		/// </summary>
		public enum ItemControl : int
		{
			None = 0,
			Active = 1,
			Paused = 2,
			Cancelled = 3,
		}

		/// <summary>
		/// Per-download record kept as the DownloadState's user context. StartUpdate reads the
		/// path, file name and execute flag back from it to resume. The manifest and archive paths
		/// keep their counters in ManifestInfo and FileSyncInfo, so a resumed run can continue from
		/// where it stopped.
		/// </summary>
		internal sealed class DownloadItem
		{
			private UpdateClient.ItemControl control;

			private string downloadFilePath;
			private string downloadFileName;
			private bool executeAfterDownload;
			private UpdateClient.ManifestInfo manifestInfo;
			private UpdateClient.ZipSyncInfo fileSyncInfo;

			public DownloadItem()
			{
			}
			public DownloadItem(string downloadFilePath, string downloadFileName, bool executeAfterDownload)
			{
				DownloadItemFilePathSetter.Call(this, downloadFilePath);
				DownloadItemFileNameSetter.Call(this, downloadFileName);
				DownloadItemExecuteAfterDownloadSetter.Call(this, executeAfterDownload);
			}

			public string DownloadFilePath
			{
				get
				{
					return downloadFilePath;
				}
				set
				{
					downloadFilePath = value;
				}
			}

			public string DownloadFileName
			{
				get
				{
					return downloadFileName;
				}
				set
				{
					downloadFileName = value;
				}
			}

			public bool ExecuteAfterDownload
			{
				get
				{
					return executeAfterDownload;
				}
				set
				{
					executeAfterDownload = value;
				}
			}

			public UpdateClient.ManifestInfo ManifestInfo
			{
				get
				{
					return manifestInfo;
				}
				set
				{
					manifestInfo = value;
				}
			}

			public UpdateClient.ZipSyncInfo FileSyncInfo
			{
				get
				{
					return fileSyncInfo;
				}
				set
				{
					fileSyncInfo = value;
				}
			}

			public UpdateClient.ItemControl Control
			{
				get
				{
					return control;
				}
				set
				{
					control = value;
				}
			}
		}

		/// <summary>
		/// Progress and result record for a manifest download. LoadManifest fills EntryCount and
		/// TotalSize from the store. DownloadManifestEntries writes each entry's saved path into
		/// Entries and advances Processed, which is where a later run restarts. Current and
		/// Previous tell OnDownloadProgress when a new entry has begun, and CurrentSize and
		/// LastSize let it add up per-file progress into one running total.
		/// </summary>
		internal sealed class ManifestInfo
		{
			private uint entryCount;
			private string[] entries;
			private string manifestUrl;
			private string manifestFile;
			private long totalSize;
			private long currentSize;
			/// <summary>
			/// Last progress value reported for the entry being downloaded, so each callback adds
			/// only the increase since the previous one.
			/// </summary>
			private long lastSize;
			private uint processed;
			/// <summary>
			/// Position of the entry being downloaded. DownloadManifestEntries sets it before each
			/// transfer, and Processed is copied from it after the entry is stored.
			/// </summary>
			private uint current;
			/// <summary>
			/// Value of Current at the last progress callback; a difference between the two marks
			/// the start of a new entry.
			/// </summary>
			private uint previous;

			public ManifestInfo()
			{
			}
			public ManifestInfo(string manifest)
			{
				ManifestFileSetter.Call(this, manifest);
			}

			public string ManifestURL
			{
				get
				{
					return manifestUrl;
				}
				set
				{
					manifestUrl = value;
				}
			}

			public string ManifestFile
			{
				get
				{
					return manifestFile;
				}
				set
				{
					manifestFile = value;
				}
			}

			public long TotalSize
			{
				get
				{
					return totalSize;
				}
				set
				{
					totalSize = value;
				}
			}

			public long CurrentSize
			{
				get
				{
					return currentSize;
				}
				set
				{
					currentSize = value;
				}
			}

			public long LastSize
			{
				get
				{
					return lastSize;
				}
				set
				{
					lastSize = value;
				}
			}

			public uint Processed
			{
				get
				{
					return processed;
				}
				set
				{
					processed = value;
				}
			}

			public uint Current
			{
				get
				{
					return current;
				}
				set
				{
					current = value;
				}
			}

			public uint Previous
			{
				get
				{
					return previous;
				}
				set
				{
					previous = value;
				}
			}

			/// <summary>
			/// Returns the live array, not a copy: DownloadManifestEntries writes target paths into
			/// it and EntryTask reads them back. It stays null until EntryCount is set above the
			/// threshold read from EmbeddedResources.
			/// </summary>
			public string[] Entries
			{
				get
				{
					return entries;
				}
			}

			/// <summary>
			/// Gets or sets the number of entries.
			/// </summary>
			/// <value>The number of entries.</value>
			/// <remarks>
			/// A new array to hold the entries is only allocated when the current array
			/// cannot store all the entries; existing entries are copied over.
			/// </remarks>
			public uint EntryCount
			{
				get
				{
					return entryCount;
				}
				set
				{
					// The count is stored before any resizing, so the getter reports it even when
					// the array is left unchanged.
					entryCount = value;

					// Only counts above the EmbeddedResources threshold touch the array; smaller
					// counts change the number alone.
					if (entryCount > (uint)EmbeddedResources.ReadInt32(1057))
					{
						if (entries == null)
						{
							entries = new string[entryCount];
							return;
						}

						// The array only grows. For example, an array of length 8 set to a count
						// of 5 is kept at length 8, and its trailing elements stay as they were. A
						// shorter array is replaced by one of entryCount elements, with the old
						// elements copied over by index.
						if (entries.Length < (long)entryCount)
						{
							string[] oldArray = entries;
							entries = new string[entryCount];

							for (int idx = EmbeddedResources.ReadInt32(1061); idx < oldArray.Length; idx += EmbeddedResources.ReadInt32(1065))
							{
								entries[idx] = oldArray[idx];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// State of one archive sync. ReadCentralDirectory fills the directory's location, count
		/// and raw bytes. SyncListBuilder fills SyncFileNames and TotalSize. ArchiveEntryHandler
		/// advances CurrentEntry, and OnDownloadProgress uses LastEntry, LastSize and CurrentSize
		/// to accumulate progress across entries.
		/// </summary>
		internal sealed class ZipSyncInfo
		{
			private long totalSize;
			private long currentSize;
			private long lastSize;
			private uint currentEntry;
			private uint lastEntry;
			private uint centralDirectoryEntries;
			private uint centralDirectorySize;
			private uint centralDirectoryOffset;
			/// <summary>
			/// Raw central directory bytes. The entry offsets passed to EntryVisitor callbacks
			/// index into this array.
			/// </summary>
			private byte[] centralDirectory;
			/// <summary>
			/// Local paths still to be fetched. ArchiveEntryHandler removes each name once its
			/// entry has been extracted.
			/// </summary>
			private List<string> syncFileNames;

			public ZipSyncInfo()
			{
			}

			public long TotalSize
			{
				get
				{
					return totalSize;
				}
				set
				{
					totalSize = value;
				}
			}

			public long CurrentSize
			{
				get
				{
					return currentSize;
				}
				set
				{
					currentSize = value;
				}
			}

			public long LastSize
			{
				get
				{
					return lastSize;
				}
				set
				{
					lastSize = value;
				}
			}

			public uint CurrentEntry
			{
				get
				{
					return currentEntry;
				}
				set
				{
					currentEntry = value;
				}
			}

			public uint LastEntry
			{
				get
				{
					return lastEntry;
				}
				set
				{
					lastEntry = value;
				}
			}

			public uint CentralDirectoryEntries
			{
				get
				{
					return centralDirectoryEntries;
				}
				set
				{
					centralDirectoryEntries = value;
				}
			}

			public uint CentralDirectorySize
			{
				get
				{
					return centralDirectorySize;
				}
				set
				{
					centralDirectorySize = value;
				}
			}

			public uint CentralDirectoryOffset
			{
				get
				{
					return centralDirectoryOffset;
				}
				set
				{
					centralDirectoryOffset = value;
				}
			}

			public byte[] CentralDirectory
			{
				get
				{
					return centralDirectory;
				}
				set
				{
					centralDirectory = value;
				}
			}

			public List<string> SyncFileNames
			{
				get
				{
					return syncFileNames;
				}
				set
				{
					syncFileNames = value;
				}
			}
		}

		/// <summary>
		/// Shared by every EntryRequest and EntryTask created in one DownloadManifestEntries call.
		/// It gives their callback methods the manifest and the UpdateClient whose private context,
		/// product and state they use.
		/// </summary>
		private sealed class DownloadContext
		{
			public UpdateClient.ManifestInfo Manifest;
			public UpdateClient Owner;
		}

		/// <summary>
		/// A reference type rather than a local, so each EntryRequest reads the loop's current
		/// offset at the moment its callback runs.
		/// </summary>
		private sealed class ByteCursor
		{
			public uint Offset;
		}

		/// <summary>
		/// Inputs and out results of the native calls for one manifest entry. Its methods take no
		/// parameters so that they fit ErrorDispatcher.BoolCallback, and the values they return are
		/// read from the fields afterwards.
		/// </summary>
		private sealed class EntryRequest
		{
			public UpdateClient.ByteCursor Cursor;
			public UpdateClient.DownloadContext Context;
			public string LocalPath;
			public byte[] ContentBytes;
			public string TargetPath;
			public uint Size;
			public byte[] Header;

			/// <summary>
			/// Asks the store for the entry at Cursor.Offset. The store fills LocalPath, which
			/// DownloadManifestEntries uses as the source path or a relative path, and
			/// ContentBytes.
			/// </summary>
			public bool TryReadLocalEntry()
			{
				UpdateClient owner = Context.Owner;
				return owner.context.Store.ReadLocalEntry(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           Cursor.Offset,
				           out LocalPath,
				           out ContentBytes,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}

			/// <summary>
			/// Second read for the same entry: it fills Size and Header, which TryReadEndRecord
			/// later sends back unchanged.
			/// </summary>
			public bool TryReadCentralEntry()
			{
				UpdateClient owner = Context.Owner;
				return owner.context.Store.ReadCentralEntry(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           Cursor.Offset,
				           out Size,
				           out Header,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}

			/// <summary>
			/// Gives the store the path where comm saved the entry, together with the Size and
			/// Header read earlier. It is only called when Header is longer than the
			/// EmbeddedResources threshold.
			/// </summary>
			public bool TryReadEndRecord()
			{
				UpdateClient owner = Context.Owner;
				return owner.context.Store.ReadEndRecord(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           TargetPath,
				           Size,
				           Header,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}
		}

		/// <summary>
		/// Shared by all EntryTask objects of one run, so the error code written by the last
		/// TryGetCentralEntry is still available for ReportCompletion.
		/// </summary>
		private sealed class ErrorState
		{
			public uint ErrorCode;
		}

		private sealed class EntryCursor
		{
			public uint Offset;
		}

		/// <summary>
		/// Per-entry request for the phase that runs after download. TryGetLocalEntry reports
		/// whether the entry is present and its name, and TryGetCentralEntry then hands the entry
		/// to the store.
		/// </summary>
		private sealed class EntryTask
		{
			public UpdateClient.EntryCursor Position;
			public UpdateClient.ErrorState Error;
			public UpdateClient.DownloadContext Context;
			public int IsPresent;
			public string EntryName;

			/// <summary>
			/// Fills IsPresent and EntryName for the entry at Position.Offset; a non-zero IsPresent
			/// leads the caller on to TryGetCentralEntry.
			/// </summary>
			public bool TryGetLocalEntry()
			{
				UpdateClient owner = Context.Owner;
				return owner.context.Store.GetLocalEntry(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           Position.Offset,
				           out IsPresent,
				           out EntryName,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}

			/// <summary>
			/// Passes the path recorded in Manifest.Entries for this position, plus EntryName. The
			/// store writes its error code into the shared ErrorState.
			/// </summary>
			public bool TryGetCentralEntry()
			{
				UpdateClient owner = Context.Owner;
				return owner.context.Store.GetCentralEntry(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           Context.Manifest.Entries[Position.Offset],
				           EntryName,
				           out Error.ErrorCode,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}
		}

		/// <summary>
		/// Second-pass visitor of SyncArchive; it downloads and unpacks the entries chosen in the
		/// first pass.
		/// </summary>
		private sealed class ArchiveEntryHandler
		{
			public UpdateClient.ZipSyncInfo archive;
			public UpdateClient owner;

			public bool OnEntry(uint entryIndex, uint entryOffset, string fileName)
			{
				// Records below CurrentEntry were handled in an earlier run that used the same
				// ZipSyncInfo, so they are skipped. CurrentEntry is advanced before extraction,
				// which lets OnDownloadProgress see that a new entry has started.
				if (entryIndex >= ZipSyncCurrentEntryGetter.Invoke(archive))
				{
					ZipSyncCurrentEntrySetter.Invoke(archive, entryIndex);
					if (ZipSyncFileNamesGetter.Invoke(archive).Contains(fileName))
					{
						owner.ExtractEntry(archive, entryOffset, fileName);
						// Removing the name means a path is extracted at most once, even if it is
						// visited again.
						ZipSyncFileNamesGetter.Invoke(archive).Remove(fileName);
					}
				}
				// The result, read from EmbeddedResources, tells EnumerateEntries whether to keep
				// walking.
				return EmbeddedResources.ReadInt32(3266) != 0;
			}
		}

		/// <summary>
		/// First-pass visitor: it collects the paths IsFileMatch selects and adds up their transfer
		/// length into ZipSyncInfo.TotalSize, so progress has a total before any download starts.
		/// </summary>
		private sealed class SyncListBuilder
		{
			public UpdateClient.ArchiveEntryHandler reader;
			public List<string> Matches;

			public bool CollectMatch(uint entryIndex, uint entryOffset, string fileName)
			{
				// Two 32-bit fields are read from the entry's central directory record at offsets
				// read from EmbeddedResources and passed to IsFileMatch as size and checksum.
				// BitConverter reads them in the machine's byte order.
				ulong size = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(reader.archive), (int)entryOffset + EmbeddedResources.ReadInt32(3270));
				uint checksum = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(reader.archive), (int)entryOffset + EmbeddedResources.ReadInt32(3274));

				if (UpdateClient.IsFileMatch(fileName, (long)size, checksum))
				{
					UpdateClient.ZipSyncInfo archive = reader.archive;
					long total = ZipSyncTotalSizeGetter.Invoke(archive);
					// A third 32-bit field from the same record is added to TotalSize. For
					// example, two selected entries with 100 and 250 in this field make the total
					// grow by 350.
					uint length = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(reader.archive), (int)entryOffset + EmbeddedResources.ReadInt32(3278));
					ZipSyncTotalSizeSetter.Invoke(archive, total + length);

					/* add the file name to sync list. */
					Matches.Add(fileName);
				}

				return EmbeddedResources.ReadInt32(3282) != 0;
			}
		}

		/// <summary>
		/// Visitor for TryLoadManifest. isMissing keeps the IsFileMatch result of the last record
		/// visited.
		/// </summary>
		private sealed class CheckEntryState
		{
			public UpdateClient.ZipSyncInfo archive;
			public bool isMissing;
			public UpdateClient owner;

			public bool CheckEntry(uint entryIndex, uint entryOffset, string fileName)
			{
				ulong size = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)entryOffset + EmbeddedResources.ReadInt32(3286));
				uint checksum = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)entryOffset + EmbeddedResources.ReadInt32(3290));
				isMissing = UpdateClient.IsFileMatch(fileName, (long)size, checksum);
				// The walk continues or stops depending on whether the result equals a value read
				// from EmbeddedResources, so the check can end at the first record that decides
				// the answer.
				return (isMissing ? 1 : 0) == EmbeddedResources.ReadInt32(3294);
			}
		}

		/// <summary>
		/// Used by RunSync. It passes the state's local file and command line to the store's
		/// GetCentralEntry and receives the store's error code in errorCode.
		/// </summary>
		private sealed class FinalizeContext
		{
			public uint errorCode;
			public UpdateClient owner;

			public bool TryGetLocalHeader()
			{
				return owner.context.Store.GetCentralEntry(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           DownloadStateLocalFileGetter.Invoke(owner.state),
				           NotificationCommandLineGetter.Invoke(owner.state),
				           out errorCode,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}
		}

		/// <summary>
		/// Used by LoadManifest. The store reads the manifest file named in the DownloadItem and
		/// returns the entry count in Length and the encoded total size in Bytes.
		/// </summary>
		private sealed class ManifestFetchContext
		{
			public uint Length;
			public byte[] Bytes;
			public UpdateClient.DownloadItem Item;
			public UpdateClient owner;

			public bool TryGetCentralEntryPath()
			{
				return owner.context.Store.GetManifestInfo(
				           HandleConverter.ToNative(owner.context.Session.Handle),
				           HandleConverter.ToNative(owner.product.Handle),
				           NotificationIndexGetter.Invoke(owner.state),
				           ManifestFileGetter.Invoke(DownloadItemManifestInfoGetter.Invoke(Item)),
				           out Length,
				           out Bytes,
				           HandleConverter.ToNative(owner.context.Transport.ErrorDetails));
			}
		}

		/// <summary>
		/// Set once for the process from the machine's byte order. When it is true, ReadInt64Le
		/// reverses its buffer before converting.
		/// </summary>
		private readonly static bool reverseBytes;
		/// <summary>
		/// Exact exception types, compared with GetType and not with inheritance, that HandleError
		/// wraps with its parameter-error message.
		/// </summary>
		private readonly static List<Type> parameterExceptionTypes;

		private IClientContext context;
		private ClientProduct product;
		private DownloadState state;
		private UpdateStatusDelegate statusCallback;
		private IComm comm;
		private bool manifestLoaded;
		private bool isDisposed;

		static UpdateClient()
		{
			// Takes one byte of BitConverter's encoding of a known ushort and compares it with an
			// expected value, which shows which byte order the machine uses.
			reverseBytes = (BitConverter.GetBytes((ushort)EmbeddedResources.ReadInt32(1041))[EmbeddedResources.ReadInt32(1045)] == EmbeddedResources.ReadInt32(1049) ? 1 : 0) == EmbeddedResources.ReadInt32(1053);
			parameterExceptionTypes = new List<Type>
			{
				typeof(DirectoryNotFoundException),
				typeof(FileNotFoundException),
				typeof(NotSupportedException),
				typeof(PathTooLongException),
				typeof(UnauthorizedAccessException),
				typeof(IOException),
				typeof(SecurityException)
			};
		}

		private UpdateClient()
		{
		}

		public UpdateClient(IClientContext context, ClientProduct product, IComm comm, DownloadState state)
		{
			// All four dependencies are required; if any is null the constructor throws before
			// storing anything.
			if (context == null || product == null || comm == null || state == null)
			{
				throw new InvalidParameterException();
			}

			this.context = context;
			this.product = product;
			this.comm = comm;
			this.state = state;
		}

		/// <summary>
		/// Resumes a paused download. State must be flagged as paused and must hold a DownloadItem
		/// as user context, or the call throws. The saved path, file name and execute flag are
		/// replayed into ProcessDownload with a different fourth argument than DownloadFile passes.
		/// </summary>
		public void StartUpdate(UpdateStatusDelegate callback)
		{
			UpdateClient.DownloadItem userCtx = null;
			// Because of short-circuit evaluation, the user context is only read when the paused
			// flag is set.
			if (!DownloadStatePausedGetter.Invoke(state) ||
			        (userCtx = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem) == null)
			{
				throw SlotHolder046.Call(Messages.ResourceStrings.Translate(StringTable.GetString(871)));
			}

			ProcessDownload(
			    DownloadItemFilePathGetter.Invoke(userCtx),
			    DownloadItemFileNameGetter.Invoke(userCtx),
			    callback,
			    EmbeddedResources.ReadInt32(152) != 0,
			    DownloadItemExecuteAfterDownloadGetter.Invoke(userCtx));
		}

		/// <summary>
		/// Downloads file(s) into the specified directory.
		/// </summary>
		public void DownloadFile(string path, string fileName, UpdateStatusDelegate callback, bool executeAfterDownload)
		{
			// Clears the paused flag and replaces the user context with PayloadHolder.Payload
			// before ProcessDownload starts, so nothing from an earlier download carries over.
			DownloadStatePausedSetter.Invoke(state, EmbeddedResources.ReadInt32(156) != 0);
			DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);

			ProcessDownload(
			    path,
			    fileName,
			    callback,
			    EmbeddedResources.ReadInt32(160) != 0,
			    executeAfterDownload);
		}

		/// <summary>
		/// The delegate is installed only for the length of RunSync. The finally block puts
		/// StatusCallbackHolder.StatusCallback back even when RunSync throws.
		/// </summary>
		public void RunUpdate(UpdateStatusDelegate callback)
		{
			statusCallback = callback;
			try
			{
				RunSync();
			}
			finally
			{
				statusCallback = StatusCallbackHolder.StatusCallback;
			}
		}

		private void HandleNotification(string directory)
		{
			UpdateClient.DownloadItem userCtx = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem;
			NotificationPackageType packageType = NotificationPackageTypeGetter.Invoke(state);
			// The package type is shifted by a value read from EmbeddedResources before the
			// switch, so the case labels are relative to it.
			switch ((int)packageType - EmbeddedResources.ReadInt32(272))
			{
			// Manifest package: the state's local file is taken as the manifest URL, a
			// DownloadItem with a manifest file name is required, and then the manifest is loaded
			// and its entries downloaded.
			case 10:
				ManifestUrlSetter.Invoke(DownloadItemManifestInfoGetter.Invoke(userCtx), DownloadStateLocalFileGetter.Invoke(state));
				if (null == userCtx ||
				        null == DownloadItemManifestInfoGetter.Invoke(userCtx) ||
				        string.IsNullOrEmpty(ManifestFileGetter.Invoke(DownloadItemManifestInfoGetter.Invoke(userCtx))))
				{
					throw SlotHolder033.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1086)));
				}
				// OnDownloadProgress only accumulates manifest progress while this flag is false,
				// so its value must be set before any transfer begins.
				manifestLoaded = EmbeddedResources.ReadInt32(276) != 0;
				LoadManifest();
				DownloadManifestEntries(directory, EmbeddedResources.ReadInt32(280) != 0);
				return;
			// For these package types the callback is asked whether to proceed, the store is
			// queried, and a status is sent. If the item asks for execution after download,
			// RunSync follows.
			case 0:
			case 2:
			case 4:
			case 5:
			case 6:
			case 7:
				if (null != statusCallback)
				{
					NotificationUpdateStatus retStatus =
					    StatusCallbackInvoker.Invoke(statusCallback,
					                            (NotificationUpdateStage)EmbeddedResources.ReadInt32(284),
					                            EmbeddedResources.ReadInt32(288),
					                            EmbeddedResources.ReadInt32(292),
					                            state,
					                            FailureHolder.Failure);

					// Any answer other than CONTINUE aborts with an exception. Which of two
					// messages it carries depends on whether the status equals a value read from
					// EmbeddedResources.
					if (NotificationUpdateStatus.CONTINUE != retStatus)
					{
						throw SlotHolder033.Call(((int)retStatus == EmbeddedResources.ReadInt32(296)) ?
						                         Messages.ResourceStrings.Translate(StringTable.GetString(1033)) :
						                         Messages.ResourceStrings.Translate(StringTable.GetString(1135)));
					}
				}

				// QueryStatus runs through the transport so that a native failure is handled the
				// same way as the other store calls.
				context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(QueryStatus), product);

				NotificationStatusSender.Invoke(state,
				                        (NotificationStatusType)EmbeddedResources.ReadInt32(300),
				                        (uint)EmbeddedResources.ReadInt32(304));

				if (DownloadItemExecuteAfterDownloadGetter.Invoke(userCtx))
				{
					RunSync();
					return;
				}
				break;
			// Unknown package types are passed to HandleError, which sends status, tells the
			// callback and then throws on every path.
			default:
				Exception e = UnsupportedPackageExceptionFactory.Call(
				                  (int)NotificationPackageTypeGetter.Invoke(state),
				                  string.Format(Messages.ResourceStrings.Translate(StringTable.GetString(958)),
				                                (int)NotificationPackageTypeGetter.Invoke(state)));
				HandleError(e);
				break;
			}
		}

		/// <summary>
		/// Downloads each manifest entry from Processed up to EntryCount. For each entry it reads
		/// the entry's data from the store, works out the source and destination, downloads through
		/// comm, sends the end record when needed and records the saved path. It then reports
		/// completion and, if the item asks for execution, hands each present entry to the store.
		/// The downloadOnly argument is not read.
		/// </summary>
		private void DownloadManifestEntries(string directory, bool downloadOnly)
		{
			UpdateClient.DownloadContext download = new UpdateClient.DownloadContext();
			download.Owner = this;
			UpdateClient.DownloadItem userCtx = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem;
			download.Manifest = DownloadItemManifestInfoGetter.Invoke(userCtx);

			UpdateClient.ByteCursor cursor = new UpdateClient.ByteCursor();
			// Entries before Processed were finished by an earlier run, so the loop starts after
			// them.
			cursor.Offset = ManifestProcessedGetter.Invoke(download.Manifest);

			while (cursor.Offset < download.Manifest.EntryCount)
			{
				UpdateClient.EntryRequest request = new UpdateClient.EntryRequest();
				request.Cursor = cursor;
				request.Context = download;
				// Defaults that the store's out parameters replace.
				request.LocalPath = TextHolder.Text;
				request.ContentBytes = BytesHolder.Bytes;
				request.TargetPath = TextHolder.Text;
				request.Size = (uint)EmbeddedResources.ReadInt32(308);
				request.Header = BytesHolder.Bytes;

				// The order matters: TryReadLocalEntry supplies LocalPath and ContentBytes, and
				// TryReadCentralEntry then supplies Size and Header for the same cursor offset.
				context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(request.TryReadLocalEntry), product);
				context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(request.TryReadCentralEntry), product);
				ReadInt64Le(request.ContentBytes);

				string downloadSrcPath = request.LocalPath;
				string downloadDstDir = TextHolder.Text;
				string downloadDstFilename = TextHolder.Text;

				// When LocalPath starts with none of the four string-table prefixes, it is treated
				// as relative to the manifest. The source becomes the manifest URL cut after its
				// last separator with LocalPath appended, and the destination is resolved beside
				// the manifest file.
				if (!downloadSrcPath.StartsWith(StringTable.GetString(1192), (StringComparison)EmbeddedResources.ReadInt32(312)) &&
				        !downloadSrcPath.StartsWith(StringTable.GetString(1207), (StringComparison)EmbeddedResources.ReadInt32(316)) &&
				        !downloadSrcPath.StartsWith(StringTable.GetString(1224), (StringComparison)EmbeddedResources.ReadInt32(320)) &&
				        !downloadSrcPath.StartsWith(StringTable.GetString(1237), (StringComparison)EmbeddedResources.ReadInt32(324)))
				{
					Uri manifestUri = new Uri(ManifestUrlGetter.Invoke(DownloadItemManifestInfoGetter.Invoke(userCtx)));
					downloadSrcPath = manifestUri.GetLeftPart((UriPartial)EmbeddedResources.ReadInt32(328));
					int lastSeparatorIdx;

					// The second separator character is tried only when the first is not found
					// past the threshold; lastSeparatorIdx keeps whichever search succeeded.
					if ((lastSeparatorIdx = downloadSrcPath.LastIndexOf((char)EmbeddedResources.ReadInt32(332))) > EmbeddedResources.ReadInt32(336) ||
					        (lastSeparatorIdx = downloadSrcPath.LastIndexOf((char)EmbeddedResources.ReadInt32(340))) > EmbeddedResources.ReadInt32(344))
					{
						downloadSrcPath = downloadSrcPath.Substring(EmbeddedResources.ReadInt32(348),
						                                            lastSeparatorIdx + EmbeddedResources.ReadInt32(352)) +
						                  request.LocalPath;

						// Example: manifest file C:\m\list.xml and LocalPath bin\a.dll give the
						// directory C:\m\bin and the name a.dll. A LocalPath with no directory
						// part leaves the directory at C:\m.
						downloadDstDir = Path.GetDirectoryName(ManifestFileGetter.Invoke(download.Manifest));

						if (!string.IsNullOrEmpty(Path.GetDirectoryName(request.LocalPath)))
						{
							downloadDstDir = Path.Combine(downloadDstDir, Path.GetDirectoryName(request.LocalPath));
						}

						downloadDstFilename = Path.GetFileName(request.LocalPath);
					}
				}

				// The caller's directory is used only when no directory was worked out above and
				// downloadDstDir is still null.
				downloadDstDir = downloadDstDir ?? directory;
				bool isContinueDownload = EmbeddedResources.ReadInt32(356) != 0;

				// Current is set before the transfer, so the first progress callback of the entry
				// sees Current differ from Previous and resets LastSize.
				ManifestCurrentSetter.Invoke(download.Manifest, cursor.Offset + (uint)EmbeddedResources.ReadInt32(360));

				CommUrlSetter.Invoke(comm, downloadSrcPath);

				// Comm writes the path it actually saved to into TargetPath, and that path is what
				// gets recorded and passed to TryReadEndRecord.
				CommDownloadInvoker.Invoke(comm,
				                        downloadDstDir,
				                        downloadDstFilename,
				                        new DownloadStatusDelegate(OnDownloadProgress),
				                        state,
				                        ref request.TargetPath,
				                        ref isContinueDownload);

				// Only entries whose Header is longer than the EmbeddedResources threshold are
				// sent back to the store.
				if (request.Header.Length > EmbeddedResources.ReadInt32(364))
				{
					context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(request.TryReadEndRecord), product);
				}

				// The saved path is stored before Processed is advanced, so every position a later
				// run skips already has its path in Entries.
				download.Manifest.Entries[cursor.Offset] = request.TargetPath;
				ManifestProcessedSetter.Invoke(download.Manifest, ManifestCurrentGetter.Invoke(download.Manifest));

				cursor.Offset += (uint)EmbeddedResources.ReadInt32(368);
			}

			// After the loop the callback receives the accumulated and total sizes; any answer
			// other than CONTINUE aborts with an exception.
			if (null != statusCallback)
			{
				NotificationUpdateStatus retStatus = StatusCallbackInvoker.Invoke(
				            statusCallback,
				            (NotificationUpdateStage)EmbeddedResources.ReadInt32(372),
				            ManifestCurrentSizeGetter.Invoke(download.Manifest),
				            ManifestTotalSizeGetter.Invoke(download.Manifest),
				            state,
				            FailureHolder.Failure);

				if (NotificationUpdateStatus.CONTINUE != retStatus)
				{
					throw SlotHolder033.Call(((int)retStatus == EmbeddedResources.ReadInt32(376)) ?
					                         Messages.ResourceStrings.Translate(StringTable.GetString(1033)) :
					                         Messages.ResourceStrings.Translate(StringTable.GetString(1135)));
				}
			}

			NotificationStatusSender.Invoke(state,
			                        (NotificationStatusType)EmbeddedResources.ReadInt32(380),
			                        (uint)EmbeddedResources.ReadInt32(384));

			// Second phase: for each entry the store first says whether it is present, and present
			// entries are then handed back to the store. The start callback and start status are
			// sent once, before the first present entry.
			if (DownloadItemExecuteAfterDownloadGetter.Invoke(userCtx))
			{
				UpdateClient.ErrorState errorState = new UpdateClient.ErrorState();

				// Makes sure the start notification is sent at most once per call, and decides
				// later whether ReportCompletion runs.
				bool started = (byte)EmbeddedResources.ReadInt32(388) != 0;
				errorState.ErrorCode = (uint)EmbeddedResources.ReadInt32(392);

				UpdateClient.EntryCursor position = new UpdateClient.EntryCursor();
				position.Offset = (uint)EmbeddedResources.ReadInt32(396);

				while (position.Offset < download.Manifest.EntryCount)
				{
					UpdateClient.EntryTask task = new UpdateClient.EntryTask();
					task.Position = position;
					task.Error = errorState;
					task.Context = download;
					task.IsPresent = EmbeddedResources.ReadInt32(400);
					task.EntryName = TextHolder.Text;

					context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(task.TryGetLocalEntry), product);

					if (task.IsPresent != 0)
					{
						if (!started)
						{
							if (statusCallback != null)
							{
								if (StatusCallbackInvoker.Invoke(statusCallback,
								                            (NotificationUpdateStage)EmbeddedResources.ReadInt32(404),
								                            EmbeddedResources.ReadInt32(408),
								                            EmbeddedResources.ReadInt32(412),
								                            state,
								                            FailureHolder.Failure) != NotificationUpdateStatus.CONTINUE)
								{
									// abort
									DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);

									throw UpdateCanceledExceptionFactory.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1252)));
								}
							}

							started = (byte)EmbeddedResources.ReadInt32(416) != 0;

							NotificationStatusSender.Invoke(state,
							                        (NotificationStatusType)EmbeddedResources.ReadInt32(420),
							                        (uint)EmbeddedResources.ReadInt32(424));
						}

						try
						{
							context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(task.TryGetCentralEntry), product);
						}
						catch (Exception ex)
						{
							// Failure is reported with the last error code and the exception, and
							// the user context is reset, before the exception is rethrown
							// unchanged.
							ReportCompletion(errorState.ErrorCode, ex);
							DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);
							throw;
						}
					}

					position.Offset += (uint)EmbeddedResources.ReadInt32(428);
				}

				// Completion is reported only if the start notification was sent.
				if (started)
				{
					ReportCompletion(errorState.ErrorCode, FailureHolder.Failure);
				}
			}

			// The user context is reset on normal exit here, and on each throwing path above
			// before it throws.
			DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);
		}

		/// <summary>
		/// Syncs an archive into a directory. It resolves the target directory and, unless
		/// downloadOnly, reads the central directory and builds the list of paths to fetch. It then
		/// walks the records again and extracts the listed ones, and finally tells the callback and
		/// the state that it has finished.
		/// </summary>
		private void SyncArchive(string directory, bool downloadOnly)
		{
			UpdateClient.ArchiveEntryHandler handler = new UpdateClient.ArchiveEntryHandler();
			handler.owner = this;
			UpdateClient.DownloadItem userCtx = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem;

			// With downloadOnly the saved ZipSyncInfo is reused, including its directory bytes,
			// SyncFileNames and CurrentEntry, so a resumed sync neither reads the central
			// directory again nor repeats entries it has already done.
			if (!downloadOnly)
			{
				DownloadItemFileSyncInfoSetter.Invoke(userCtx, new UpdateClient.ZipSyncInfo());
			}

			handler.archive = DownloadItemFileSyncInfoGetter.Invoke(userCtx);

			CommUrlSetter.Invoke(comm, NotificationDownloadUrlGetter.Invoke(state));

			// Directory precedence is the argument, then the state's local directory, then
			// Defaults.DownloadDirectory, each trimmed, with null treated like TextHolder.Text. If
			// all three end up empty, the call throws.
			string downloadDstDir = directory == null ? TextHolder.Text : directory.Trim();

			if (string.IsNullOrEmpty(downloadDstDir))
			{
				downloadDstDir = NotificationLocalDirectoryGetter.Invoke(state) == null ?
				                 TextHolder.Text :
				                 NotificationLocalDirectoryGetter.Invoke(state).Trim();

				if (string.IsNullOrEmpty(downloadDstDir))
				{
					string defaultDirectory = Messages.Defaults.DownloadDirectory;
					downloadDstDir = defaultDirectory == null ? TextHolder.Text : defaultDirectory.Trim();
				}
			}

			// Validation
			if (string.IsNullOrEmpty(downloadDstDir))
			{
				throw SlotHolder112.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1307)));
			}

			if (!downloadOnly)
			{
				// Without a located central directory there is nothing to compare, so the sync
				// fails with an exception.
				if (ReadCentralDirectory(handler.archive))
				{
					UpdateClient.SyncListBuilder builder = new UpdateClient.SyncListBuilder();
					builder.reader = handler;
					builder.Matches = new List<string>();

					// The first pass fills SyncFileNames and TotalSize; the second pass depends on
					// both.
					EnumerateEntries(handler.archive,
					                 downloadDstDir,
					                 new EntryVisitor(builder.CollectMatch));

					ZipSyncFileNamesSetter.Invoke(handler.archive, builder.Matches);
				}
				else
				{
					throw SlotHolder025.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1418)));
				}
			}

			// ArchiveEntryHandler downloads only the names collected above and skips records below
			// CurrentEntry.
			EnumerateEntries(handler.archive,
			                 downloadDstDir,
			                 new EntryVisitor(handler.OnEntry));

			if (statusCallback != null)
			{
				NotificationUpdateStatus retStatus =
				    StatusCallbackInvoker.Invoke(statusCallback,
				                            (NotificationUpdateStage)EmbeddedResources.ReadInt32(432),
				                            EmbeddedResources.ReadInt32(436),
				                            EmbeddedResources.ReadInt32(440),
				                            state,
				                            FailureHolder.Failure);

				if (NotificationUpdateStatus.CONTINUE != retStatus)
				{
					throw SlotHolder033.Call(((int)retStatus == EmbeddedResources.ReadInt32(444)) ?
					                         Messages.ResourceStrings.Translate(StringTable.GetString(1033)) :
					                         Messages.ResourceStrings.Translate(StringTable.GetString(1135)));
				}
			}

			NotificationStatusSender.Invoke(state,
			                        (NotificationStatusType)EmbeddedResources.ReadInt32(448),
			                        (uint)EmbeddedResources.ReadInt32(452));

			DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);
		}

		/// <summary>
		/// Resets the user context, resolves a directory from the state or the defaults, and walks
		/// the archive with CheckEntryState. It returns true if no directory can be resolved.
		/// Otherwise it returns the IsFileMatch result of the last record checked, which stays
		/// false if the directory cannot be located. Exceptions are swallowed.
		/// </summary>
		public bool TryLoadManifest()
		{
			string directory;
			string defaultDirectory;
			UpdateClient.CheckEntryState check = new UpdateClient.CheckEntryState();
			check.owner = this;

			DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);

			check.archive = new UpdateClient.ZipSyncInfo();

			CommUrlSetter.Invoke(comm, NotificationDownloadUrlGetter.Invoke(state));

			directory = NotificationLocalDirectoryGetter.Invoke(state) == null ?
			            TextHolder.Text :
			            NotificationLocalDirectoryGetter.Invoke(state).Trim();

			if (string.IsNullOrEmpty(directory))
			{
				defaultDirectory = Messages.Defaults.DownloadDirectory;
				directory = defaultDirectory == null ? TextHolder.Text : defaultDirectory.Trim();
			}

			// An empty directory both marks the result and skips every remote read.
			check.isMissing = string.IsNullOrEmpty(directory);

			if (!check.isMissing)
			{
				try
				{
					if (ReadCentralDirectory(check.archive))
					{
						EnumerateEntries(check.archive,
						                 directory,
						                 new EntryVisitor(check.CheckEntry));
					}
				}
				catch
				{
					// Any failure while reading or walking the archive gives a value read from
					// EmbeddedResources instead of an exception.
					check.isMissing = EmbeddedResources.ReadInt32(456) != 0;
				}
			}

			return check.isMissing;
		}

		/// <summary>
		/// Walks the central directory record by record. For each record it reads the name length,
		/// skips directory records, decodes the UTF-8 name, combines it with the directory and, if
		/// the result stays inside the directory, calls the visitor. index counts every record,
		/// directories included, so the value passed to the visitor is the record's position.
		/// </summary>
		private void EnumerateEntries(UpdateClient.ZipSyncInfo archive, string directory, UpdateClient.EntryVisitor visitor)
		{
			uint offset = (uint)EmbeddedResources.ReadInt32(460);
			uint nameLength = (uint)EmbeddedResources.ReadInt32(464);
			uint index = (uint)EmbeddedResources.ReadInt32(468);

			while (index < ZipSyncCentralDirectoryEntriesGetter.Invoke(archive))
			{
				// The name length is a 16-bit field at an offset read from EmbeddedResources,
				// relative to the start of the current record.
				nameLength = BitConverter.ToUInt16(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)offset + EmbeddedResources.ReadInt32(472));

				// Skip directories; only files are of interest.
				if (ZipSyncCentralDirectoryGetter.Invoke(archive)[(uint)((int)offset + EmbeddedResources.ReadInt32(476) + (int)nameLength - EmbeddedResources.ReadInt32(480))] != EmbeddedResources.ReadInt32(484))
				{
					string name = Path.Combine(directory,
					                           Encoding.UTF8.GetString(ZipSyncCentralDirectoryGetter.Invoke(archive),
					                                                   (int)offset + EmbeddedResources.ReadInt32(488),
					                                                   (int)nameLength));

					// Path.Combine returns the name alone when it is rooted, and names can contain
					// parent steps. For example, C:\dl with ..\x.txt resolves to C:\x.txt, which
					// is outside C:\dl and never reaches the visitor.
					if (visitor != null &&
					        IsUnderDirectory(name, directory) &&
					        !EntryVisitorInvoker.Invoke(visitor, index, offset, name))
					{
						return;
					}
				}

				// The next record starts after a fixed part plus three variable-length fields,
				// whose 16-bit lengths are read from the current record.
				offset += (uint)(EmbeddedResources.ReadInt32(492) +
				                 BitConverter.ToUInt16(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)offset + EmbeddedResources.ReadInt32(496)) +
				                 BitConverter.ToUInt16(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)offset + EmbeddedResources.ReadInt32(500)) +
				                 BitConverter.ToUInt16(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)offset + EmbeddedResources.ReadInt32(504)));

				index += (uint)EmbeddedResources.ReadInt32(508);
			}
		}

		/// <summary>
		/// Compares full paths case-insensitively against the directory plus one separator. For
		/// example, C:\dl\ and C:\dl both become the root C:\dl\, so C:\dl\a.txt passes while
		/// C:\dlx\a.txt fails because of the separator.
		/// </summary>
		private static bool IsUnderDirectory(string path, string directory)
		{
			string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Reads the entry's local header offset from its central directory record and fetches the
		/// fixed-size local header. It checks the header's signature bytes and then works out the
		/// data range from the header's own length fields. It downloads that range to a temporary
		/// file and applies the compression method. A header that does not match is ignored without
		/// any error.
		/// </summary>
		private void ExtractEntry(UpdateClient.ZipSyncInfo archive, uint entryOffset, string fileName)
		{
			byte[] header = BytesHolder.Bytes;
			uint localHeaderOffset = BitConverter.ToUInt32(ZipSyncCentralDirectoryGetter.Invoke(archive), (int)entryOffset + EmbeddedResources.ReadInt32(512));
			uint localHeaderEnd = localHeaderOffset + (uint)EmbeddedResources.ReadInt32(516) - (uint)EmbeddedResources.ReadInt32(520);

			CommGetBytesInvoker.Invoke(comm,
			                     new long?(localHeaderOffset),
			                     new long?(localHeaderEnd),
			                     new DownloadStatusDelegate(OnDownloadProgress),
			                     state,
			                     ref header);

			if (header[EmbeddedResources.ReadInt32(524)] == EmbeddedResources.ReadInt32(528) &&
			        header[EmbeddedResources.ReadInt32(532)] == EmbeddedResources.ReadInt32(536))
			{
				if (header[EmbeddedResources.ReadInt32(540)] == EmbeddedResources.ReadInt32(544) &&
				        header[EmbeddedResources.ReadInt32(548)] == EmbeddedResources.ReadInt32(552))
				{
					ushort method = BitConverter.ToUInt16(header, EmbeddedResources.ReadInt32(556));
					// Data starts after the fixed header and its two variable-length fields, whose
					// lengths come from the local header and not from the central record.
					uint dataStart = (uint)((int)localHeaderOffset + EmbeddedResources.ReadInt32(560) +
					                        BitConverter.ToUInt16(header, EmbeddedResources.ReadInt32(564)) +
					                        BitConverter.ToUInt16(header, EmbeddedResources.ReadInt32(568)));
					uint dataEnd = dataStart + BitConverter.ToUInt32(header, EmbeddedResources.ReadInt32(572)) - (uint)EmbeddedResources.ReadInt32(576);
					DateTime lastModified = DosToDateTime(BitConverter.ToUInt16(header, EmbeddedResources.ReadInt32(580)),
					                                      BitConverter.ToUInt16(header, EmbeddedResources.ReadInt32(584)));
					// The download goes to a side file next to the target, so the existing file is
					// only replaced in ApplyFileAction after the transfer has finished.
					string tempPath = fileName + StringTable.GetString(1475);

					CommDownloadRangeInvoker.Invoke(comm,
					                     tempPath,
					                     new long?(dataStart),
					                     new long?(dataEnd),
					                     lastModified,
					                     new DownloadStatusDelegate(OnDownloadProgress),
					                     state);

					ApplyFileAction(method, tempPath, fileName);

					// The timestamp is applied after ApplyFileAction, because replacing the file
					// gives it a new write time.
					FileInfo fileInfo = new FileInfo(fileName);
					fileInfo.LastWriteTime = lastModified;
				}
			}
		}

		/// <summary>
		/// Installs the downloaded file. One method value moves the temporary file over the target.
		/// Another inflates it into a second side file, replaces the target with that and deletes
		/// the temporary file. Any other method throws with the method number, and the temporary
		/// file is left in place. File.Delete does not throw when the target does not exist.
		/// </summary>
		internal static void ApplyFileAction(ushort method, string sourcePath, string targetPath)
		{
			if (method == EmbeddedResources.ReadInt32(588))
			{
				File.Delete(targetPath);
				File.Move(sourcePath, targetPath);
			}
			else if (method == EmbeddedResources.ReadInt32(592))
			{
				string inflatedPath = targetPath + StringTable.GetString(1494);
				InflateFile(sourcePath, inflatedPath);
				File.Delete(targetPath);
				File.Move(inflatedPath, targetPath);
				File.Delete(sourcePath);
			}
			else
			{
				throw SlotHolder003.Call(method,
				                         string.Format(Messages.ResourceStrings.Translate(StringTable.GetString(1511)), method));
			}
		}

		/// <summary>
		/// Decompresses a raw Deflate stream from sourcePath into targetPath in fixed-size chunks,
		/// until a read returns no more than the EmbeddedResources threshold.
		/// </summary>
		private static void InflateFile(string sourcePath, string targetPath)
		{
			try
			{
				using (FileStream input = new FileStream(sourcePath, (FileMode)EmbeddedResources.ReadInt32(596), (FileAccess)EmbeddedResources.ReadInt32(600)))
				{
					using (DeflateStream inflater = new DeflateStream(input, (CompressionMode)EmbeddedResources.ReadInt32(604)))
					{
						using (FileStream output = new FileStream(targetPath, (FileMode)EmbeddedResources.ReadInt32(608), (FileAccess)EmbeddedResources.ReadInt32(612)))
						{
							byte[] buffer = new byte[EmbeddedResources.ReadInt32(616)];
							int read;
							while ((read = inflater.Read(buffer, EmbeddedResources.ReadInt32(624), buffer.Length)) > EmbeddedResources.ReadInt32(628))
							{
								output.Write(buffer, EmbeddedResources.ReadInt32(620), read);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Finds the end record by trying the probe offsets from EmbeddedResources in turn. Each
		/// try fetches bytes from its offset and scans backwards for a four-byte signature. Once
		/// the record is found, the directory's count, size and offset are read from it and the
		/// whole central directory is fetched into the ZipSyncInfo. The method returns whether the
		/// record was found.
		/// </summary>
		private bool ReadCentralDirectory(UpdateClient.ZipSyncInfo archive)
		{
			long[] probeOffsets = new long[EmbeddedResources.ReadInt32(632)];
			EmbeddedResources.ReadBlock(probeOffsets, 636);

			byte[] tail = BytesHolder.Bytes;
			bool exhausted;
			bool found;
			int attempt;
			int position;
			byte[] centralDirectory;
			bool result;
			long? rangeEnd = null;

			try
			{
				exhausted = (byte)EmbeddedResources.ReadInt32(661) != 0;
				found = EmbeddedResources.ReadInt32(665) != 0;
				attempt = EmbeddedResources.ReadInt32(669);
				position = EmbeddedResources.ReadInt32(673);

				while (!exhausted && !found)
				{
					rangeEnd = null;
					CommGetBytesInvoker.Invoke(comm, new long?(probeOffsets[attempt]), rangeEnd, null, null, ref tail);

					// After the first try, scanning starts at a position worked out from the
					// previous probe offset, not from the end of the newly fetched bytes.
					if (attempt > EmbeddedResources.ReadInt32(677))
					{
						position = tail.Length + (int)probeOffsets[attempt - EmbeddedResources.ReadInt32(681)];
					}
					else
					{
						position = tail.Length - EmbeddedResources.ReadInt32(685);
					}

					// Getting back fewer bytes than the probe asked for means the whole file has
					// been read, so no later probe can help.
					exhausted = tail.Length < Math.Abs(probeOffsets[attempt]);

					while (position >= EmbeddedResources.ReadInt32(725) && !found)
					{
						if (tail[position] == EmbeddedResources.ReadInt32(689) &&
						        tail[position + EmbeddedResources.ReadInt32(693)] == EmbeddedResources.ReadInt32(697) &&
						        tail[position + EmbeddedResources.ReadInt32(701)] == EmbeddedResources.ReadInt32(705) &&
						        tail[position + EmbeddedResources.ReadInt32(709)] == EmbeddedResources.ReadInt32(713))
						{
							found = EmbeddedResources.ReadInt32(717) != 0;
						}
						else
						{
							position -= EmbeddedResources.ReadInt32(721);
						}
					}

					if (!exhausted)
					{
						// Probing stops once every offset has been tried.
						exhausted = ((attempt = attempt + EmbeddedResources.ReadInt32(729)) < probeOffsets.Length ? 1 : 0) == EmbeddedResources.ReadInt32(733);
					}
				}

				if (found)
				{
					centralDirectory = BytesHolder.Bytes;
					ZipSyncCentralDirectoryEntriesSetter.Invoke(archive, BitConverter.ToUInt16(tail, position + EmbeddedResources.ReadInt32(737)));
					ZipSyncCentralDirectorySizeSetter.Invoke(archive, BitConverter.ToUInt32(tail, position + EmbeddedResources.ReadInt32(741)));
					ZipSyncCentralDirectoryOffsetSetter.Invoke(archive, BitConverter.ToUInt32(tail, position + EmbeddedResources.ReadInt32(745)));

					// The directory is fetched as a byte range that starts at its recorded offset
					// and whose end is the offset plus the size, minus a value read from
					// EmbeddedResources.
					CommGetBytesInvoker.Invoke(comm,
					                     new long?((long)ZipSyncCentralDirectoryOffsetGetter.Invoke(archive)),
					                     new long?((long)(uint)((int)(ZipSyncCentralDirectoryOffsetGetter.Invoke(archive) + ZipSyncCentralDirectorySizeGetter.Invoke(archive)) - EmbeddedResources.ReadInt32(749))),
					                     null,
					                     null,
					                     ref centralDirectory);

					ZipSyncCentralDirectorySetter.Invoke(archive, centralDirectory);
				}

				result = found;
			}
			catch (Exception ex)
			{
				// Comm, download and Flx exceptions pass through unchanged; any other failure is
				// wrapped in a manifest exception with the original as its inner exception.
				if (FlxExceptionCaster.TryCastAs(ex) != null ||
				        DownloadExceptionCaster.TryCastAs(ex) != null ||
				        CommExceptionCaster.TryCastAs(ex) != null)
				{
					throw;
				}

				throw ManifestExceptionFactory.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1624)), ex);
			}

			return result;
		}

		/// <summary>
		/// Compares a local file with a directory record. A missing file, a length that differs
		/// from size, or an error while checking the file returns a value read from
		/// EmbeddedResources at once. Only when the length matches is the whole file read to
		/// compare its checksum, so files whose size differs are never read.
		/// </summary>
		public static bool IsFileMatch(string fileName, long size, uint checksum)
		{
			try
			{
				FileInfo fileInfo = new FileInfo(fileName);
				if (!fileInfo.Exists || fileInfo.Length != size)
				{
					return EmbeddedResources.ReadInt32(753) != 0;
				}
			}
			catch
			{
				return EmbeddedResources.ReadInt32(757) != 0;
			}

			return (ComputeChecksum(fileName) == checksum ? 1 : 0) == EmbeddedResources.ReadInt32(761);
		}

		/// <summary>
		/// Streams the file through Messages.Crc32 in buffer-sized reads and returns the final
		/// value.
		/// </summary>
		public static uint ComputeChecksum(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, (FileMode)EmbeddedResources.ReadInt32(765), (FileAccess)EmbeddedResources.ReadInt32(769)))
			{
				Messages.Crc32 crc = new Messages.Crc32();
				byte[] buffer = new byte[EmbeddedResources.ReadInt32(773)];
				int read = EmbeddedResources.ReadInt32(777);

				while ((read = stream.Read(buffer, EmbeddedResources.ReadInt32(781), buffer.Length)) > EmbeddedResources.ReadInt32(785))
				{
					crc.Update(buffer, read);
				}

				return crc.GetValue();
			}
		}

		/// <summary>
		/// Unpacks DOS-packed date and time words with shifts and masks. Any combination that
		/// DateTime rejects, such as a zero month or day, gives DateTime.Now instead of throwing.
		/// </summary>
		public static DateTime DosToDateTime(ushort date, ushort time)
		{
			int year = (date >> EmbeddedResources.ReadInt32(789)) + EmbeddedResources.ReadInt32(793);
			int month = (date & EmbeddedResources.ReadInt32(797)) >> EmbeddedResources.ReadInt32(801);
			int day = date & EmbeddedResources.ReadInt32(805);
			int hour = time >> EmbeddedResources.ReadInt32(809);
			int minute = (time & EmbeddedResources.ReadInt32(813)) >> EmbeddedResources.ReadInt32(817);
			int second = (time & EmbeddedResources.ReadInt32(821)) * EmbeddedResources.ReadInt32(825);

			try
			{
				return new DateTime(year, month, day, hour, minute, second);
			}
			catch
			{
				return DateTime.Now;
			}
		}

		/// <summary>
		/// Copies the trailing bytes of the input into the end of a new buffer, walking backwards
		/// until either one runs out. Input longer than the buffer keeps only its last bytes, and
		/// shorter input leaves the buffer's leading bytes at zero. The buffer is reversed when
		/// reverseBytes is set, then read as an Int64.
		/// </summary>
		public static long ReadInt64Le(byte[] bytes)
		{
			byte[] buffer = new byte[EmbeddedResources.ReadInt32(829)];
			int sourceIdx = bytes.Length;
			int targetIdx = buffer.Length;

			while (sourceIdx > EmbeddedResources.ReadInt32(841) && targetIdx > EmbeddedResources.ReadInt32(845))
			{
				buffer[targetIdx -= EmbeddedResources.ReadInt32(833)] = bytes[sourceIdx -= EmbeddedResources.ReadInt32(837)];
			}

			if (reverseBytes)
			{
				Array.Reverse(buffer);
			}

			return BitConverter.ToInt64(buffer, EmbeddedResources.ReadInt32(849));
		}

		/// <summary>
		/// Asks the callback whether to start; a refusal resets the user context and throws a
		/// cancel exception. Otherwise it sends the start status and calls the store through
		/// FinalizeContext. It reports completion with the store's error code, or with a fixed code
		/// and the exception if the call throws, and it resets the user context in every case.
		/// </summary>
		public void RunSync()
		{
			UpdateClient.FinalizeContext finalizer = new UpdateClient.FinalizeContext();
			finalizer.owner = this;
			finalizer.errorCode = (uint)EmbeddedResources.ReadInt32(853);

			if (statusCallback != null)
			{
				if (StatusCallbackInvoker.Invoke(statusCallback,
				                            (NotificationUpdateStage)EmbeddedResources.ReadInt32(857),
				                            EmbeddedResources.ReadInt32(861),
				                            EmbeddedResources.ReadInt32(865),
				                            state,
				                            FailureHolder.Failure) != NotificationUpdateStatus.CONTINUE)
				{
					DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);

					throw UpdateCanceledExceptionFactory.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1252)));
				}
			}

			NotificationStatusSender.Invoke(state,
			                        (NotificationStatusType)EmbeddedResources.ReadInt32(869),
			                        (uint)EmbeddedResources.ReadInt32(873));

			try
			{
				context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(finalizer.TryGetLocalHeader), product);
				ReportCompletion(finalizer.errorCode, FailureHolder.Failure);
			}
			catch (Exception ex)
			{
				ReportCompletion((uint)EmbeddedResources.ReadInt32(877), ex);
				throw;
			}
			finally
			{
				DownloadStateUserContextSetter.Invoke(state, PayloadHolder.Payload);
			}
		}

		/// <summary>
		/// A non-null error replaces errorCode with a fixed value in the status. All exceptions are
		/// swallowed, so reporting can never hide the failure that caused it.
		/// </summary>
		private void ReportCompletion(uint errorCode, Exception error)
		{
			try
			{
				NotificationStatusSender.Invoke(state,
				                        (NotificationStatusType)EmbeddedResources.ReadInt32(881),
				                        (null != error) ? (uint)EmbeddedResources.ReadInt32(885) : errorCode);

				if (null != statusCallback)
				{
					StatusCallbackInvoker.Invoke(statusCallback,
					                        (NotificationUpdateStage)EmbeddedResources.ReadInt32(889),
					                        EmbeddedResources.ReadInt32(893),
					                        EmbeddedResources.ReadInt32(897),
					                        state,
					                        error);
				}
			}
			catch { }
		}

		/// <summary>
		/// Loads the manifest information of the current download.
		/// </summary>
		private void LoadManifest()
		{
			UpdateClient.ManifestFetchContext fetch = new UpdateClient.ManifestFetchContext();
			fetch.owner = this;
			fetch.Length = (uint)EmbeddedResources.ReadInt32(901);
			fetch.Bytes = BytesHolder.Bytes;
			fetch.Item = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem;

			// The store fills Length and Bytes, which are only read after the call returns.
			context.Transport.RunBoolCallback(new ErrorDispatcher.BoolCallback(fetch.TryGetCentralEntryPath), product);

			// Setting EntryCount may grow the Entries array before the download loop indexes into
			// it.
			DownloadItemManifestInfoGetter.Invoke(fetch.Item).EntryCount = fetch.Length;
			// The total size arrives as raw bytes and is decoded by ReadInt64Le.
			ManifestTotalSizeSetter.Invoke(DownloadItemManifestInfoGetter.Invoke(fetch.Item), ReadInt64Le(fetch.Bytes));
		}

		/// <summary>
		/// Sends a finished status and tells the callback with no error; exceptions from either
		/// step are swallowed.
		/// </summary>
		private void ReportFinished()
		{
			try
			{
				NotificationStatusSender.Invoke(state,
				                        (NotificationStatusType)EmbeddedResources.ReadInt32(905),
				                        (uint)EmbeddedResources.ReadInt32(909));

				if (null != statusCallback)
				{
					StatusCallbackInvoker.Invoke(statusCallback,
					                        (NotificationUpdateStage)EmbeddedResources.ReadInt32(913),
					                        EmbeddedResources.ReadInt32(917),
					                        EmbeddedResources.ReadInt32(921),
					                        state,
					                        FailureHolder.Failure);
				}
			}
			catch { }
		}

		/// <summary>
		/// Sends a status whose type depends on the kind of exception, tells the callback and
		/// swallows any error from that reporting. It then throws on every path: comm, download and
		/// Flx exceptions are rethrown as they are, listed parameter types are wrapped with one
		/// message, and everything else is wrapped with another.
		/// </summary>
		private void HandleError(Exception error)
		{
			try
			{
				if (ServerInvalidMessageTypeExceptionCaster.TryCastAs(error) != null ||
				        ManifestExceptionCaster.TryCastAs(error) != null)
				{
					NotificationStatusSender.Invoke(state,
					                        (NotificationStatusType)EmbeddedResources.ReadInt32(925),
					                        (uint)EmbeddedResources.ReadInt32(929));
				}
				else if (InvalidSignatureExceptionCaster.TryCastAs(error) != null)
				{
					NotificationStatusSender.Invoke(state,
					                        (NotificationStatusType)EmbeddedResources.ReadInt32(933),
					                        (uint)EmbeddedResources.ReadInt32(937));
				}
				else
				{
					NotificationStatusSender.Invoke(state,
					                        (NotificationStatusType)EmbeddedResources.ReadInt32(941),
					                        (uint)EmbeddedResources.ReadInt32(945));
				}

				if (null != statusCallback)
				{
					StatusCallbackInvoker.Invoke(statusCallback,
					                        (NotificationUpdateStage)EmbeddedResources.ReadInt32(949),
					                        EmbeddedResources.ReadInt32(953),
					                        EmbeddedResources.ReadInt32(957),
					                        state,
					                        error);
				}
			}
			catch { }

			if (FlxExceptionCaster.TryCastAs(error) != null ||
			        DownloadExceptionCaster.TryCastAs(error) != null ||
			        CommExceptionCaster.TryCastAs(error) != null)
			{
				throw error;
			}

			// The match is on exact type. FileNotFoundException is caught because it is listed
			// itself, while an IOException subclass that is not in the list, such as
			// EndOfStreamException, gets the generic wrapper.
			if (parameterExceptionTypes.Contains(error.GetType()))
			{
				throw SlotHolder045.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1689)), error);
			}

			throw DefaultHolder27.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1796)), error);
		}

		/// <summary>
		/// Progress callback for comm transfers. Calls with total at or below the EmbeddedResources
		/// threshold are ignored. Manifest and archive package types add per-file progress into
		/// their running totals before telling the callback; other types forward progress and total
		/// unchanged. The callback's answer becomes the item's ItemControl and the DownloadStatus
		/// returned to comm.
		/// </summary>
		public DownloadStatus OnDownloadProgress(long progress, long total, object userState, Exception error)
		{
			NotificationUpdateStatus retStatus = (NotificationUpdateStatus)EmbeddedResources.ReadInt32(961);
			DownloadStatus ret = (DownloadStatus)EmbeddedResources.ReadInt32(965);

			if (total > EmbeddedResources.ReadInt32(969))
			{
				UpdateClient.DownloadItem userCtx = DownloadStateUserContextGetter.Invoke(state) as UpdateClient.DownloadItem;

				if ((int)NotificationPackageTypeGetter.Invoke(state) == EmbeddedResources.ReadInt32(973))
				{
					if (!manifestLoaded)
					{
						UpdateClient.ManifestInfo manifest = null;
						if (userCtx != null)
						{
							if ((manifest = DownloadItemManifestInfoGetter.Invoke(userCtx)) != null)
							{
								if (ManifestTotalSizeGetter.Invoke(manifest) > EmbeddedResources.ReadInt32(977))
								{
									// When a new entry starts, LastSize is reset before the
									// difference is taken. Example: with LastSize 100, a call with
									// progress 300 adds 200 to CurrentSize and sets LastSize to
									// 300.
									if (ManifestCurrentGetter.Invoke(manifest) != ManifestPreviousGetter.Invoke(manifest))
									{
										ManifestPreviousSetter.Invoke(manifest, ManifestCurrentGetter.Invoke(manifest));
										ManifestLastSizeSetter.Invoke(manifest, EmbeddedResources.ReadInt32(981));
									}

									long delta = progress - ManifestLastSizeGetter.Invoke(manifest);
									ManifestLastSizeSetter.Invoke(manifest, progress);
									ManifestCurrentSizeSetter.Invoke(manifest, ManifestCurrentSizeGetter.Invoke(manifest) + delta);
								}
							}
						}

						if (statusCallback != null)
						{
							retStatus = StatusCallbackInvoker.Invoke(statusCallback,
							                                    (NotificationUpdateStage)EmbeddedResources.ReadInt32(985),
							                                    ManifestCurrentSizeGetter.Invoke(manifest),
							                                    ManifestTotalSizeGetter.Invoke(manifest),
							                                    state,
							                                    FailureHolder.Failure);
						}
					}
				}
				else if ((int)NotificationPackageTypeGetter.Invoke(state) == EmbeddedResources.ReadInt32(989))
				{
					UpdateClient.ZipSyncInfo syncInfo = null;
					if (userCtx != null)
					{
						syncInfo = DownloadItemFileSyncInfoGetter.Invoke(userCtx);
						if (syncInfo != null && ZipSyncTotalSizeGetter.Invoke(syncInfo) > EmbeddedResources.ReadInt32(993))
						{
							// Same accumulation as the manifest branch, keyed on the entry index
							// that ArchiveEntryHandler advances.
							if (ZipSyncCurrentEntryGetter.Invoke(syncInfo) != ZipSyncLastEntryGetter.Invoke(syncInfo))
							{
								ZipSyncLastEntrySetter.Invoke(syncInfo, ZipSyncCurrentEntryGetter.Invoke(syncInfo));
								ZipSyncLastSizeSetter.Invoke(syncInfo, EmbeddedResources.ReadInt32(997));
							}

							long delta = progress - ZipSyncLastSizeGetter.Invoke(syncInfo);
							ZipSyncLastSizeSetter.Invoke(syncInfo, progress);
							ZipSyncCurrentSizeSetter.Invoke(syncInfo, ZipSyncCurrentSizeGetter.Invoke(syncInfo) + delta);

							if (statusCallback != null)
							{
								retStatus = StatusCallbackInvoker.Invoke(statusCallback,
								                                    (NotificationUpdateStage)EmbeddedResources.ReadInt32(1001),
								                                    ZipSyncCurrentSizeGetter.Invoke(syncInfo),
								                                    ZipSyncTotalSizeGetter.Invoke(syncInfo),
								                                    state,
								                                    FailureHolder.Failure);
							}
						}
					}
				}
				else if (statusCallback != null)
				{
					retStatus = StatusCallbackInvoker.Invoke(statusCallback,
					                                    (NotificationUpdateStage)EmbeddedResources.ReadInt32(1005),
					                                    progress,
					                                    total,
					                                    state,
					                                    FailureHolder.Failure);
				}

				// Without a DownloadItem the answer is not recorded, and the default
				// DownloadStatus is returned.
				if (userCtx != null)
				{
					switch (retStatus)
					{
					case NotificationUpdateStatus.CANCEL:
						userCtx.Control = (UpdateClient.ItemControl)EmbeddedResources.ReadInt32(1009);
						ret = (DownloadStatus)EmbeddedResources.ReadInt32(1013);
						break;
					case NotificationUpdateStatus.PAUSE:
						userCtx.Control = (UpdateClient.ItemControl)EmbeddedResources.ReadInt32(1017);
						ret = (DownloadStatus)EmbeddedResources.ReadInt32(1021);
						break;
					case NotificationUpdateStatus.CONTINUE:
						// CONTINUE chooses between two controls depending on whether progress has
						// reached total; the returned DownloadStatus keeps its default.
						userCtx.Control = (UpdateClient.ItemControl)(progress >= total ?
						                                             EmbeddedResources.ReadInt32(1029) :
						                                             EmbeddedResources.ReadInt32(1025));
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Does nothing after the first call. When disposing, comm is replaced with
		/// ChannelHolder.Channel; the object is then marked disposed and its finalization is
		/// suppressed.
		/// </summary>
		private void ReleaseResources(bool disposing)
		{
			if (isDisposed)
			{
				return;
			}

			if (disposing)
			{
				comm = ChannelHolder.Channel;
			}

			isDisposed = EmbeddedResources.ReadInt32(1033) != 0;

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by this object.
		/// </summary>
		public void Dispose()
		{
			ReleaseResources(EmbeddedResources.ReadInt32(1037) != 0);
		}

		/// <summary>
		/// Checks status through the store for the state's notification index and local file;
		/// HandleNotification runs it through the transport.
		/// </summary>
		private bool QueryStatus()
		{
			return context.Store.CheckStatus(
			           HandleConverter.ToNative(context.Session.Handle),
			           HandleConverter.ToNative(product.Handle),
			           NotificationIndexGetter.Invoke(state),
			           DownloadStateLocalFileGetter.Invoke(state),
			           HandleConverter.ToNative(context.Transport.ErrorDetails));
		}
	}
}
