// Stand-in for the native calls of the JalraNia connect client that its sessions make on the store (RemoteSession, the
// DeviceSessionBase of the client): each works on the records of NativeApi and reports through the error handle it is given.
// Instrumentation logs, file uploads, manifest and file-sync packages and applicability rules are not offered by the
// update-server replacement: those calls fail with Err_PlatformNotEnabled (rules: a notification has none).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using VelriVia;

namespace NativeInterop
{
    internal sealed class RemoteSession : DeviceSessionBase, IDisposable
    {
        private const string Unsupported = "Not offered by this update server";
        private static NativeApi Api { get { return NativeApi.Instance; } }

        private static NativeApi.Product P(IntPtr product) { return Api.Get<NativeApi.Product>(product); }
        private static bool Set<T>(out T target, T value, IntPtr error) { target = value; return Api.Ok(error); }
        private static bool Refuse(IntPtr error) { return Api.Result(error, ErrorCode.Err_PlatformNotEnabled, Unsupported); }

        // Connection: the client record reads the storage path when it opens (SafeRegionHandle); a custom host id is not used.
        internal bool SubmitName(string path, IntPtr error) { return Api.Ok(error); }
        internal bool DeleteName(string id, IntPtr error) { return Api.Ok(error); }
        internal uint GetVersion() { return 1; }
        internal uint GetRevision() { return 0; }
        internal uint GetBuildNumber() { return 0; }
        internal uint GetCapacity() { return 0; }
        internal uint GetTimeout() { return 0; }
        internal void QueryInfo(out int major, out int minor, out int build, out string suffix, out string label, out int revision)
        {
            major = 1; minor = 0; build = 0; suffix = string.Empty; label = "stand-in"; revision = 0;
        }
        public void Dispose() { }

        // Products of the client.
        internal bool TryCreateEntry(out IntPtr product, IntPtr host, string code, string version, string language, string platform, IntPtr error)
        {
            NativeApi.Host owner = Api.Get<NativeApi.Host>(host);
            NativeApi.Product record = new NativeApi.Product { Owner = owner, Code = code, Version = version, Language = language, Platform = platform }, previous;
            if (owner.Products.TryGetValue(code, out previous))
            {
                record.Configuration = previous.Configuration;
                record.Profile = previous.Profile;
                record.ChangedGroups = previous.ChangedGroups;
                record.Demographics = previous.Demographics;
            }
            owner.Products[code] = record;
            product = record.Handle = Api.Add(record);
            return Api.Ok(error);
        }

        internal bool TryGetPrimaryName(IntPtr product, out string value, IntPtr error) { return Set(out value, P(product).Code, error); }
        internal bool TryGetSecondaryName(IntPtr product, out string value, IntPtr error) { return Set(out value, P(product).Version, error); }
        internal bool TryGetTertiaryName(IntPtr product, out string value, IntPtr error) { return Set(out value, P(product).Language, error); }
        internal bool TryGetQuaternaryName(IntPtr product, out string value, IntPtr error) { return Set(out value, P(product).Platform, error); }
        internal bool TryGetEntryName(IntPtr product, out string value, IntPtr error) { return Set(out value, P(product).Server, error); }
        internal bool SetSecondaryName(IntPtr product, string value, IntPtr error) { P(product).Version = value; return Api.Ok(error); }
        internal bool SetTertiaryName(IntPtr product, string value, IntPtr error) { P(product).Language = value; return Api.Ok(error); }
        internal bool SetQuaternaryName(IntPtr product, string value, IntPtr error) { P(product).Platform = value; return Api.Ok(error); }
        internal bool DeleteEntry(IntPtr product, string server, IntPtr error) { P(product).Server = server; return Api.Ok(error); }
        internal bool AddEntry(IntPtr product, string group, string name, string value, IntPtr error) { P(product).Configuration[group + "\\" + name] = value; return Api.Ok(error); }

        internal bool TryGetEntryPath(IntPtr product, string group, string name, out string value, IntPtr error)
        {
            return P(product).Configuration.TryGetValue(group + "\\" + name, out value) ? Api.Ok(error) : Api.Result(error, ErrorCode.Err_PersistAttributeNotFound);
        }

        // Notifications.
        internal bool TryReadConfig(IntPtr product, IntPtr host, out byte[] request, IntPtr error)
        {
            NativeApi.Product p = P(product);
            request = Encoding.UTF8.GetBytes(string.Format("ClientId={0}\nProductCode={1}\nVersion={2}\nLanguage={3}\nPlatform={4}", p.Owner.Id, p.Code, p.Version, p.Language, p.Platform));
            return Api.Ok(error);
        }

        internal bool TryExchangeBlock(IntPtr product, IntPtr host, byte[] request, int mode, out int status, out byte[] response, IntPtr statuses, IntPtr error)
        {
            NativeApi.Product p = P(product);
            List<string> lines = new List<string>(Encoding.UTF8.GetString(request).Split('\n')) { "Force=" + mode };
            List<string> answer = Api.Post(p, "/notifications", lines, statuses, error);
            status = 0;
            response = Encoding.UTF8.GetBytes(string.Join("\n", answer));
            p.Notifications.Clear();
            Dictionary<string, string> fields = null;
            foreach (string line in answer)
            {
                int eq = line.IndexOf('=');
                if (eq < 0) { fields = null; continue; }
                if (line.StartsWith("Status=", StringComparison.Ordinal)) continue;
                if (fields == null) p.Notifications.Add(fields = new Dictionary<string, string>());
                fields[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return true;
        }

        internal bool TryGetCount(IntPtr host, IntPtr product, out uint count, IntPtr error) { return Set(out count, (uint)P(product).Notifications.Count, error); }

        internal bool TryGetCount(IntPtr host, IntPtr product, uint index, out uint kind, IntPtr error)
        {
            return Set(out kind, P(product).Notifications[(int)index].ContainsKey("DownloadURL") ? 0u : 1u, error);
        }

        internal bool TryReadNotification(IntPtr host, IntPtr product, uint index, out Dictionary<string, string> fields, IntPtr error)
        {
            return Set(out fields, P(product).Notifications[(int)index], error);
        }

        internal bool TrySendStatus(IntPtr host, IntPtr product, uint index, int type, uint errorType, IntPtr error)
        {
            NativeApi.Product p = P(product);
            Api.Post(p, "/status", new List<string> { "ClientId=" + p.Owner.Id, "ProductCode=" + p.Code, "ID=" + p.Notifications[(int)index]["ID"], "Type=" + (NotificationStatusType)type, "Error=" + errorType }, IntPtr.Zero, error);
            return true;
        }

        internal bool TryGetUIntWithHandles(IntPtr host, IntPtr product, uint index, out uint rules, IntPtr error) { return Set(out rules, 0u, error); }
        internal bool QueryRecordStrings(IntPtr host, IntPtr product, uint index, uint position, out string a, out string b, out string c, out string d, IntPtr error)
        {
            a = b = c = d = null;
            return Api.Result(error, ErrorCode.Err_IndexOutOfBounds);
        }
        internal bool ValidateNames(string a, string b, string c, string d, out bool enabled, IntPtr error) { enabled = false; return Api.Result(error, ErrorCode.Err_IndexOutOfBounds); }
        internal bool SetEnabled(IntPtr host, IntPtr product, uint index, uint position, bool enabled, IntPtr error) { return Api.Result(error, ErrorCode.Err_IndexOutOfBounds); }
        internal bool QueryEnabled(IntPtr host, IntPtr product, uint index, out bool enabled, IntPtr error) { return Set(out enabled, true, error); }

        // Downloaded packages.
        internal bool CheckStatus(IntPtr host, IntPtr product, uint index, string file, IntPtr error)
        {
            string size;
            bool complete = File.Exists(file) && (!P(product).Notifications[(int)index].TryGetValue("DownloadSize", out size) || size == new FileInfo(file).Length.ToString());
            return complete ? Api.Ok(error) : Api.Result(error, ErrorCode.Err_CorruptData);
        }

        /// <summary>Executes a downloaded package (elsewhere than on Windows through /bin/sh) and returns its exit code as <paramref name="errorType"/>.</summary>
        internal bool GetCentralEntry(IntPtr host, IntPtr product, uint index, string file, string arguments, out uint errorType, IntPtr error)
        {
            bool windows = Path.DirectorySeparatorChar == '\\';
            ProcessStartInfo start = new ProcessStartInfo(windows ? file : "/bin/sh", windows ? arguments : "\"" + file + "\" " + arguments) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(file) };
            try
            {
                using (Process process = Process.Start(start))
                {
                    process.WaitForExit();
                    errorType = process.ExitCode == 0 ? (uint)NotificationStatusErrorType.NONE : (uint)NotificationStatusErrorType.CLIENT_INSTALL_FAIL;
                    return Api.Ok(error);
                }
            }
            catch (Exception e)
            {
                errorType = (uint)NotificationStatusErrorType.CLIENT_INSTALL_FAIL;
                return Api.Result(error, ErrorCode.Err_BadParameter, e.Message);
            }
        }

        internal bool ReadLocalEntry(IntPtr host, IntPtr product, uint index, uint entry, out string path, out byte[] size, IntPtr error) { path = null; size = null; return Refuse(error); }
        internal bool ReadCentralEntry(IntPtr host, IntPtr product, uint index, uint entry, out uint size, out byte[] header, IntPtr error) { size = 0; header = null; return Refuse(error); }
        internal bool ReadEndRecord(IntPtr host, IntPtr product, string path, uint size, byte[] header, IntPtr error) { return Refuse(error); }
        internal bool GetLocalEntry(IntPtr host, IntPtr product, uint index, uint entry, out int present, out string name, IntPtr error) { present = 0; name = null; return Refuse(error); }
        internal bool GetManifestInfo(IntPtr host, IntPtr product, uint index, string manifest, out uint entries, out byte[] size, IntPtr error) { entries = 0; size = null; return Refuse(error); }

        // Profile.
        internal bool TryCopyItem(IntPtr product, IntPtr host, string group, string name, string value, IntPtr error)
        {
            NativeApi.Product p = P(product);
            Dictionary<string, string> items;
            if (!p.Profile.TryGetValue(group, out items)) p.Profile[group] = items = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            items[name] = value;
            p.ChangedGroups.Add(group);
            return Api.Ok(error);
        }

        internal bool TryGetItemName(IntPtr product, IntPtr host, string group, string name, out string value, IntPtr error)
        {
            Dictionary<string, string> items;
            value = null;
            return P(product).Profile.TryGetValue(group, out items) && items.TryGetValue(name, out value) ? Api.Ok(error) : Api.Result(error, ErrorCode.Err_PersistAttributeNotFound);
        }

        internal bool TrySetItemName(IntPtr product, IntPtr host, string group, string name, IntPtr error)
        {
            Dictionary<string, string> items;
            NativeApi.Product p = P(product);
            if (p.Profile.TryGetValue(group, out items) && items.Remove(name)) p.ChangedGroups.Add(group);
            return Api.Ok(error);
        }

        internal bool TryReleaseName(IntPtr product, IntPtr host, string group, IntPtr error)
        {
            NativeApi.Product p = P(product);
            if (p.Profile.Remove(group)) p.ChangedGroups.Add(group);
            return Api.Ok(error);
        }

        internal bool QueryCount(IntPtr product, IntPtr host, out int allowed, IntPtr error) { return Set(out allowed, P(product).Demographics ? 1 : 0, error); }
        internal bool SetFlag(IntPtr product, IntPtr host, int allowed, IntPtr error) { P(product).Demographics = allowed != 0; return Api.Ok(error); }

        /// <summary>The profile groups to upload (all of them, or those changed since the last upload) with their items.</summary>
        internal bool QueryBuffer(IntPtr product, IntPtr host, int all, out byte[] payload, IntPtr error)
        {
            NativeApi.Product p = P(product);
            StringBuilder text = new StringBuilder();
            foreach (string group in all != 0 ? new List<string>(p.Profile.Keys) : new List<string>(p.ChangedGroups))
            {
                text.Append("Group=").Append(group).Append('\n');
                Dictionary<string, string> items;
                if (!p.Profile.TryGetValue(group, out items)) continue;
                foreach (KeyValuePair<string, string> item in items) text.Append("Item=").Append(group).Append('\t').Append(item.Key).Append('\t').Append(item.Value).Append('\n');
            }
            payload = Encoding.UTF8.GetBytes(text.ToString());
            return Api.Ok(error);
        }

        internal bool SendPayloadGetLength(IntPtr product, IntPtr host, byte[] payload, out int length, IntPtr statuses, IntPtr error)
        {
            NativeApi.Product p = P(product);
            List<string> lines = new List<string> { "ClientId=" + p.Owner.Id, "ProductCode=" + p.Code, "Version=" + p.Version, "Demographics=" + (p.Demographics ? 1 : 0) };
            lines.AddRange(Encoding.UTF8.GetString(payload).TrimEnd('\n').Split('\n'));
            Api.Post(p, "/profile", lines, statuses, error);
            p.ChangedGroups.Clear();
            length = payload.Length;
            return true;
        }

        internal bool FetchBuffer(IntPtr host, IntPtr product, out byte[] payload, IntPtr error) { return Set(out payload, new byte[0], error); }

        internal bool SubmitPayload(IntPtr host, IntPtr product, byte[] payload, IntPtr statuses, IntPtr error)
        {
            int length;
            return SendPayloadGetLength(product, host, payload, out length, statuses, error);
        }

        // Instrumentation and file uploads.
        internal bool TryDeleteEntry(IntPtr product, IntPtr host, uint maxLogSize, IntPtr error) { return Refuse(error); }
        internal bool TryCreateHandle(out IntPtr instrumentationEvent, IntPtr product, IntPtr host, string group, string action, string value, IntPtr error) { instrumentationEvent = IntPtr.Zero; return Refuse(error); }
        internal bool TryWriteData(IntPtr instrumentationEvent, string name, byte[] value, uint type, IntPtr error) { return Refuse(error); }
        internal bool TryReadData(IntPtr instrumentationEvent, IntPtr product, IntPtr host, out byte[] reply, IntPtr error) { reply = null; return Refuse(error); }
        internal bool TrySetAttributes(IntPtr product, IntPtr host, string category, byte[] payload, out int limit, out uint offset, out uint length, out uint flags, IntPtr statuses, IntPtr error) { limit = 0; offset = length = flags = 0; return Refuse(error); }
        internal bool TryQueryInfo(IntPtr product, IntPtr host, string category, out uint size, out uint entries, IntPtr error) { size = entries = 0; return Refuse(error); }
        internal bool TryRemoveItem(IntPtr instrumentationEvent, IntPtr product, IntPtr host, string category, IntPtr error) { return Refuse(error); }
        internal bool TryReadDataAt(IntPtr product, IntPtr host, string category, out byte[] data, uint maxSize, IntPtr error) { data = null; return Refuse(error); }
        internal bool TryGetAttributes(IntPtr product, IntPtr host, string category, byte[] payload, out int position, out uint size, out uint chunk, out uint entries, IntPtr statuses, IntPtr error) { position = 0; size = chunk = entries = 0; return Refuse(error); }
        internal bool GetIntOption(IntPtr session, uint option, out int value, IntPtr error) { value = 0; return Refuse(error); }
        internal bool GetOverwritePolicy(IntPtr session, out uint value, IntPtr error) { value = 0; return Refuse(error); }
        internal bool GetResponseBytes(IntPtr session, IntPtr host, IntPtr product, out byte[] value, IntPtr error) { value = null; return Refuse(error); }
        internal bool UploadFile(IntPtr session, IntPtr host, IntPtr product, byte[] request, out int result, IntPtr statuses, IntPtr error) { result = 0; return Refuse(error); }
        internal bool GetStringOption(IntPtr session, uint option, out string value, IntPtr error) { value = null; return Refuse(error); }
        internal bool SetStringOption(IntPtr session, uint option, string value, IntPtr error) { return Refuse(error); }
        internal bool GetStringPair(IntPtr session, uint option, out string name, out string value, IntPtr error) { name = value = null; return Refuse(error); }
        internal bool ReadFile(IntPtr session, IntPtr host, IntPtr product, uint option, out byte[] value, string path, bool versioned, IntPtr error) { value = null; return Refuse(error); }
    }
}
