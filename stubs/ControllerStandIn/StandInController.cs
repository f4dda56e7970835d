// Stand-in for an IP controller (homeLYnk, spaceLYnk, fellerLYnk): the REST interface that stubs/IO.Swagger
// calls, served over plain HTTP on 127.0.0.1 at a free port (BasePath). It is made as a controller out of the box
// of a given type: device/info answers its brand, firmware and MAC, device/config/api its factory API configuration,
// device/datetime its clock until one is set. Else it keeps what it is sent and returns it:
// - PUT <setting> keeps the body, GET <setting> returns it (404 until set);
// - the lists (group addresses, schedulers, their events, holidays, users, apps): GET returns the list,
//   POST of one item adds it (201, with an Id when it has none), POST of an array replaces the list (200),
//   PUT <list>/<key> replaces the item whose Address or Id is key (404 if none);
// - POST device/factoryreset empties every list but the apps (the installed software) and puts its factory
//   settings back (identity, API configuration); after it and after POST device/reboot the controller is away for
//   a second (its port takes no connection), then back;
// - a request without the admin password (Basic authentication) is refused with 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ControllerStandIn
{
    public sealed class StandInController : IDisposable
    {
        private static readonly Regex ListPath = new Regex(@"^(knx/grp|scheduler|scheduler/holiday|scheduler/\d+/event|user|apps)$");

        private readonly Dictionary<string, JToken> store = new Dictionary<string, JToken>();
        private readonly Dictionary<string, JToken> factory;
        private readonly HttpListener listener = new HttpListener();
        private readonly string authorization;
        private int nextId = 1;
        private bool disposed;

        // A controller out of the box: its brand as device/info names it (e.g. "homeLYnk", "spaceLYnk", "fellerLYnk"),
        // its firmware (e.g. "2.5.0") and its MAC address.
        public StandInController(string brand, string firmware, string mac, string password = "admin")
        {
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:" + password));
            factory = new Dictionary<string, JToken>
            {
                ["device/info"] = new JObject { ["Brand"] = brand, ["Firmware"] = firmware, ["Mac"] = mac },
                ["device/config/api"] = new JObject { ["AdvancedMode"] = false, ["TouchMenuDebug"] = false, ["TransferGroupAddresses"] = false }
            };
            FactoryReset();

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            BasePath = $"http://127.0.0.1:{port}/api";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        // The base path to give the client, e.g. http://127.0.0.1:40123/api
        public string BasePath { get; }

        // What the controller holds at a setting or list path (e.g. "network/lan", "knx/grp"), or null.
        public JToken Get(string path)
        {
            lock (store)
                return store.TryGetValue(path, out var value) ? value.DeepClone() : null;
        }

        public void Dispose()
        {
            lock (store)
            {
                disposed = true;
                listener.Close();
            }
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // closed
                }

                var response = context.Response;
                var restarting = false;
                try
                {
                    int status;
                    JToken answer;
                    if (context.Request.Headers["Authorization"] != authorization)
                    {
                        status = 401;
                        answer = null;
                    }
                    else
                    {
                        string body;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                            body = reader.ReadToEnd();
                        lock (store)
                            status = Answer(context.Request.HttpMethod, context.Request.RawUrl,
                                body.Length == 0 ? null : JToken.Parse(body), out answer);
                        restarting = context.Request.HttpMethod == "POST" &&
                                     Regex.IsMatch(context.Request.RawUrl, "/device/(factoryreset|reboot)");
                    }

                    response.StatusCode = status;
                    var bytes = Encoding.UTF8.GetBytes(answer?.ToString() ?? string.Empty);
                    response.ContentType = "application/json";
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    response.StatusCode = 500;
                    response.StatusDescription = e.GetType().Name;
                }
                finally
                {
                    response.Close();
                }

                if (restarting)
                {
                    await Task.Delay(100);
                    listener.Stop();
                    await Task.Delay(1000);
                    lock (store)
                    {
                        if (disposed)
                            return;
                        listener.Start();
                    }
                }
            }
        }

        private int Answer(string method, string rawUrl, JToken body, out JToken answer)
        {
            answer = null;
            var segments = rawUrl.Split('?')[0].Trim('/').Split('/').Skip(1).Select(Uri.UnescapeDataString).ToList();
            var path = string.Join("/", segments);

            if (ListPath.IsMatch(path))
            {
                var list = store.TryGetValue(path, out var held) ? (JArray) held : new JArray();
                store[path] = list;
                switch (method)
                {
                    case "GET":
                        answer = list;
                        return 200;
                    case "POST" when body is JArray items:
                        store[path] = items;
                        return 200;
                    case "POST" when body is JObject item:
                        if (item.Properties().All(p => !p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase)))
                            item["Id"] = nextId++;
                        list.Add(item);
                        answer = item;
                        return 201;
                }
                return 405;
            }

            var listPath = string.Join("/", segments.Take(segments.Count - 1));
            if (method == "PUT" && ListPath.IsMatch(listPath) && body != null)
            {
                var key = segments.Last();
                var list = store.TryGetValue(listPath, out var held) ? (JArray) held : new JArray();
                var old = list.OfType<JObject>().FirstOrDefault(o => o.Properties().Any(p =>
                    (p.Name.Equals("Address", StringComparison.OrdinalIgnoreCase) ||
                     p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase)) && p.Value.ToString() == key));
                if (old == null)
                    return 404;
                old.Replace(body);
                answer = body;
                return 200;
            }

            switch (method)
            {
                case "GET" when path == "device/datetime" && !store.ContainsKey(path):
                    answer = new JObject { ["Datetime"] = DateTime.Now };
                    return 200;
                case "GET":
                    answer = store.TryGetValue(path, out var value) ? value : null;
                    return answer == null ? 404 : 200;
                case "PUT" when body != null:
                    store[path] = body;
                    answer = body;
                    return 200;
                case "POST" when path == "device/factoryreset":
                    FactoryReset();
                    return 200;
                case "POST" when path == "device/reboot":
                    return 200;
            }
            return 404;
        }

        private void FactoryReset()
        {
            foreach (var list in store.Keys.Where(k => ListPath.IsMatch(k) && k != "apps").ToList())
                store.Remove(list);
            foreach (var setting in factory)
                store[setting.Key] = setting.Value.DeepClone();
        }
    }
}
