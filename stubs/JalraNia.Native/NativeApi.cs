// Stand-in for the native library of the JalraNia connect client: the handle table, the records behind the handles
// (client, identity, products with their configuration, profile and notifications, errors, status lists) and the native
// calls NativeHandleBase.Native makes. The server requests go over HTTP (VelriVia.HttpComm) to the product's notification
// server; in runs and tests that is the update-server replacement of stubs/UpdateServer. Records live in memory; the
// client id is kept in the storage path; the configuration and profile of a product code outlive its registration.
using System;
using System.Collections.Generic;
using System.IO;
using FlxClientCommon;
using VelriVia;

namespace NativeInterop
{
    internal sealed class NativeApi
    {
        internal static readonly NativeApi Instance = new NativeApi();

        private readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        private int lastHandle;

        internal sealed class Token { public string Label; public IdentityType Kind; }
        internal sealed class Failure { public ErrorCode Code; public string Message = string.Empty; }
        internal sealed class StatusList { public List<StatusInformation> Items = new List<StatusInformation>(); }
        internal sealed class Properties { public Dictionary<string, object> Items = new Dictionary<string, object>(); }

        internal sealed class Host
        {
            public string Id;
            public Dictionary<string, string> Configuration = new Dictionary<string, string>();
            public Dictionary<string, Product> Products = new Dictionary<string, Product>();
        }

        internal sealed class Product
        {
            public Host Owner;
            public IntPtr Handle;
            public string Code, Version, Language, Platform, Server;
            public bool Demographics = true;
            public Dictionary<string, string> Configuration = new Dictionary<string, string>();
            public Dictionary<string, Dictionary<string, string>> Profile = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            public HashSet<string> ChangedGroups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public List<Dictionary<string, string>> Notifications = new List<Dictionary<string, string>>();
        }

        internal IntPtr Add(object record)
        {
            lock (handles)
            {
                IntPtr handle = new IntPtr(++lastHandle);
                handles.Add(handle, record);
                return handle;
            }
        }

        internal T Get<T>(IntPtr handle) where T : class
        {
            object record;
            lock (handles) handles.TryGetValue(handle, out record);
            return record as T;
        }

        internal void Close(ref IntPtr handle)
        {
            lock (handles) handles.Remove(handle);
            handle = IntPtr.Zero;
        }

        /// <summary>Records the outcome of a native call in its error record; returns whether it succeeded.</summary>
        internal bool Result(IntPtr error, ErrorCode code, string message = null)
        {
            Failure failure = Get<Failure>(error);
            if (failure != null)
            {
                failure.Code = code;
                failure.Message = message ?? EnumDescriptions.GetEnumDescription(code);
            }
            return code == ErrorCode.Err_Success;
        }

        internal bool Ok(IntPtr error) { return Result(error, ErrorCode.Err_Success); }

        internal IntPtr CreateError() { return Add(new Failure()); }
        internal int GetErrorCode(IntPtr error) { Failure f = Get<Failure>(error); return f == null ? 0 : (int)f.Code; }
        internal string GetErrorMessage(IntPtr error) { Failure f = Get<Failure>(error); return f == null ? string.Empty : f.Message; }

        internal IntPtr OpenHost(string storagePath)
        {
            Host host = new Host();
            string idFile = string.IsNullOrEmpty(storagePath) ? null : Path.Combine(storagePath, "client.id");
            host.Id = idFile != null && File.Exists(idFile) ? File.ReadAllText(idFile) : Guid.NewGuid().ToString("B").ToUpperInvariant();
            if (idFile != null && Directory.Exists(storagePath)) File.WriteAllText(idFile, host.Id);
            return Add(host);
        }

        internal IntPtr OpenStatusList() { return Add(new StatusList()); }
        internal IntPtr OpenProperties() { return Add(new Properties()); }

        // The calls of NativeHandleBase.Native.
        internal bool OpenHandle(out IntPtr handle, byte[] identity, IntPtr error)
        {
            handle = Add(new Token { Label = System.Text.Encoding.UTF8.GetString(identity), Kind = IdentityType.Publisher });
            return Ok(error);
        }

        internal bool CloseHandle(ref IntPtr handle, IntPtr error) { Close(ref handle); return Ok(error); }
        internal bool CloseSession(ref IntPtr handle, IntPtr error) { Close(ref handle); return Ok(error); }
        internal bool TryRefreshHandle(ref IntPtr handle, IntPtr error) { Close(ref handle); return Ok(error); }
        internal bool TryRelease(ref IntPtr handle, IntPtr token, IntPtr error) { Close(ref handle); return Ok(error); }
        internal bool TryDispose(ref IntPtr handle, IntPtr token, IntPtr error) { Close(ref handle); return Ok(error); }

        internal bool OpenSession(out IntPtr handle, IntPtr host, IntPtr product, string server, string user, string password, IntPtr properties, IntPtr error)
        {
            handle = IntPtr.Zero;
            return Result(error, ErrorCode.Err_PlatformNotEnabled, "File upload is not offered by this update server");
        }

        /// <summary>Client and server speak the same format here: the conversion copies.</summary>
        internal byte[] Convert(IntPtr product, byte[] input)
        {
            return input == null ? null : (byte[])input.Clone();
        }

        /// <summary>
        /// Posts a request to the product's notification server and reads the statuses of the answer into the status list.
        /// An answer with error statuses raises ServerErrorResponseException, a failed request ServerResponseException (from HttpComm).
        /// </summary>
        internal List<string> Post(Product product, string path, List<string> request, IntPtr statuses, IntPtr error)
        {
            byte[] answer = new HttpComm(product.Server.TrimEnd('/') + path).Post(System.Text.Encoding.UTF8.GetBytes(string.Join("\n", request)));
            List<string> lines = new List<string>(System.Text.Encoding.UTF8.GetString(answer).Split('\n'));
            StatusList list = Get<StatusList>(statuses);
            bool accepted = true;
            foreach (string line in lines)
            {
                if (!line.StartsWith("Status=", StringComparison.Ordinal)) continue;
                string[] parts = line.Substring(7).Split(new[] { ';' }, 2);
                MessageStatusCode code = (MessageStatusCode)int.Parse(parts[0]);
                if (list != null) list.Items.Add(new StatusInformation(code, parts.Length > 1 ? parts[1] : string.Empty));
                accepted &= code == MessageStatusCode.Success;
            }
            if (!accepted)
            {
                Result(error, ErrorCode.Err_ServerErrorResponse);
                throw new ServerErrorResponseException(EnumDescriptions.GetEnumDescription(ErrorCode.Err_ServerErrorResponse), list == null ? null : list.Items);
            }
            Ok(error);
            return lines;
        }
    }
}
