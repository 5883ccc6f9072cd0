// Stands in for the Unity engine's WWW, WWWForm and UnityEngine.Networking (UnityWebRequest) over HttpClient:
// the request runs on a background task and isDone flips when it ends; no automatic decompression. The setting
// UNITY_WEB_HOSTS ("host=address:port,...") sends a request for a listed host to that address, over plain HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One HTTP exchange (or a file:// read). Response header keys are upper-cased, as Unity's WWW gives them.
    internal sealed class WebCall
    {
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler
        {
            AutomaticDecompression = System.Net.DecompressionMethods.None,
            UseCookies = false,
        }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;

        public bool isDone => _done;
        public long responseCode;
        public string error;
        public byte[] bytes = new byte[0];
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        // finished runs on the background task once the response is in, before isDone flips.
        public WebCall(string url, HttpMethod method, Dictionary<string, string> requestHeaders, HttpContent content, Action<WebCall> finished = null)
        {
            Interlocked.Increment(ref PlayerLoop.webRequestsInFlight);
            Task.Run(() => RunAsync(url, method, requestHeaders, content, finished));
        }

        async Task RunAsync(string url, HttpMethod method, Dictionary<string, string> requestHeaders, HttpContent content, Action<WebCall> finished)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(5).TrimStart('/');
                    if (!OperatingSystem.IsWindows()) path = "/" + path;
                    if (File.Exists(path)) { bytes = File.ReadAllBytes(path); responseCode = 200; }
                    else error = "Couldn't open file " + path;
                    return;
                }
                using var request = new HttpRequestMessage(method, MapHost(url)) { Content = content };
                foreach (var h in requestHeaders)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && content != null)
                    {
                        content.Headers.Remove(h.Key);
                        content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using HttpResponseMessage response = await s_client.SendAsync(request, _cancel.Token);
                bytes = await response.Content.ReadAsByteArrayAsync();
                responseCode = (int)response.StatusCode;
                headers["STATUS"] = "HTTP/" + response.Version + " " + responseCode + " " + response.ReasonPhrase;
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                if (responseCode >= 400) error = responseCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) { error = "Request aborted"; }
            catch (HttpRequestException e) when (e.InnerException is SocketException) { error = "couldn't connect to host"; }
            catch (Exception e) { error = e.Message; }
            finally
            {
                try { finished?.Invoke(this); } catch (Exception e) { error ??= e.Message; }
                _done = true;
                Interlocked.Decrement(ref PlayerLoop.webRequestsInFlight);
            }
        }

        public void Abort() => _cancel.Cancel();

        // The address UNITY_WEB_HOSTS gives the URL's host, with the URL's path and query; else the URL itself.
        static string MapHost(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_WEB_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + pair[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebCall _call;

        public WWW(string url) { _call = new WebCall(url, HttpMethod.Get, new Dictionary<string, string>(), null); }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var content = new ByteArrayContent(postData ?? new byte[0]);
            content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            _call = new WebCall(url, postData == null ? HttpMethod.Get : HttpMethod.Post, headers ?? new Dictionary<string, string>(), postData == null ? null : content);
        }

        public WWW(string url, WWWForm form) { _call = new WebCall(url, HttpMethod.Post, new Dictionary<string, string>(), form.ToContent()); }

        public override bool keepWaiting => !_call.isDone;
        public bool isDone => _call.isDone;
        /// <summary>
        /// Only 0 until the call ends and 1 after it, where Unity's WWW reports fractional progress
        /// while the download runs.
        /// </summary>
        public float progress => _call.isDone ? 1f : 0f;
        public string error => _call.error;
        public byte[] bytes => _call.bytes;
        public string text => Encoding.UTF8.GetString(_call.bytes);
        public Dictionary<string, string> responseHeaders => new Dictionary<string, string>(_call.headers);
        public Texture2D texture => new Texture2D();
        public void Dispose() => _call.Abort();
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mimeType)> _fields = new();

        public void AddField(string fieldName, string value) => _fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            _fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        // multipart/form-data when it holds binary data, else application/x-www-form-urlencoded.
        internal HttpContent ToContent()
        {
            if (_fields.All(f => f.fileName == null))
                return new FormUrlEncodedContent(_fields.Select(f => new KeyValuePair<string, string>(f.name, Encoding.UTF8.GetString(f.data))));
            var multipart = new MultipartFormDataContent();
            foreach (var f in _fields)
            {
                var part = new ByteArrayContent(f.data);
                if (f.fileName == null) multipart.Add(part, f.name);
                else
                {
                    part.Headers.TryAddWithoutValidation("Content-Type", f.mimeType);
                    multipart.Add(part, f.name, f.fileName);
                }
            }
            return multipart;
        }
    }
}

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(byte[] data) { sectionData = data; }
        public MultipartFormDataSection(string name, byte[] data) { sectionName = name; sectionData = data; }
        public string sectionName { get; }
        public byte[] sectionData { get; }
    }

    public class DownloadHandler
    {
        internal WebCall call;
        public byte[] data => call?.bytes;
        public string text => call == null ? null : Encoding.UTF8.GetString(call.bytes);
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        internal AssetBundle bundle;
        public AssetBundle assetBundle => bundle;
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string _url;
        readonly HttpMethod _method;
        readonly HttpContent _content;
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        Hash128? _hash;
        WebCall _call;
        AsyncOperation _op;

        UnityWebRequest(string url, HttpMethod method, HttpContent content, DownloadHandler handler)
        {
            _url = url;
            _method = method;
            _content = content;
            downloadHandler = handler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, HttpMethod.Get, null, new DownloadHandler());

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var multipart = new MultipartFormDataContent();
            foreach (IMultipartFormSection s in multipartFormSections)
                if (s.sectionName == null) multipart.Add(new ByteArrayContent(s.sectionData));
                else multipart.Add(new ByteArrayContent(s.sectionData), s.sectionName);
            return new UnityWebRequest(uri, HttpMethod.Post, multipart, new DownloadHandler());
        }

        /// <summary>
        /// The crc argument is ignored here and in the overload below, where Unity checks a
        /// downloaded bundle against a nonzero CRC and rejects it on a mismatch.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) =>
            new UnityWebRequest(uri, HttpMethod.Get, null, new DownloadHandlerAssetBundle());

        // With a hash the bundle is taken from the cache when it is there, and cached after download.
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) =>
            new UnityWebRequest(uri, HttpMethod.Get, null, new DownloadHandlerAssetBundle()) { _hash = hash };

        public DownloadHandler downloadHandler { get; }
        public string url => _url;
        public bool isDone => _op != null && _op.isDone;
        public bool isError => isDone && _call != null && _call.error != null && _call.responseCode == 0;
        public string error => _call?.error;
        public long responseCode => _call?.responseCode ?? 0;
        public float downloadProgress => isDone ? 1f : 0f;

        public void SetRequestHeader(string name, string value) => _headers[name] = value;

        public string GetResponseHeader(string name) =>
            _call != null && _call.headers.TryGetValue(name.ToUpperInvariant(), out string v) ? v : null;

        public AsyncOperation Send()
        {
            if (_op != null) return _op;
            _op = new AsyncOperation();
            var bundleHandler = downloadHandler as DownloadHandlerAssetBundle;
            string cached = _hash.HasValue ? Caching.PathOf(Caching.BundleName(_url), _hash.Value) : null;
            if (cached != null && File.Exists(cached))
            {
                bundleHandler.bundle = AssetBundle.FromBytes(File.ReadAllBytes(cached));
                _op.isDone = true;
                return _op;
            }
            _call = new WebCall(_url, _method, _headers, _content, call =>
            {
                downloadHandler.call = call;
                if (bundleHandler != null && call.error == null)
                {
                    bundleHandler.bundle = AssetBundle.FromBytes(call.bytes);
                    if (bundleHandler.bundle != null && cached != null) File.WriteAllBytes(cached, call.bytes);
                }
                _op.isDone = true;
            });
            downloadHandler.call = _call;
            return _op;
        }

        public void Abort() => _call?.Abort();

        public void Dispose() => _call?.Abort();
    }
}
