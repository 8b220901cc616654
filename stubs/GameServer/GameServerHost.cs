// Stand-in for the game's server (plain, in memory, on loopback): packet routes, zlib, test hooks, Socket.IO hand-off.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public partial class GameServerHost
    {
        private const int Hang = -1;

        private readonly Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>>> _routes =
            new Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>>>();
        private readonly Dictionary<string, Queue<(int Status, string Body, bool Plain)>> _faults = new Dictionary<string, Queue<(int Status, string Body, bool Plain)>>();
        private readonly object _lock = new object();
        private WebApplication _app;

        public string Url { get; private set; }

        // Shared player state keyed by userId, fields as NET_COMMON_PlayerData names them.
        public Dictionary<long, Dictionary<string, object>> Players { get; } = new Dictionary<long, Dictionary<string, object>>();

        public GameServerHost()
        {
            AddBaseRoutes();
            AddLoginRoutes();
            AddShopRoutes();
        }

        partial void AddLoginRoutes();
        partial void AddShopRoutes();
        partial void AcceptSocketIo(WebSocket socket, string query);

        public static GameServerHost Start()
        {
            var host = new GameServerHost();
            // No config file watchers: tests start many servers, and each watcher holds an inotify instance.
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new[] { "--hostBuilder:reloadConfigOnChange=false" });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, 0));
            host._app = builder.Build();
            host._app.UseWebSockets();
            host._app.Run(host.Serve);
            host._app.Start();
            host.Url = host._app.Urls.First().TrimEnd('/') + "/";
            return host;
        }

        public void Stop()
        {
            _app.StopAsync().Wait();
            _app.DisposeAsync().AsTask().Wait();
        }

        // Registers the POST route of a packet URL; slashes around it do not matter.
        public void Handle(string url, Func<Dictionary<string, object>, Dictionary<string, object>> handler)
        {
            lock (_lock)
            {
                _routes[url.Trim('/')] = handler;
            }
        }

        // The next request to url answers this status and body instead of its route; status 0 drops the connection.
        // Each call covers one request. plain: the body is never zipped, as a gateway's error page in front of the server.
        public void FailNext(string url, int status, string body, bool plain = false)
        {
            Enqueue(url, status, body, plain);
        }

        // The next request to url gets no answer until the client gives up. Each call covers one request.
        public void HangNext(string url)
        {
            Enqueue(url, Hang, null, false);
        }

        private void Enqueue(string url, int status, string body, bool plain)
        {
            lock (_lock)
            {
                string key = url.Trim('/');
                if (!_faults.ContainsKey(key))
                {
                    _faults[key] = new Queue<(int Status, string Body, bool Plain)>();
                }
                _faults[key].Enqueue((status, body, plain));
            }
        }

        private async Task Serve(HttpContext context)
        {
            string path = context.Request.Path.Value.Trim('/');
            if (context.WebSockets.IsWebSocketRequest && path.StartsWith("socket.io"))
            {
                WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
                AcceptSocketIo(socket, context.Request.QueryString.Value);
                while (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseSent)
                {
                    await Task.Delay(50);
                }
                return;
            }

            var body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            byte[] data = body.ToArray();
            bool zipped = data.Length > 0 && data[0] == 0x78;

            (int Status, string Body, bool Plain)? fault = null;
            Func<Dictionary<string, object>, Dictionary<string, object>> handler;
            lock (_lock)
            {
                Queue<(int Status, string Body, bool Plain)> faults;
                if (_faults.TryGetValue(path, out faults) && faults.Count > 0)
                {
                    fault = faults.Dequeue();
                }
                _routes.TryGetValue(path, out handler);
            }

            if (fault.HasValue && fault.Value.Status == Hang)
            {
                try
                {
                    await Task.Delay(Timeout.Infinite, context.RequestAborted);
                }
                catch (OperationCanceledException)
                {
                }
                return;
            }
            if (fault.HasValue && fault.Value.Status == 0)
            {
                context.Abort();
                return;
            }
            if (fault.HasValue)
            {
                await Reply(context, fault.Value.Status, fault.Value.Body ?? string.Empty, zipped && !fault.Value.Plain);
                return;
            }

            if (context.Request.Method == "PUT" && path.StartsWith("profile"))
            {
                await Reply(context, 200, StoreProfileImage(path, data), false);
                return;
            }
            if (context.Request.Method != "POST" || handler == null)
            {
                await Reply(context, 404, "{\"code\":404,\"message\":\"no route " + path + "\"}", zipped);
                return;
            }

            string reply;
            try
            {
                string text = Encoding.UTF8.GetString(zipped ? Inflate(data) : data);
                var request = Decode(text.Length == 0 ? "{}" : text) as Dictionary<string, object> ?? new Dictionary<string, object>();
                string session = context.Request.Headers["sessionid"];
                if (!string.IsNullOrEmpty(session))
                {
                    request["__session"] = session;
                }
                lock (_lock)
                {
                    reply = Encode(handler(request));
                }
            }
            catch (Exception e)
            {
                await Reply(context, 500, Encode(new Dictionary<string, object> { { "code", 500 }, { "message", e.Message } }), zipped);
                return;
            }
            await Reply(context, 200, reply, zipped);
        }

        private static async Task Reply(HttpContext context, int status, string text, bool zipped)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            if (zipped)
            {
                var output = new MemoryStream();
                using (var zlib = new ZLibStream(output, CompressionLevel.Fastest, true))
                {
                    zlib.Write(data, 0, data.Length);
                }
                data = output.ToArray();
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.Body.WriteAsync(data, 0, data.Length);
        }

        private static byte[] Inflate(byte[] data)
        {
            var output = new MemoryStream();
            using (var zlib = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
            {
                zlib.CopyTo(output);
            }
            return output.ToArray();
        }

        // JSON text to the MiniJSON shapes: Dictionary<string, object>, List<object>, long, double, string, bool, null.
        public static object Decode(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Encode(object value)
        {
            return JsonSerializer.Serialize(value);
        }
    }
}
