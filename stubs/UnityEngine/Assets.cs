// Stands in for the Unity engine's assets: TextAsset and Resources (text from the Resources folder, blank
// placeholders for art), and AssetBundle, AssetBundleManifest, Caching, Hash128.
//
// AssetBundle format served by the download stand-in: a bundle file is a UTF-8 JSON object mapping each
// asset name to its text, e.g. {"key":"abc"} for the "tablekey" bundle. The manifest bundle (the one the
// code fetches as "AssetBundle") holds one asset named "AssetBundleManifest" whose text has a line per
// bundle: "<bundleName> <hash as 32 hex digits>", e.g. "tablekey 0000000000000000000000000000002a".
// A bundle fetched with a hash is cached under <persistentDataPath>/UnityCache/<name>_<hash>, so
// Caching.IsVersionCached(name, hash) is true for it afterwards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public float length => 0f;
    }

    public class AnimationClip : Object
    {
        public float length => 0f;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> s_loaded = new();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        // A TextAsset from <program folder>/Resources/<path>.txt (.bytes, .json); anything else is a
        // blank placeholder of the asked type, named after the path's last part.
        public static Object Load(string path, Type type)
        {
            if (s_loaded.TryGetValue((type, path), out Object cached) && cached) return cached;
            Object asset = null;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = new[] { ".txt", ".bytes", ".json" }
                    .Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)).FirstOrDefault(File.Exists);
                if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
            }
            if (asset == null && type != typeof(TextAsset)) asset = Placeholder(type);
            if (asset == null) return null;
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            s_loaded[(type, path)] = asset;
            return asset;
        }

        internal static Object Placeholder(Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject("", false);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject("", false).AddComponent(type);
            return (Object)Activator.CreateInstance(type, true);
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        internal static void ResetAll() => s_loaded.Clear();
    }

    public struct Hash128
    {
        readonly uint _u0, _u1, _u2, _u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { _u0 = u32_0; _u1 = u32_1; _u2 = u32_2; _u3 = u32_3; }

        internal static Hash128 Parse(string hashString)
        {
            string h = (hashString ?? "").Trim().PadLeft(32, '0');
            uint Part(int i) => Convert.ToUInt32(h.Substring(i * 8, 8), 16);
            return new Hash128(Part(0), Part(1), Part(2), Part(3));
        }

        public override string ToString() => $"{_u0:x8}{_u1:x8}{_u2:x8}{_u3:x8}";
        public static bool operator ==(Hash128 a, Hash128 b) => a.ToString() == b.ToString();
        public static bool operator !=(Hash128 a, Hash128 b) => !(a == b);
        public override bool Equals(object o) => o is Hash128 h && h == this;
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public static class Caching
    {
        public static bool ready => true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;

        internal static string PathOf(string name, Hash128 hash)
        {
            string dir = Path.Combine(Application.persistentDataPath, "UnityCache");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name + "_" + hash);
        }

        // The bundle name (or URL: its file name is taken) with this hash was downloaded before.
        public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(PathOf(BundleName(url), hash));

        internal static string BundleName(string url)
        {
            string path = url.Split('?')[0];
            return path.Substring(path.LastIndexOf('/') + 1);
        }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, string> _assets;
        bool _unloaded;

        AssetBundle(Dictionary<string, string> assets) { _assets = new Dictionary<string, string>(assets, StringComparer.OrdinalIgnoreCase); }

        // The bundle's bytes as the download stand-in serves them (see the top of this file); null if not a bundle.
        internal static AssetBundle FromBytes(byte[] data)
        {
            try { return new AssetBundle(JsonSerializer.Deserialize<Dictionary<string, string>>(data)); }
            catch (Exception) { return null; }
        }

        public bool Contains(string name) => !_unloaded && _assets.ContainsKey(name);

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!Contains(name)) return null;
            string text = _assets[name];
            Object asset;
            if (typeof(T) == typeof(AssetBundleManifest)) asset = AssetBundleManifest.Parse(text);
            else if (typeof(T).IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(text);
            else asset = Resources.Placeholder(typeof(T));
            asset.name = name;
            return (T)asset;
        }

        public void Unload(bool unloadAllLoadedObjects) => _unloaded = true;
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> _bundles = new Dictionary<string, Hash128>();

        internal static AssetBundleManifest Parse(string text)
        {
            var m = new AssetBundleManifest();
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2) m._bundles[parts[0]] = Hash128.Parse(parts[1]);
            }
            return m;
        }

        public string[] GetAllAssetBundles() => _bundles.Keys.ToArray();

        public Hash128 GetAssetBundleHash(string assetBundleName) => _bundles.TryGetValue(assetBundleName, out Hash128 h) ? h : default;
    }
}
