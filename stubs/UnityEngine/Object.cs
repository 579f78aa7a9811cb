// Stand-in for Unity's UnityEngine.Object, GameObject, Component and Behaviour: object lifetime with
// Unity's null semantics, components, activation and messages. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed, destroyQueued;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		/// <summary>Called once when the object is really destroyed.</summary>
		internal virtual void OnEngineDestroy() { }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Uses the short type name, as in "Cube (GameObject)", while Unity writes the full name,
		/// such as UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g) g.transform.root.gameObject.dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, (position, rotation)); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isAsset, dontDestroy;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAssets > 0;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any layer number or tag string is kept as given, while Unity logs an error for a layer
		/// outside 0 to 31 and throws for a tag that is not defined.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parentT is null || t.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// Only the given type is added, unlike Unity, which also adds the types that a
		/// RequireComponent attribute names.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (var c in g.components) if (!c.destroyed && c is T tc) list.Add(tc);
			foreach (var child in g.t.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (var p = t; p != null; p = p.parentT)
			{
				T c = p.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of the object, disabled ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (destroyed || isAsset) return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, methodName, value);
		}

		/// <summary>
		/// Only a whole name matches, so a path such as "Parent/Child", which Unity follows through
		/// the hierarchy, finds nothing here.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var g in Engine.objects)
				if (!g.destroyed && !g.isAsset && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } }
		public bool CompareTag(string s) { return go.tag == s; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.EnabledChanged(this);
				OnEnabledChanged();
			}
		}
		internal virtual void OnEnabledChanged() { }
		public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
	}
}
