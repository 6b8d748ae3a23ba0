// Stand-in for Unity's engine: Resources and TextAsset. Text data is read from
// <AppContext.BaseDirectory>/Resources/<path>.<any extension>; sprites, clips, prefabs and the like are not
// there and load as null, unless the host registered one (EngineHost.RegisterAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads files named path plus any extension from a Resources folder beside the app as
    /// TextAssets, cached by path; other types come only from assets in s_assets.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
        public byte[] bytes => m_bytes;
        public string text => Encoding.UTF8.GetString(m_bytes);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> s_loaded = new Dictionary<string, TextAsset>();
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (s_assets.TryGetValue(path, out var asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (s_loaded.TryGetValue(path, out var cached)) return cached;
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            return s_loaded[path] = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        // Every asset in the folder <path> (or the asset at <path> itself).
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var dir = Path.Combine(Root, path);
            var list = new List<Object>();
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var o = Load((path.Length > 0 ? path + "/" : "") + Path.GetFileNameWithoutExtension(f), systemTypeInstance);
                    if (o != null && !list.Contains(o)) list.Add(o);
                }
            else if (Load(path, systemTypeInstance) is Object one) list.Add(one);
            return list.ToArray();
        }

        /// <summary>
        /// Frees nothing here and returns a new AsyncOperation, unlike Unity, which unloads
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
