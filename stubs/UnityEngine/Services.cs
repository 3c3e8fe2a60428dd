// Stand-in for Unity's Resources, JsonUtility, PlayerPrefs, Application and Debug (UnityEngine):
// assets are read from the Resources/ folder beside the program (media are blank placeholders whose
// headers give their sizes), prefs live in memory, the console is the log, no browser opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Only TextAsset, AudioClip and Sprite have file extensions here, so Load of any other
        /// asset type, such as Texture2D, gives null and LoadAll gives an empty array, where Unity
        /// would load the asset.
        /// </summary>
        static string[] Extensions(Type t) =>
            t == typeof(TextAsset) ? new[] { ".json", ".txt" } :
            t == typeof(AudioClip) ? new[] { ".wav" } :
            t == typeof(Sprite) ? new[] { ".png" } : new string[0];

        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in Extensions(typeof(T)))
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return (T)Read(file);
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            var exts = Extensions(typeof(T));
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)Read(f)).ToArray();
        }

        // One asset object per file, as Unity hands back the same asset on every load.
        static Object Read(string file)
        {
            if (loaded.TryGetValue(file, out var asset) && asset != null) return asset;
            byte[] bytes = File.ReadAllBytes(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": asset = new AudioClip(null, WavLength(bytes)); break;
                case ".png":
                    var tex = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
                    tex.name = Path.GetFileNameWithoutExtension(file);
                    asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    break;
                default: asset = new TextAsset(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF')); break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return loaded[file] = asset;
        }

        // PNG: width and height are the first fields of the IHDR chunk, at bytes 16 and 20.
        static int BigEndian(byte[] b, int at) =>
            b.Length < at + 4 ? 0 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        // WAV: seconds = bytes of the data chunk / byte rate of the fmt chunk.
        static float WavLength(byte[] b)
        {
            int byteRate = 0, data = 0;
            for (int at = 12; at + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, at, 4);
                int size = BitConverter.ToInt32(b, at + 4);
                if (id == "fmt " && at + 16 <= b.Length) byteRate = BitConverter.ToInt32(b, at + 16);
                if (id == "data") data = size;
                at += 8 + size + (size & 1);
            }
            return byteRate > 0 ? (float)data / byteRate : 0;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also fills properties and accepts a top-level JSON array, which Unity's
        /// JsonUtility, limited to serializable fields of a plain class or struct, does not.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") =>
            prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        static string dataPath;
        internal static readonly List<string> OpenedUrls = new List<string>();

        // The host may point it elsewhere; by default a folder in this machine's temp directory.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "Games", "persistent");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
            internal set { dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            OpenedUrls.Add(url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
    }
}
