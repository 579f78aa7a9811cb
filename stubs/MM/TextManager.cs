// Stand-in for the maker's MM.Managers.TextManager (and ELLEDEX.Managers.TextManager): texts by key from Resources "Strings".
using System.Collections.Generic;
using UnityEngine;

namespace MM.Managers
{
	public class TextManager
	{
		static Dictionary<string, string> texts;

		// Lines "key=value"; "\n" in a value is a newline; lines starting with # are comments.
		static Dictionary<string, string> Load()
		{
			var d = new Dictionary<string, string>();
			TextAsset a = Resources.Load<TextAsset>("Strings");
			if (a == null) { Debug.LogWarning("TextManager: no Strings resource"); return d; }
			foreach (string raw in a.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq <= 0) continue;
				d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			return d;
		}

		public static string GetText(string key)
		{
			texts ??= Load();
			return key != null && texts.TryGetValue(key, out string v) ? v : key;
		}

		internal static void EngineReset() => texts = null;
	}
}

namespace ELLEDEX.Managers
{
	public class TextManager : MM.Managers.TextManager { }
}
