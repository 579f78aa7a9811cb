// The console host: registers the scenes, starts the game (the splash loads Home), then reads commands
// from standard input, one a line, as touches, keys and waits, and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	static int errorsSeen;

	static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start(Console.Out);
		Console.WriteLine("home screen up; commands: tap, press, release, drag, slide, key, wait, background, foreground, show, quit");
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line, Console.Out))
			if (Application.quitRequested) { Console.WriteLine("the game quit"); break; }
	}

	/// <summary>Registers scenes and prefabs, loads scene 0 and runs until the home screen is up.</summary>
	public static void Start(TextWriter o)
	{
		fingers.Clear();
		Scenes.Register();
		Application.LoadLevel(0);
		for (int i = 0; i < 100 && Application.loadedLevelName != "Home"; i++) Engine.Frame();
		Engine.Run(0.1f);
		Errors(o);
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Execute(string line, TextWriter o)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		o.WriteLine("> " + string.Join(" ", a));
		try
		{
			GameObject g = null;
			if (a[0] is "tap" or "press" or "release" or "drag" or "slide")
			{
				g = Find(a[1]);
				if (g == null) { o.WriteLine("no active object named " + a[1]); return true; }
				if (a[0] != "release" && Disabled(g)) { o.WriteLine(a[1] + " is disabled"); return true; }
			}
			switch (a[0])
			{
			case "tap": g.SendMessage("OnPress", true); g.SendMessage("OnPress", false); g.SendMessage("OnClick"); break;
			case "press": g.SendMessage("OnPress", true); Hold(g, true); break;
			case "release": g.SendMessage("OnPress", false); Hold(g, false); break;
			case "drag": g.SendMessage("OnPress", true); g.SendMessage("OnDrag", new Vector2(F(a[2]), F(a[3]))); g.SendMessage("OnPress", false); break;
			case "slide":
				if (g.GetComponent<UISlider>() == null) { o.WriteLine(a[1] + " is not a slider"); return true; }
				g.GetComponent<UISlider>().value = F(a[2]);
				break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
			case "wait": Engine.Run(F(a[1])); break;
			case "background": Engine.ApplicationPause(true); break;
			case "foreground": Engine.ApplicationPause(false); break;
			case "show": Show(o); break;
			case "quit": return false;
			default: o.WriteLine("unknown command: " + a[0]); return true;
			}
			// A few frames so that the command's effects show.
			if (a[0] != "wait" && a[0] != "show") Engine.Run(0.1f);
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			o.WriteLine("bad command: " + line.Trim() + " (" + (e is IndexOutOfRangeException ? "missing argument" : e.Message) + ")");
		}
		Errors(o);
		return true;
	}

	static readonly Dictionary<GameObject, Vector2> fingers = new Dictionary<GameObject, Vector2>();

	// A finger kept on an on-screen control: HUDButton polls the touches every frame, as on the device.
	static void Hold(GameObject g, bool down)
	{
		HUDButton b = g.GetComponent<HUDButton>();
		if (b == null || b.uicam == null) return;
		if (down) fingers[g] = b.uicam.WorldToScreenPoint(g.transform.position);
		else fingers.Remove(g);
		Input.touches = fingers.Where(f => f.Key).Select(f => new Touch { position = f.Value }).ToArray();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A touch needs an enabled collider, and a button that is enabled.
	static bool Disabled(GameObject g)
	{
		BoxCollider box = g.GetComponent<BoxCollider>();
		UIButton b = g.GetComponent<UIButton>();
		return (box != null && !box.enabled) || (b != null && !b.isEnabled);
	}

	// Active objects in hierarchy order, roots in creation order.
	static IEnumerable<GameObject> Active()
	{
		return Engine.AllGameObjects().Where(g => g.transform.parent == null && g.activeSelf).SelectMany(Walk);
	}

	static IEnumerable<GameObject> Walk(GameObject g)
	{
		yield return g;
		foreach (Transform c in g.transform)
			if (c.gameObject.activeSelf)
				foreach (GameObject d in Walk(c.gameObject)) yield return d;
	}

	/// <summary>The active object NAME (a clone answers to its prefab's name too); NAME#N is the Nth of that name.</summary>
	public static GameObject Find(string spec)
	{
		int n = 1, h = spec.LastIndexOf('#');
		if (h > 0 && int.TryParse(spec.Substring(h + 1), out n)) spec = spec.Substring(0, h);
		else n = 1;
		return Active().Where(g => Name(g) == spec).Skip(n - 1).FirstOrDefault();
	}

	static string Name(GameObject g) { return g.name.EndsWith("(Clone)") ? g.name.Substring(0, g.name.Length - 7) : g.name; }

	/// <summary>The scene, the screen, the labels, what can be touched, the banner and the hero.</summary>
	public static void Show(TextWriter o)
	{
		bool level = Application.loadedLevelName == "game";
		GlobalManager gm = GlobalManager.Instance;
		o.WriteLine("scene: " + Application.loadedLevelName + (gm == null ? "" : "  screen: " + (level ? gm.currentGameRoot.ToString() : gm.currentHomeRoot.ToString())));
		Transform banner = FishScroll.root ? FishScroll.root.transform : null;
		List<GameObject> all = Active().ToList();
		var total = all.GroupBy(Name).ToDictionary(x => x.Key, x => x.Count());
		var seen = new Dictionary<string, int>();
		var id = new Dictionary<GameObject, string>(); // as Find takes it: NAME, or NAME#N when the name repeats
		var touch = new List<string>();
		string screen = null;
		foreach (GameObject g in all)
		{
			string n = Name(g);
			seen[n] = seen.GetValueOrDefault(n) + 1;
			id[g] = total[n] > 1 ? n + "#" + seen[n] : n;
			if (banner != null && g.transform.IsChildOf(banner)) continue;
			UILabel l = g.GetComponent<UILabel>();
			if (l != null && l.enabled)
			{
				// Labels under the screen (UIRoot...) they belong to; a clone's labels prefixed by it.
				Transform top = g.transform, p = g.transform.parent;
				while (top.parent != null && !top.name.StartsWith("UIRoot")) top = top.parent;
				if (top.name != screen) o.WriteLine("  " + (screen = top.name) + ":");
				o.WriteLine("    " + (p != null && p.name.EndsWith("(Clone)") ? id[p.gameObject] + "." : "") + g.name + ": " + l.text.Replace("\n", " / "));
			}
			// What a touch can hit, with the sprite a button shows.
			BoxCollider box = g.GetComponent<BoxCollider>();
			string sprite = g.GetComponent<UISprite>()?.spriteName;
			if (box != null && box.enabled) touch.Add(id[g] + (string.IsNullOrEmpty(sprite) ? "" : "[" + sprite + "]"));
		}
		o.WriteLine("  touch: " + string.Join(" ", touch));
		UILabel b = banner != null ? banner.GetComponentInChildren<UILabel>() : null;
		if (b != null) o.WriteLine("  banner: " + b.text);
		PlayerControl pc = PlayerControl.instance;
		if (level && pc && HUDDisplayManager.Instance)
		{
			PlayerHealth h = pc.playerHealth;
			Vector3 p = pc.transform.position;
			o.WriteLine(string.Format(CultureInfo.InvariantCulture, "  hero: x={0:0.00} y={1:0.00} hearts={2}/{3} artefacts={4} coins={5} key={6} time={7}",
				p.x, p.y, h.heart, h.maxHeart, h.artefacts, h.coins, h.key ? "yes" : "no", HUDDisplayManager.Instance.timeLabel.text));
		}
	}

	// Script exceptions since the last look, one line each.
	static void Errors(TextWriter o)
	{
		if (errorsSeen > Engine.errors.Count) errorsSeen = 0;
		for (; errorsSeen < Engine.errors.Count; errorsSeen++)
		{
			Exception e = Engine.errors[errorsSeen];
			string at = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0) ?? "";
			o.WriteLine("  script error: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
	}
}
