// Stand-in for Unity's UnityEngine.LayerMask and SortingLayer: names read from ProjectSettings/Layers.txt and SortingLayers.txt next to the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    static class ProjectSettingsFile
    {
        // non-empty lines that are not # comments
        internal static IEnumerable<string> Lines(string file)
        {
            string f = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file);
            if (!File.Exists(f)) yield break;
            foreach (var l in File.ReadAllLines(f))
                if (l.Trim() != "" && !l.StartsWith("#")) yield return l.Trim();
        }
    }

    public struct LayerMask
    {
        static string[] names;
        static string[] Names
        {
            get
            {
                if (names != null) return names;
                var n = new string[32];
                foreach (var l in ProjectSettingsFile.Lines("Layers.txt"))
                {
                    int sp = l.IndexOf(' ');
                    if (sp > 0 && int.TryParse(l.Substring(0, sp), out int i) && i >= 0 && i < 32) n[i] = l.Substring(sp + 1).Trim();
                }
                return names = n;
            }
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
    }

    public struct SortingLayer
    {
        static List<string> names;
        static List<string> Names => names ??= new List<string>(ProjectSettingsFile.Lines("SortingLayers.txt"));

        // ids are the layers' indexes in the file (Default first); unknown names give -1
        public static int NameToID(string name) => Names.IndexOf(name);
        public static string IDToName(int id) => id >= 0 && id < Names.Count ? Names[id] : "";
    }
}
