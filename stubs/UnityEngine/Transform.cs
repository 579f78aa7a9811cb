// Stand-in for Unity's Transform: the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>Bumped whenever this transform or one of its ancestors changes.</summary>
		internal int version;

		void Touch()
		{
			version++;
			foreach (var c in children) c.Touch();
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; Touch(); } }
		public Quaternion localRotation { get { return lr; } set { lr = value; Touch(); } }
		public Vector3 localScale { get { return ls; } set { ls = value; Touch(); } }

		public Vector3 position
		{
			get { return parentT is null ? lp : parentT.TransformPoint(lp); }
			set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT is null ? lr : parentT.rotation * lr; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		/// <summary>
		/// Read-only here, unlike Unity's Transform.eulerAngles, which can also be set.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT is null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				lp = p is null ? wp : p.InverseTransformPoint(wp);
				lr = p is null ? wr : Quaternion.Inverse(p.rotation) * wr;
				ls = p is null ? ws : Divide(ws, p.lossyScale);
			}
			Touch();
			if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !wasActive);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return parentT is null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentT is null)) p = parentT.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(lr) * (p - lp), ls);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform cur = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in cur.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string path) { return Find(path); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
