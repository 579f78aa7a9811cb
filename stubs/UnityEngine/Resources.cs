// Stand-in for Unity's UnityEngine.Resources and TextAsset: objects the host registers by path, else data files under Resources/ next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var o) && o != null && type.IsInstanceOfType(o)) return o;
            // Only registered objects and TextAssets read from files are found, unlike Unity,
            // which loads any asset type from Resources.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (var f in new[] { b + ".bytes", b + ".txt", b })
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            return null;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }
}
