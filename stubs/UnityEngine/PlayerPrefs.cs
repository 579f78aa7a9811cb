// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key-value store kept in a plain file (one `type<TAB>key<TAB>value` line each) so values survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string p;
        static Dictionary<string, object> data;

        // the prefs file: $PLAYERPREFS_PATH, else player.prefs next to the program; setting it drops the cache
        public static string path
        {
            get => p ??= Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string e && e != "" ? e : Path.Combine(AppContext.BaseDirectory, "player.prefs");
            set { p = value; data = null; }
        }

        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (!File.Exists(path)) return data;
                foreach (var line in File.ReadAllLines(path))
                {
                    var f = line.Split('\t');
                    if (f.Length != 3) continue;
                    string k = Unescape(f[1]), v = Unescape(f[2]);
                    data[k] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
                }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { D[key] = v; Save(); }
        static T Get<T>(string key, T def) => D.TryGetValue(key, out var v) && v is T t ? t : def;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteAll() { D.Clear(); Save(); }

        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, D.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        // drops the cache so the next call reads the file again
        internal static void EngineReset() => data = null;
    }
}
