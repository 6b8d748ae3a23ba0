using System.Collections.Generic;
using System.IO;
using System.Text;
using SelbeRix.Utils.SimpleJSON;
using UnityEngine;

namespace SelbeRix.Utils
{
    /// <summary>
    /// Persistent key/value store split into categories, kept as one JSON file
    /// ({"category":{"key":"value"}}) under Application.persistentDataPath. With encryption on, the
    /// file is written through EncryptScript with its default key (and read back through it).
    /// The file is read lazily on first use, and again on first use after SetEncrypt (which the
    /// game calls once at every start).
    /// </summary>
    public static class DataStorage
    {
        private const string FileName = "datastorage.dat";

        private static bool encrypt;
        private static Dictionary<string, Dictionary<string, string>> data;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        public static void SetEncrypt(bool on)
        {
            encrypt = on;
            data = null;
        }

        public static string GetString(string category, string key, string defaultValue)
        {
            Dictionary<string, string> values;
            string value;
            if (Data.TryGetValue(category, out values) && values.TryGetValue(key, out value))
                return value;
            return defaultValue;
        }

        public static int GetInt(string category, string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetString(category, key, null), out value) ? value : defaultValue;
        }

        /// <summary>Stores the value; flush writes the file now (otherwise at the next flushing write).</summary>
        public static void SetString(string category, string key, string value, bool flush)
        {
            Dictionary<string, string> values;
            if (!Data.TryGetValue(category, out values))
                Data[category] = values = new Dictionary<string, string>();
            values[key] = value;
            if (flush)
                Save();
        }

        private static Dictionary<string, Dictionary<string, string>> Data
        {
            get
            {
                if (data == null)
                    data = Load();
                return data;
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            var result = new Dictionary<string, Dictionary<string, string>>();
            if (!File.Exists(FilePath))
                return result;
            // DecryptByKey leaves text without its marker as it is, so a plain file reads either way.
            string text = EncryptScript.DecryptByKey(File.ReadAllText(FilePath, Encoding.UTF8), EncryptScript.DefaultKey);
            JSONNode root = JSONNode.Parse(text, false);
            if (root == null)
            {
                Debug.LogError("[DataStorage] unreadable file: " + FilePath);
                return result;
            }
            foreach (string category in root.Keys)
            {
                var values = new Dictionary<string, string>();
                foreach (string key in root[category].Keys)
                    values[key] = root[category][key].Value;
                result[category] = values;
            }
            return result;
        }

        private static void Save()
        {
            var sb = new StringBuilder("{");
            foreach (var category in data)
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append(JSONNode.Quote(category.Key)).Append(":{");
                bool first = true;
                foreach (var pair in category.Value)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JSONNode.Quote(pair.Key)).Append(':').Append(JSONNode.Quote(pair.Value));
                }
                sb.Append('}');
            }
            string text = sb.Append('}').ToString();
            if (encrypt)
                File.WriteAllBytes(FilePath, EncryptScript.EncypeDataWithKey(text, EncryptScript.DefaultKey));
            else
                File.WriteAllText(FilePath, text, new UTF8Encoding(false));
        }
    }
}
