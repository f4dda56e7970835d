/*
 * Keeps the update manager's state in one serializable object held in the static Instance field,
 * with static properties and methods that read and change its public fields. Load turns the gzip
 * file on disk into a temporary XML file, deserializes it into Instance and deletes the XML; Save
 * does the reverse and then raises SavePerformed. Update histories are matched by update Id:
 * RefreshUpdateHistories brings them in line with the latest fetched list, and the lookup methods
 * throw when an Id has no entry. Several mutators change memory only, so their changes reach disk
 * only when some later call runs Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;
using JaldeMex.SesuBrick;
using log4net;
using System.Threading;

namespace JaldeMex.SoftwareUpdate {
    /// <summary>
    /// XmlSerializer writes only public instance fields and properties, so the fields ending in
    /// Persistent and the two lists are what is stored; the static properties and settings are not.
    /// </summary>
    public class UpdateManagerPersistent {
        /// <summary>
        /// The compressed file has no extension, while the XML file is only a temporary file during
        /// Load and Save when compression is on.
        /// </summary>
        public const string CompressedFileName = "UpdateManagerData";
        public const string DecompressedFileName = "UpdateManagerData.xml";
        /// <summary>
        /// Nothing shown changes this flag, so Load and Save always take the compressed path.
        /// </summary>
        private static bool UseCompression = true;
        /// <summary>
        /// Load replaces this object with a new one, so any reference to an older Instance held
        /// elsewhere stops seeing later changes.
        /// </summary>
        internal static UpdateManagerPersistent Instance = new UpdateManagerPersistent();
        /// <summary>
        /// Entries are looked up by Id with List.Find, which returns the first match.
        /// </summary>
        public List<UpdateHistory> UpdateHistoriesPersistent = new List<UpdateHistory>();
        /// <summary>
        /// Static, so it is not serialized and falls back to 20 on every start unless set through
        /// MaxNumberNotFetchedDuringChecks.
        /// </summary>
        private static int _maxNumberNotFetchedDuringChecks = 20;
        public List<ProductDescription> UnmanagedProductVersions = new List<ProductDescription>();

        private UpdateManagerPersistent() {        
        }

        public static string XmlFileDirectory {
            get {
                return Constants.SesuLocalAppDataDirectory;
            }
        }

        /// <summary>
        /// If the compressed file exists, it is unpacked over the XML path, and any XML file found
        /// there is then deserialized. Any exception is logged and swallowed, and Instance then
        /// keeps its previous value, which is the empty default object if nothing was loaded
        /// before.
        /// </summary>
        public static void Load() {
            var compressedFilePath = Path.Combine(XmlFileDirectory, CompressedFileName);
            var decompressedFilePath = Path.Combine(XmlFileDirectory, DecompressedFileName);

            try {
                //DecompressFile
                if (UseCompression && File.Exists(compressedFilePath)) {
                    DecompressFile(compressedFilePath, decompressedFilePath);
                }

                if (File.Exists(decompressedFilePath)) {
                    var fs = new FileStream(decompressedFilePath, FileMode.Open);
                    var reader = new XmlSerializer(typeof(UpdateManagerPersistent));
                    // The whole object is replaced here, not merged, so changes made in memory
                    // before Load are lost.
                    Instance = (UpdateManagerPersistent)reader.Deserialize(fs);
                    fs.Close();

                    // After a successful load only the compressed copy is left on disk.
                    File.Delete(decompressedFilePath);
                } else {
                    Global.Log.InfoFormat("Load in UpdateManagerPersistent: decompressed file not found, path=" + decompressedFilePath);
                }

                Global.Log.Info("Load in UpdateManagerPersistent: num histories=" + Instance.UpdateHistoriesPersistent.Count);
            } catch (Exception e) {
                Global.Log.Error("Exception in Load", e);
            }
        }
        /// <summary>
        /// Steps run in order: create the directory, serialize Instance to XML, compress the XML
        /// into the hidden file, then delete the XML.
        /// </summary>
        public static void Save() {
            var compressedFilePath = Path.Combine(XmlFileDirectory, CompressedFileName);
            var decompressedFilePath = Path.Combine(XmlFileDirectory, DecompressedFileName);

            try {
                //create the directory if it does not exist
                if (!Directory.Exists(XmlFileDirectory)) {
                    Directory.CreateDirectory(XmlFileDirectory);
                }
                // FileMode.Create truncates an existing XML file instead of appending to it.
                var fs = new FileStream(decompressedFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite); 
                var serializer = new XmlSerializer(typeof(UpdateManagerPersistent));
                serializer.Serialize(fs, Instance);
                fs.Close();

                //CompressFile
                if (UseCompression) {
                    CompressFile(decompressedFilePath, compressedFilePath);
                    File.Delete(decompressedFilePath);
                }
            } catch (Exception e) {
                Global.Log.Error("Exception in Save", e);
            }

            // Raised after the try block, so handlers run even when the save failed and was only
            // logged. Sender and arguments are both null.
            if (SavePerformed != null) {
                SavePerformed(null, null);
            }
        }

        /// <summary>
        /// Static event: handlers stay referenced by the class until they unsubscribe.
        /// </summary>
        public static event EventHandler SavePerformed;

        /// <summary>
        /// Each static property here only forwards to the matching public field on Instance, and
        /// that field is what gets written to disk.
        /// </summary>
        public static DateTime LastInfoOnNewCriticalUpdates {
            get {
                return UpdateManagerPersistent.Instance.LastInfoOnNewCriticalUpdatesPersistent;
            }
            set {
                UpdateManagerPersistent.Instance.LastInfoOnNewCriticalUpdatesPersistent = value;
            }
        }
        public DateTime LastInfoOnNewCriticalUpdatesPersistent;
        public static DateTime LastInfoOnAvailableCriticalUpdates {
            get {
                return UpdateManagerPersistent.Instance.LastInfoOnAvailableCriticalUpdatesPersistent;
            }
            set {
                UpdateManagerPersistent.Instance.LastInfoOnAvailableCriticalUpdatesPersistent = value;
            }
        }
        public DateTime LastInfoOnAvailableCriticalUpdatesPersistent;
        public static DateTime LastInfoOnNewNormalUpdates {
            get {
                return UpdateManagerPersistent.Instance.LastInfoOnNewNormalUpdatesPersistent;
            }
            set {
                UpdateManagerPersistent.Instance.LastInfoOnNewNormalUpdatesPersistent = value;
            }
        }
        public DateTime LastInfoOnNewNormalUpdatesPersistent;

        public static void SetLastInfosToNowAndSave() {
            DateTime now = DateTime.Now;
            // The chained assignment runs right to left, so all three fields get the same
            // DateTime.Now value.
            LastInfoOnNewNormalUpdates = LastInfoOnAvailableCriticalUpdates = LastInfoOnNewCriticalUpdates = now;
            Save();
        }

        public static DateTime LastSuccessfulCheckForUpdatesEndTime {
            get {
                return UpdateManagerPersistent.Instance.LastSuccessfulCheckForUpdatesEndTimePersistent;
            }
            set {
                UpdateManagerPersistent.Instance.LastSuccessfulCheckForUpdatesEndTimePersistent = value;
            }
        }
        public DateTime LastSuccessfulCheckForUpdatesEndTimePersistent;

        /// <summary>
        /// Setting this only changes memory; it is written to disk on the next Save.
        /// </summary>
        public static int CheckForUpdatesFailedCounter {
            get {
                return UpdateManagerPersistent.Instance.CheckForUpdatesFailedCounterPersistent;
            }
            set {
                UpdateManagerPersistent.Instance.CheckForUpdatesFailedCounterPersistent = value;
            }
        }
        public int CheckForUpdatesFailedCounterPersistent;

        public static DateTime CheckForUpdatesFailedLastIncreased {
            get {
                return UpdateManagerPersistent.Instance.CheckForUpdatesFailedLastIncreasedPersistent;
            }
            set {
                UpdateManagerPersistent.Instance.CheckForUpdatesFailedLastIncreasedPersistent = value;
            }
        }
        public DateTime CheckForUpdatesFailedLastIncreasedPersistent;

        /// <summary>
        /// Throws ArgumentException when the update has no history entry, so callers must first
        /// have run RefreshUpdateHistories with this update in the list. GetUpdateHistory returns
        /// null instead.
        /// </summary>
        public static Boolean IsNew(ISesuUpdate update) {
            if (update == null) {
                throw new ArgumentNullException("update");
            }

            UpdateHistory uh = UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Find(u => (u.Id == update.Id));
            if (uh == null) {
                throw new ArgumentException("update not found in UpdateHistory");
            }

            return uh.IsNew;
        }

        /// <summary>
        /// Clears the IsNew flag on every entry and saves at once.
        /// </summary>
        public static void SetAllUpdatesToAlreadySeen() {
            Global.Log.Info("SetAllUpdatesToAlreadySeen: UpdateHistoriesPersistent.Count=" + UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Count);
            foreach (UpdateHistory uh in UpdateManagerPersistent.Instance.UpdateHistoriesPersistent) {
                uh.IsNew = false;
            }
            Save();
        }

        /// <summary>
        /// Sets IsNew on every entry and saves at once.
        /// </summary>
        public static void SetAllUpdatesToNew() {
            foreach (UpdateHistory uh in UpdateManagerPersistent.Instance.UpdateHistoriesPersistent) {
                uh.IsNew = true;
            }
            Save();
        }

        public static String GetLastSuccessfulDownloadPath(ISesuUpdate update) {
            if (update == null) {
                throw new ArgumentNullException("update");
            }

            UpdateHistory uh = UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Find(u => (u.Id == update.Id));
            if (uh == null) {
                throw new ArgumentException("update not found in UpdateHistory");
            }

            return uh.LastSuccessfulDownloadPath;
        }

        /// <summary>
        /// Unlike the other lookups, this one returns null for an unknown Id instead of throwing.
        /// </summary>
        public static UpdateHistory GetUpdateHistory(ISesuUpdate update) {
            if (update == null) {
                throw new ArgumentNullException("update");
            }

            UpdateHistory uh = UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Find(u => (u.Id == update.Id));
            return uh;
        }

        /// <summary>
        /// Overwrites the path, progress, byte count and pause flag together, in memory only. No
        /// Save is called here.
        /// </summary>
        public static void SetDownloadProgress(ISesuUpdate update, String path, Int32 downloadProgress, Int64 bytesDownloaded, Boolean isPaused) {
            if (update == null) {
                throw new ArgumentNullException("update");
            }

            UpdateHistory uh = UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Find(u => (u.Id == update.Id));
            if (uh == null) {
                throw new ArgumentException("update not found in UpdateHistory");
            }

            uh.LastSuccessfulDownloadPath = path;
            uh.DownloadProgress = downloadProgress;
            uh.BytesDownloaded = bytesDownloaded;
            uh.IsPaused = isPaused;
        }

        // Summary:
        //     Set the path of the latest successfully downloaded update, which does not need a (new) download during a subsequent installation request.
        //
        // Parameters:
        //   update:
        //     the update to set its path.
        //
        //   path:
        //     the path where the last successfully downloaded update resides
        //
        // Exceptions:
        //   System.ArgumentNullException:
        //     when update is null.
        //
        //   System.ArgumentException:
        //     when update is not yet in the persistent UpdateHistory
        public static void SetLastSuccessfulDownloadPath(ISesuUpdate update, String path) {
            if (update == null) {
                throw new ArgumentNullException("update");
            }

            UpdateHistory uh = UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Find(u => (u.Id == update.Id));
            if (uh == null) {
                throw new ArgumentException("update not found in UpdateHistory");
            }

            // In memory only; it reaches disk on the next Save.
            uh.LastSuccessfulDownloadPath = path;
        }

        /// <summary>
        /// Changing this affects how many missed refreshes RefreshUpdateHistories tolerates, but
        /// the value is not persisted.
        /// </summary>
        public static Int32 MaxNumberNotFetchedDuringChecks {
            get { return _maxNumberNotFetchedDuringChecks; }
            set { _maxNumberNotFetchedDuringChecks = value; }
        }

        // Summary:
        //     Clear the UpdateHistories.
        public static void ClearUpdateHistories() {
            // Does not save; the empty list reaches disk only on a later Save.
            UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Clear();
        }
        // Summary:
        //     Clear the LastSuccessfulDownloadPath in all UpdateHistories.    
        public static void ClearLastSuccessfulDownloadPaths() {
            foreach (UpdateHistory uh in UpdateManagerPersistent.Instance.UpdateHistoriesPersistent) {
                // Sets an empty string, not null, so readers of LastSuccessfulDownloadPath get ""
                // after this call.
                uh.LastSuccessfulDownloadPath = string.Empty;              
            }
        }

        // Summary:
        //     Add an unmanaged product version.      
        public static void AddUnmanagedProductVersion(ProductDescription productDescription) {
            // Stores the given object itself, not a copy, and does nothing when an entry with the
            // same code and version already exists.
            if (productDescription == null) {
                throw new ArgumentNullException("productDescription");
            }

            if (!IsProductVersionUnmanaged(productDescription)) {
                UpdateManagerPersistent.Instance.UnmanagedProductVersions.Add(productDescription);
            }
        }

        public static Boolean RemoveUnmanagedProductVersion(ProductDescription productDescription) {
            if (productDescription == null) {
                throw new ArgumentNullException("productDescription");
            }

            ProductDescription pd = null;
            foreach (ProductDescription p in UpdateManagerPersistent.Instance.UnmanagedProductVersions) {
                // Code is compared with ==, while Version is compared ignoring case in the
                // invariant culture, so a stored version "1.0A" matches a request for "1.0a".
                if (p.Code == productDescription.Code && p.Version.Equals(productDescription.Version, StringComparison.InvariantCultureIgnoreCase)) {
                    pd = p;
                    break;
                }
            }

            // Only the first matching entry is removed, and the return value reports whether one
            // was found.
            if (pd != null) {
                UpdateManagerPersistent.Instance.UnmanagedProductVersions.Remove(pd);
            }

            return (pd != null);
        }

        /// <summary>
        /// Uses the same code and case-insensitive version test as RemoveUnmanagedProductVersion.
        /// </summary>
        public static Boolean IsProductVersionUnmanaged(ProductDescription productDescription) {
            if (productDescription == null) {
                throw new ArgumentNullException("productDescription");
            }

            ProductDescription pd = null;
            foreach (ProductDescription p in UpdateManagerPersistent.Instance.UnmanagedProductVersions) {
                if (p.Code == productDescription.Code && p.Version.Equals(productDescription.Version, StringComparison.InvariantCultureIgnoreCase)) {
                    pd = p;
                    break;
                }
            }

            return (pd != null);
        }


        // Summary
        //     Refresh the UpdateHistories.      
        public static void RefreshUpdateHistories(List<ISesuUpdate> lastFetchedUpdates) {
            // Each stored entry's miss counter is reset when the update is in lastFetchedUpdates
            // and raised by one when it is not. With the default limit of 20, an entry missing
            // from 21 refreshes in a row reaches 21, which is greater than 20, so it is dropped,
            // while a single appearance resets it to 0. New Ids then get entries and the result is
            // saved.
            Global.Log.Info("RefreshUpdateHistories: number Histories on start = " + UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Count);

            // Removals are collected first, because removing from a List while a foreach is
            // running over it throws InvalidOperationException.
            List<UpdateHistory> historiesToBeRemoved = new List<UpdateHistory> { };

            foreach (UpdateHistory uh in UpdateManagerPersistent.Instance.UpdateHistoriesPersistent) {
                if (lastFetchedUpdates.Exists(item => (item.Id == uh.Id))) {
                    uh.NumberNotFetchedDuringChecks = 0;
                } else {
                    uh.NumberNotFetchedDuringChecks++;
                    if (uh.NumberNotFetchedDuringChecks > MaxNumberNotFetchedDuringChecks) {
                        historiesToBeRemoved.Add(uh);
                    }
                }
            }

            foreach (UpdateHistory uh in historiesToBeRemoved) {
                UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Remove(uh);
                Global.Log.Info("RefreshUpdateHistories: deleted update " + uh.Id);
            }

            // Added after the removals; an entry removed above cannot be in this list, so nothing
            // removed is added back in the same call.
            foreach (ISesuUpdate update in lastFetchedUpdates) {
                // The Exists check also sees entries added earlier in this loop, so a duplicate Id
                // in lastFetchedUpdates creates only one history.
                if (!UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Exists(item => (item.Id == update.Id))) {
                    // New entries start as new, with their first-detection time in local time and
                    // a miss counter of 0.
                    UpdateHistory uh = new UpdateHistory {
                        Id = update.Id,
                        IsNew = true,
                        FirstDetected = DateTime.Now
                    };
                    UpdateManagerPersistent.Instance.UpdateHistoriesPersistent.Add(uh);
                    Global.Log.Info("RefreshUpdateHistories: added update " + update.Id);
                }
            }

            Save();
        }

        /// <summary>
        /// Copies the source into a gzip stream in 2 KB blocks, then gives Everyone read access to
        /// the result and marks it hidden.
        /// </summary>
        private static void CompressFile(string sourcePath, string destinationPath) {
            using (FileStream sourceStream = File.OpenRead(sourcePath)) {
                if (File.Exists(destinationPath)) {
                    // File.Create fails with UnauthorizedAccessException on an existing hidden
                    // file, so the Hidden flag is cleared first and set again at the end.
                    File.SetAttributes(destinationPath, File.GetAttributes(destinationPath) & ~FileAttributes.Hidden);
                }

                using (FileStream destinationStream = File.Create(destinationPath)) {
                    // The stream is kept in a static field rather than a local, so it is shared by
                    // every call to CompressFile.
                    using (_compressingStream = new GZipStream(destinationStream, CompressionMode.Compress)) {
                        Byte[] buffer = new Byte[1024*2];

                        Int32 read;

                        while ((read = sourceStream.Read(buffer, 0, buffer.Length)) != 0) {
                            _compressingStream.Write(buffer, 0, read);
                        }
                        // Closing the gzip stream writes its footer and also closes
                        // destinationStream, so this must happen before the access rule and
                        // attributes are changed below.
                        _compressingStream.Close();
                    }
                    sourceStream.Close();
                }
                //allow others to access the destination file explicit 
                FileSecurity fSecurity = File.GetAccessControl(destinationPath);
                // WorldSid is the well-known Everyone group, which gets Read added to the file's
                // existing rules.
                var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                fSecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Read, AccessControlType.Allow));

                File.SetAccessControl(destinationPath, fSecurity);
                File.SetAttributes(destinationPath, (File.GetAttributes(destinationPath) | FileAttributes.Hidden));
            }
        }

        /// <summary>
        /// Reads the gzip source one byte at a time into the destination, and File.Create
        /// overwrites any XML file already there.
        /// </summary>
        private static void DecompressFile(string sourcePath, string destinationPath) {
            using (FileStream sourceStream = File.OpenRead(sourcePath)) {
                using (FileStream destinationStream = File.Create(destinationPath)) {
                    using (_decompressingStream = new GZipStream(sourceStream, CompressionMode.Decompress)) {
                        Int32 read;

                        while ((read = _decompressingStream.ReadByte()) != -1) {
                            destinationStream.WriteByte((Byte)read);
                        }
                        _decompressingStream.Close();
                    }
                    destinationStream.Close();
                }
            }
        }

        /// <summary>
        /// These fields hold the stream of the most recent compress or decompress call and are only
        /// used inside those two methods.
        /// </summary>
        private static GZipStream _compressingStream;
        private static GZipStream _decompressingStream;

    }
}
