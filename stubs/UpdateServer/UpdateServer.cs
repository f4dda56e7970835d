// Stand-in for the software update (notification) server that the JalraNia connect client (010) reaches: a small HTTP
// server on 127.0.0.1 that answers from its own store of products, update notifications, files, profiles and statuses.
// Runs and tests point the client at it through the registry value ServerURL (Software\JaldeMex\Software Update).
//   POST /notifications  "key=value" lines (ProductCode, Version, Language, ...) -> "Status=code;text" lines, then one block
//                        of "key=value" lines per notification of that product version (blank line between blocks);
//                        unknown product code, version or language -> Status 3001, 3003 or 3005.
//   GET  /files/<name>   a file of the store (byte ranges "bytes=a-b", "bytes=a-", "bytes=-n" answered with 206).
//   POST /profile        "Group=<g>" (the group is replaced) and "Item=<g>\t<name>\t<value>" lines for ProductCode.
//   POST /status         a status message of a notification (answered Status=0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SoftwareUpdateServer
{
    public sealed class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, HashSet<string>>> products = new Dictionary<string, Dictionary<string, HashSet<string>>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Dictionary<string, string>> notifications = new List<Dictionary<string, string>>();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> profiles = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Starts the server on a free port of 127.0.0.1.</summary>
        public UpdateServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>Address of the server, the value to give ServerURL.</summary>
        public string Url { get; private set; }

        /// <summary>Pause after each 64 KB of a file sent, to make downloads last.</summary>
        public int ChunkDelayMilliseconds { get; set; }

        /// <summary>Makes a product version known, in the given languages (LCIDs).</summary>
        public void AddProduct(string code, string version, params string[] languages)
        {
            lock (products)
            {
                if (!products.ContainsKey(code)) products[code] = new Dictionary<string, HashSet<string>>();
                products[code][version] = new HashSet<string>(languages);
            }
        }

        /// <summary>Adds an update of a product version offering a file; returns its fields, which the caller may change.</summary>
        public Dictionary<string, string> AddUpdate(string code, string version, string id, string fileName, byte[] content)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                { "ID", id }, { "Title", "Update " + id }, { "ProductCode", code }, { "ProductName", code }, { "ProductDisplayName", code },
                { "ProductVersion", version }, { "PackageType", "1" }, { "Severity", "C" }, { "SecurityType", "Signed" },
                { "AvailabilityDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "DownloadURL", Url + "/files/" + fileName },
                { "DownloadSize", content.Length.ToString() }
            };
            lock (products)
            {
                files[fileName] = content;
                notifications.Add(fields);
            }
            return fields;
        }

        /// <summary>Profile groups received for a product code (empty when none).</summary>
        public Dictionary<string, Dictionary<string, string>> Profile(string code)
        {
            lock (products) return profiles.TryGetValue(code, out var groups) ? groups : new Dictionary<string, Dictionary<string, string>>();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/files/") && context.Request.HttpMethod == "GET")
                {
                    SendFile(context, path.Substring(7));
                    return;
                }
                List<string> request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd().Split('\n').ToList();
                string answer;
                lock (products)
                {
                    switch (path)
                    {
                        case "/notifications": answer = Notifications(request); break;
                        case "/profile": answer = StoreProfile(request); break;
                        case "/status": answer = "Status=0"; break;
                        default: response.StatusCode = 404; answer = string.Empty; break;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException)
            {
                // The client went away (a stopped download).
            }
            finally
            {
                try { response.Close(); } catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException) { }
            }
        }

        private static string Value(List<string> lines, string key)
        {
            string line = lines.FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? string.Empty : line.Substring(key.Length + 1);
        }

        private string Notifications(List<string> request)
        {
            string code = Value(request, "ProductCode"), version = Value(request, "Version"), language = Value(request, "Language");
            if (!products.TryGetValue(code, out var versions)) return "Status=3001;Invalid product code";
            if (!versions.TryGetValue(version, out var languages)) return "Status=3003;Invalid product version";
            if (language.Length > 0 && !languages.Contains(language)) return "Status=3005;Invalid language code";
            StringBuilder answer = new StringBuilder("Status=0\n");
            foreach (var fields in notifications.Where(n => string.Equals(n["ProductCode"], code, StringComparison.OrdinalIgnoreCase) && n["ProductVersion"] == version))
            {
                answer.Append('\n');
                foreach (var field in fields) answer.Append(field.Key).Append('=').Append(field.Value).Append('\n');
            }
            return answer.ToString();
        }

        private string StoreProfile(List<string> request)
        {
            string code = Value(request, "ProductCode");
            if (!profiles.TryGetValue(code, out var groups)) profiles[code] = groups = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in request)
            {
                if (line.StartsWith("Group=")) groups[line.Substring(6)] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (!line.StartsWith("Item=")) continue;
                string[] item = line.Substring(5).Split(new[] { '\t' }, 3);
                if (!groups.ContainsKey(item[0])) groups[item[0]] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                groups[item[0]][item[1]] = item[2];
            }
            return "Status=0";
        }

        private void SendFile(HttpListenerContext context, string name)
        {
            byte[] content;
            lock (products) files.TryGetValue(name, out content);
            HttpListenerResponse response = context.Response;
            if (content == null)
            {
                response.StatusCode = 404;
                return;
            }
            long from = 0, to = content.Length - 1;
            string range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                string[] bounds = range.Substring(6).Split('-');
                if (bounds[0].Length == 0) from = Math.Max(0, content.Length - long.Parse(bounds[1]));
                else
                {
                    from = long.Parse(bounds[0]);
                    if (bounds[1].Length > 0) to = Math.Min(to, long.Parse(bounds[1]));
                }
                response.StatusCode = 206;
            }
            response.ContentLength64 = to - from + 1;
            for (long at = from; at <= to; at += 65536)
            {
                response.OutputStream.Write(content, (int)at, (int)Math.Min(65536, to - at + 1));
                if (ChunkDelayMilliseconds > 0) Thread.Sleep(ChunkDelayMilliseconds);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
