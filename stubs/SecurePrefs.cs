// Stand-in for the maker's SecurePrefs, the prefs wrapper the game saves through: a plain pass-through to PlayerPrefs.
using UnityEngine;

public static class SecurePrefs
{
	public static int GetInt(string key, int def = 0) => PlayerPrefs.GetInt(key, def);
	public static void SetInt(string key, int v) => PlayerPrefs.SetInt(key, v);
	public static float GetFloat(string key, float def = 0f) => PlayerPrefs.GetFloat(key, def);
	public static void SetFloat(string key, float v) => PlayerPrefs.SetFloat(key, v);
	public static string GetString(string key, string def = "") => PlayerPrefs.GetString(key, def);
	public static void SetString(string key, string v) => PlayerPrefs.SetString(key, v);
}
