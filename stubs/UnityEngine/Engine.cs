// Stand-in for the Unity player around the scripts: the frame loop, Time, Application and scene loading,
// Instantiate's deep copy and the object registry. `Engine` is stand-in only: the host and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds and read-only here; Unity lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		/// <summary>
		/// Advanced by each frame's simulated dt in Frame, not by the wall clock as Unity's is.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal readonly Coroutine waiter = new Coroutine();
		/// <summary>
		/// Only isDone is offered; Unity's AsyncOperation also has progress, priority and
		/// allowSceneActivation.
		/// </summary>
		public bool isDone { get { return waiter.done; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Fixed answers here, where Unity reports whether the player runs inside the editor and
		/// whether play mode is on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool quitRequested { get; internal set; }
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>
		/// Settable and defaulting to the program's folder; in Unity it is read-only and chosen per
		/// platform.
		/// </summary>
		public static string persistentDataPath { get; set; } = AppContext.BaseDirectory;

		public static void LoadLevel(string name) { Engine.RequestLoad(name, -1); }
		public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, -1); }
		/// <summary>
		/// Only raises quitRequested and logs; Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Records and logs the address without opening it, where Unity hands it to the system's
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }

		/// <summary>Writes a blank PNG of the screen's size under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			Debug.Log("Screenshot written to " + path);
		}
	}

	public static class Engine
	{
		class Scene { public string name; public int index; public Action build; }

		internal static int buildingAssets;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(float time, Object obj)> timedDestroys = new List<(float, Object)>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<Type, List<(FieldInfo field, bool unityRules)>> fieldCache = new Dictionary<Type, List<(FieldInfo, bool)>>();
		static int suspendAwake;
		static float fixedTime;
		static Scene pendingLoad;
		static AsyncOperation pendingOperation;
		static bool anySceneLoaded;
		/// <summary>Exceptions thrown by scripts, logged and kept as Unity's console would show them.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>A fresh world: every object gone, clocks at zero, scenes and resources unregistered.</summary>
		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); destroyQueue.Clear(); timedDestroys.Clear();
			scenes.Clear(); errors.Clear(); Resources.registered.Clear(); Application.openedUrls.Clear();
			suspendAwake = buildingAssets = 0;
			pendingLoad = null; pendingOperation = null; anySceneLoaded = false;
			fixedTime = Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Application.loadedLevel = -1; Application.loadedLevelName = ""; Application.quitRequested = false;
			Physics2D.EngineReset();
			Input.EngineReset();
			PlayerPrefs.EngineReset();
			MM.Utils.Timer.EngineReset();
			MM.Managers.TextManager.EngineReset();
			ELLEDEX.Managers.IOS.IOSLocalNotifManager.EngineReset();
			AndroidPlugin.GameServices.EngineReset();
			AndroidPlugin.Inapp.EngineReset();
		}

		public static void RegisterScene(string name, int index, Action build) { scenes.Add(new Scene { name = name, index = index, build = build }); }
		public static void RegisterResource(string path, Object obj) { Resources.registered[path] = obj; }
		public static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

		/// <summary>GameObjects created inside this scope are prefab assets: no messages, never found, kept across scenes.</summary>
		public static IDisposable Assets() { buildingAssets++; return new Scope(() => buildingAssets--); }
		sealed class Scope : IDisposable { readonly Action end; public Scope(Action end) { this.end = end; } public void Dispose() { end(); } }

		public static void ApplicationPause(bool paused)
		{
			foreach (var mb in behaviours.ToArray())
				if (Live(mb) && mb.awoken) Call(mb, "OnApplicationPause", paused);
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Frame(dt);
		}

		/// <summary>One frame: starts, fixed steps (FixedUpdate then physics), Update, coroutines, LateUpdate,
		/// end-of-frame coroutines, destroys, then a requested scene load.</summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			float target = Time.time + dt;
			ProcessStarts();
			// Runs as many fixed steps as fit in the frame, with no cap; Unity limits this
			// catch-up through Time.maximumDeltaTime. With fixedTime 0 and dt 0.05, steps run at
			// 0.02 and 0.04, 0.06 is past the target, and the leftover 0.01 carries into the next
			// frame.
			while (fixedTime + Time.fixedDeltaTime <= target + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ProcessStarts();
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
			}
			Time.time = target;
			Time.deltaTime = dt;
			ProcessStarts();
			Broadcast("Update");
			ResumeCoroutines(false);
			Broadcast("LateUpdate");
			ResumeCoroutines(true);
			Input.EndFrame();
			foreach (var d in timedDestroys.Where(d => d.time <= Time.time).ToArray())
			{
				timedDestroys.Remove(d);
				DestroyNow(d.obj);
			}
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
			Compact();
			if (pendingLoad != null) DoLoad();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && !mb.go.isAsset && mb.go.activeInHierarchy; }

		static void ProcessStarts()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				var mb = behaviours[i];
				if (mb.started || !mb.awoken || !mb.enabled || !Live(mb)) continue;
				mb.started = true;
				Call(mb, "Start", null);
			}
		}

		static void Broadcast(string message)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				var mb = behaviours[i];
				if (mb.started && mb.enabled && Live(mb)) Call(mb, message, null);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				var mb = behaviours[i];
				if (mb.coroutines.Count == 0 || mb.destroyed) continue;
				foreach (var c in mb.coroutines.ToArray())
					if (c.Ready(endOfFrame)) c.Step();
			}
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			var key = (type, name, hasArg);
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				if (candidates.Length == 0) continue;
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? candidates[0];
				break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on one script; an exception is logged, as Unity does, and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			var m = FindMethod(mb.GetType(), name, arg != null);
			if (m == null) return;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				var p = m.GetParameters()[0].ParameterType;
				args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				var result = m.Invoke(m.IsStatic ? null : mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && !mb.destroyed) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		// ---- lifetime ----

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static void ComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (c.go.isAsset) return;
			if (suspendAwake > 0) pendingAwake.Add(mb);
			else if (c.go.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnEnable", null);
		}

		static void FlushPendingAwake()
		{
			var list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (var mb in list) if (Live(mb)) Awaken(mb);
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (g.isAsset || g.destroyed) return;
			foreach (var c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (nowActive)
				{
					if (suspendAwake > 0 && !mb.awoken) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
					else if (!mb.awoken) Awaken(mb);
					else if (mb.enabled) Call(mb, "OnEnable", null);
				}
				else
				{
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
					mb.StopAllCoroutines();
				}
			}
			foreach (var child in g.transform.children.ToArray())
				if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !Live(mb)) return;
			Call(mb, b.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (t > 0f) { timedDestroys.Add((Time.time + t, o)); return; }
			if (o.destroyQueued) return;
			o.destroyQueued = true;
			destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g) DestroyGameObject(g);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) DestroyComponent(c);
			else { o.destroyed = true; o.OnEngineDestroy(); }
		}

		static void DestroyGameObject(GameObject g)
		{
			if (g.activeInHierarchy) ActivationChanged(g, false);
			var all = new List<GameObject>();
			Subtree(g, all);
			foreach (var d in all)
				foreach (var c in d.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { mb.StopAllCoroutines(); Call(mb, "OnDestroy", null); }
			foreach (var d in all)
			{
				d.destroyed = true;
				foreach (var c in d.components) if (!c.destroyed) { c.destroyed = true; c.OnEngineDestroy(); }
			}
			var parent = g.transform.parentT;
			if (parent != null) { parent.children.Remove(g.transform); g.transform.parentT = null; }
		}

		static void Subtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var c in g.transform.children) Subtree(c.gameObject, into);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.enabled && Live(mb)) Call(mb, "OnDisable", null);
				mb.StopAllCoroutines();
				Call(mb, "OnDestroy", null);
			}
			c.destroyed = true;
			c.OnEngineDestroy();
			c.go.components.Remove(c);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (var g in objects.ToArray())
			{
				if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name, int index)
		{
			var s = scenes.FirstOrDefault(x => name != null ? x.name == name : x.index == index);
			if (s == null) { Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded: it is not registered"); return null; }
			pendingLoad = s;
			return pendingOperation = new AsyncOperation();
		}

		static void DoLoad()
		{
			var s = pendingLoad;
			var op = pendingOperation;
			pendingLoad = null;
			foreach (var g in objects.ToArray())
				if (!g.destroyed && !g.isAsset && !g.dontDestroy && g.transform.parentT is null) DestroyGameObject(g);
			Compact();
			Application.loadedLevel = s.index;
			Application.loadedLevelName = s.name;
			suspendAwake++;
			try { s.build(); }
			catch (Exception e) { Report(e); }
			finally { suspendAwake--; }
			FlushPendingAwake();
			if (anySceneLoaded)
				foreach (var mb in behaviours.ToArray())
					if (mb.awoken && Live(mb)) Call(mb, "OnLevelWasLoaded", s.index);
			anySceneLoaded = true;
			if (op != null) op.waiter.done = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, (Vector3, Quaternion)? pose)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("Only GameObjects and components can be instantiated.");
			var map = new Dictionary<Object, Object>();
			suspendAwake++;
			try
			{
				var copy = CloneTree(src, null, map);
				copy.name = src.name + "(Clone)";
				var t = copy.transform;
				t.localPosition = pose?.Item1 ?? src.transform.position;
				t.localRotation = pose?.Item2 ?? src.transform.rotation;
				t.localScale = src.transform.lossyScale;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);
			}
			finally { suspendAwake--; }
			if (suspendAwake == 0) FlushPendingAwake();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			g.active = src.active;
			g.isAsset = buildingAssets > 0;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				g.components.Add(n);
				map[c] = n;
				ComponentAdded(n);
			}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly object Skip = new object();

		/// <summary>Scripts keep what Unity serializes (public and [SerializeField] fields); the stand-ins' own
		/// components keep all their state. References into the copied hierarchy point at the copies.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (var (f, unityRules) in Fields(from.GetType()))
			{
				var v = CopyValue(f.GetValue(from), map, unityRules, depth);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static List<(FieldInfo, bool)> Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var list)) return list;
			list = new List<(FieldInfo, bool)>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool unityRules = t.Assembly != typeof(Engine).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					if (unityRules && (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
					list.Add((f, unityRules));
				}
			}
			return fieldCache[type] = list;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool unityRules, int depth)
		{
			// A null stays null for every field; Unity's serializer gives a script's null field of
			// a serializable class back as a new instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var t = v.GetType();
			// Any struct is copied as is, even one without [Serializable], which Unity's
			// serializer would not carry into a script's copy.
			if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, unityRules, depth); na.SetValue(e == Skip ? null : e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var c = CopyValue(e, map, unityRules, depth); nl.Add(c == Skip ? null : c); }
				return nl;
			}
			if (v is IDictionary d)
			{
				if (unityRules) return Skip;
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd[e.Key] = e.Value;
				return nd;
			}
			// Past depth 7 a script's field is not copied and keeps what the copy's constructor
			// set; Unity's serializer allows ten levels of nesting.
			if (!t.IsSerializable || depth > 7) return unityRules ? Skip : v;
			var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
