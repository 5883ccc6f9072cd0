// Stand-in for the game's asset download server, in the plainest form the engine stand-in's AssetBundle reads
// (a bundle is a JSON object of asset name → text; the manifest bundle "AssetBundle" lists "<name> <hash>").
// It serves one bundle, "tablekey", whose "key" is the data version: a hash of the tables this program reads,
// which get_user (tableHashKey) and the PvP server check the client's copy against. GET answers the whole
// bundle, or with a Range header a 206 part and Content-Range; the query (?hash=...) is ignored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Servers
{
    public static class AssetRoutes
    {
        const string Root = "bundles/";
        static string s_tableKey;

        public static void Register() => Http.AddRaw(Http.Assets, Root, Serve);

        // The download address version/bundle gives for an OS: every OS gets the same bundles.
        public static string BaseUrl(string osType) => "http://127.0.0.1:" + Http.Assets + "/" + Root + (string.IsNullOrEmpty(osType) ? "any" : osType) + "/";

        public static string TableKey
        {
            get
            {
                if (s_tableKey != null) return s_tableKey;
                using var sha = SHA256.Create();
                var all = new MemoryStream();
                if (Directory.Exists(Tables.Dir))
                    foreach (string f in Directory.GetFiles(Tables.Dir, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(f));
                        all.Write(name, 0, name.Length);
                        byte[] body = File.ReadAllBytes(f);
                        all.Write(body, 0, body.Length);
                    }
                return s_tableKey = Hex(sha.ComputeHash(all.ToArray()), 16);
            }
        }

        static string Hex(byte[] b, int count) => string.Concat(b.Take(count).Select(x => x.ToString("x2")));

        static byte[] Bundle(Dictionary<string, string> assets) => JsonSerializer.SerializeToUtf8Bytes(assets);

        static Dictionary<string, byte[]> Bundles()
        {
            var bundles = new Dictionary<string, byte[]> { ["tablekey"] = Bundle(new Dictionary<string, string> { ["key"] = TableKey }) };
            string manifest = string.Join("\n", bundles.Select(b => b.Key + " " + Hex(SHA256.HashData(b.Value), 16)));
            bundles["AssetBundle"] = Bundle(new Dictionary<string, string> { ["AssetBundleManifest"] = manifest });
            return bundles;
        }

        static async Task Serve(HttpContext ctx)
        {
            string name = ctx.Request.Path.Value.Split('/').Last();
            if (!HttpMethods.IsGet(ctx.Request.Method) || !Bundles().TryGetValue(name, out byte[] data))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            string range = ctx.Request.Headers.Range.ToString();
            if (range.Length > 0)
            {
                // "bytes= 0-1" as the client sends it (note the space); an open end runs to the last byte.
                string[] ends = range.Substring(range.IndexOf('=') + 1).Trim().Split('-');
                long from = long.Parse(ends[0]);
                long to = Math.Min(ends.Length > 1 && ends[1].Trim().Length > 0 ? long.Parse(ends[1]) : data.Length - 1, data.Length - 1);
                ctx.Response.StatusCode = 206;
                ctx.Response.Headers.ContentRange = "bytes " + from + "-" + to + "/" + data.Length;
                data = data.Skip((int)from).Take((int)(to - from + 1)).ToArray();
            }
            ctx.Response.ContentType = "application/octet-stream";
            await ctx.Response.Body.WriteAsync(data);
        }
    }
}
