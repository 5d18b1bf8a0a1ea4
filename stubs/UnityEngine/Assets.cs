// Stand-in for the Unity engine's asset and save services: Resources (text files, and the blank
// placeholder files of the art and sound, read under a Resources folder; prefabs the host hands
// in), TextAsset, Sprite and PlayerPrefs (kept in a plain text file, so they survive a restart).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static void Begin(string path)
        {
            root = path;
            loaded.Clear();
            prefabs.Clear();
        }

        /// <summary>A prefab built by the host, loaded under the given path.</summary>
        public static void AddPrefab(string path, GameObject prefab) { prefabs[path] = Engine.MakePrefab(prefab); }

        /// <summary>The asset at a path under Resources, without extension; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : (T)Asset(typeof(T), file);
        }

        /// <summary>Every asset of the type in a folder under Resources.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)Asset(typeof(T), f)).ToArray();
        }

        static Object Asset(Type type, string file)
        {
            string key = type.Name + ":" + file;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            if (asset is TextAsset text) text.text = File.ReadAllText(file);
            return loaded[key] = asset;
        }
    }

    public static class PlayerPrefs
    {
        static string file;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Begin(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        /// <summary>Writes every key to the file.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
