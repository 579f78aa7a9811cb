using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as a player at the host would: a fresh world and fresh prefs, the host's
/// scenes and prefabs, and the host's typed commands.</summary>
static class Game
{
	/// <summary>Starts the game up to the home screen; `before` may set saved prefs first (a later run).</summary>
	public static string Start(Action before = null, string prefs = null)
	{
		Engine.Reset();
		Debug.enabled = false;
		if (prefs == null && PlayerPrefs.path.Contains("game-test-")) { File.Delete(PlayerPrefs.path); File.Delete(PlayerPrefs.path + ".cloud"); }
		PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		// The banner's queue is static game state that would otherwise outlive the previous test's world.
		typeof(FishScroll).GetField("queue", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Stack());
		typeof(FishScroll).GetField("actualString", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(FishScroll).GetField("mode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		before?.Invoke();
		var o = new StringWriter();
		Host.Start(o);
		return o.ToString();
	}

	/// <summary>A later run: the first-run flag is off, so Play opens the level selection.</summary>
	public static string StartAgain(Action before = null)
	{
		return Start(() => { SecurePrefs.SetInt("FIRSTTIME", 0); before?.Invoke(); });
	}

	/// <summary>The game closed and opened again: a fresh world on the same prefs file.</summary>
	public static string Restart()
	{
		return Start(null, PlayerPrefs.path);
	}

	/// <summary>Runs host command lines and returns what the host printed.</summary>
	public static string Do(params string[] lines)
	{
		var o = new StringWriter();
		foreach (var l in lines) Host.Execute(l, o);
		return o.ToString();
	}

	/// <summary>From the home screen into level 1-1 on a first run.</summary>
	public static void IntoLevel()
	{
		Start();
		Do("tap Play", "wait 3");
	}
}
