// Stand-in for the game's HTTP servers: JSON POST in, JSON out, routed by port and path. Errors are a status
// >= 400 with {"code":N} (QUADABEX.MainServerErrorCode); no Set-Cookie ever; gzip when the request asks.
// Every route off the login port checks userNo and key first (KeyRequired, InvalidKey, KeyExpired).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using QUADABEX;

namespace Servers
{
    public delegate object Handler(Req req);

    public class ApiError : Exception
    {
        public readonly MainServerErrorCode Code;
        public ApiError(MainServerErrorCode code) : base(code.ToString()) { Code = code; }
    }

    // One JSON request: the body's fields, and the user its userNo and key name (on keyed routes).
    public class Req
    {
        public HttpContext Context;
        public string Path;
        public JsonElement Body;
        public User User;

        public bool Has(string name) => Body.ValueKind == JsonValueKind.Object && Body.TryGetProperty(name, out JsonElement v) && v.ValueKind != JsonValueKind.Null;

        public JsonElement Get(string name) => Has(name) ? Body.GetProperty(name) : default;

        public string Str(string name)
        {
            if (!Has(name)) return null;
            JsonElement v = Body.GetProperty(name);
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }

        public long Long(string name)
        {
            string s = Str(name);
            return long.TryParse(s, out long n) ? n : double.TryParse(s, out double d) ? (long)d : 0;
        }

        public int Int(string name) => (int)Long(name);

        public bool Bool(string name)
        {
            string s = Str(name);
            return s != null && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1");
        }
    }

    public static class Http
    {
        public const int Login = 8181, Billing = 8183, Game = 8184, Replay = 8186, Coupon = 8700;
        // Ports this program hands out itself (in replies), not fixed by the client.
        public const int Assets = 8190, Message = 8191, Matchmaking = 8192;
        // Where the engine stand-in's UNITY_WEB_HOSTS setting sends the notice hosts the client names (NoticeRoutes).
        public const int Notices = 8194;

        class Route { public Handler Handler; public bool Keyed; }

        static readonly Dictionary<(int, string), Route> s_routes = new Dictionary<(int, string), Route>();
        static readonly Dictionary<(int, string), Func<HttpContext, Task>> s_raw = new Dictionary<(int, string), Func<HttpContext, Task>>();
        static readonly HashSet<int> s_ports = new HashSet<int> { Login, Billing, Game, Replay, Coupon };
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };

        public static IEnumerable<int> Ports => s_ports;

        internal static void Clear() { s_routes.Clear(); s_raw.Clear(); }

        // A JSON route. A path ending in "/" takes every path under it (e.g. "replay/download/").
        public static void Add(int port, string path, Handler handler, bool keyed = true)
        {
            s_ports.Add(port);
            s_routes[(port, path)] = new Route { Handler = handler, Keyed = keyed && port != Login };
        }

        // A route that answers the HTTP exchange itself (GET downloads, WebSocket upgrades); path as in Add.
        public static void AddRaw(int port, string path, Func<HttpContext, Task> handler)
        {
            s_ports.Add(port);
            s_raw[(port, path)] = handler;
        }

        static T Find<T>(Dictionary<(int, string), T> table, int port, string path) where T : class
        {
            if (table.TryGetValue((port, path), out T exact)) return exact;
            return table.Where(r => r.Key.Item1 == port && r.Key.Item2.EndsWith("/") && path.StartsWith(r.Key.Item2))
                .OrderByDescending(r => r.Key.Item2.Length).Select(r => r.Value).FirstOrDefault();
        }

        internal static async Task Dispatch(HttpContext ctx)
        {
            int port = ctx.Connection.LocalPort;
            string path = ctx.Request.Path.Value.TrimStart('/');
            Func<HttpContext, Task> raw = Find(s_raw, port, path);
            if (raw != null)
            {
                await raw(ctx);
                return;
            }

            Route route = Find(s_routes, port, path);
            object result;
            int status = 200;
            if (route == null)
            {
                status = 404;
                result = new { code = (int)MainServerErrorCode.UnknownError };
            }
            else
            {
                string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                var req = new Req { Context = ctx, Path = path };
                try
                {
                    req.Body = string.IsNullOrWhiteSpace(body) ? JsonDocument.Parse("{}").RootElement : JsonDocument.Parse(body).RootElement;
                    lock (Store.Lock)
                    {
                        if (route.Keyed) req.User = Store.CheckKey(req);
                        result = route.Handler(req) ?? new { };
                    }
                }
                catch (ApiError e)
                {
                    status = 400;
                    result = new { code = (int)e.Code };
                }
                catch (JsonException)
                {
                    status = 400;
                    result = new { code = (int)MainServerErrorCode.InvalidContentType };
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[Servers] " + path + ": " + e);
                    status = 500;
                    result = new { code = (int)MainServerErrorCode.ServerInternalError };
                }
            }

            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(result, s_json);
            // The client gunzips only replies it reads as success, so error bodies stay plain.
            if (status == 200 && ctx.Request.Headers.AcceptEncoding.ToString().Contains("gzip"))
            {
                var zipped = new MemoryStream();
                using (var gz = new GZipStream(zipped, CompressionLevel.Fastest)) gz.Write(bytes, 0, bytes.Length);
                bytes = zipped.ToArray();
                ctx.Response.Headers.ContentEncoding = "gzip";
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.Body.WriteAsync(bytes);
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
