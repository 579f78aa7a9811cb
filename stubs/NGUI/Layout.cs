// Stand-in for NGUI's NGUITools, UIGrid and UIScrollView: activation, lookups and plain child layout.
using UnityEngine;

public static class NGUITools
{
	// Activating also activates the children, recursively, when none of them is active yet.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i).gameObject, true);
	}

	// An enabled camera on that layer, else the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
			if (c.enabled && c.gameObject.layer == layer) return c;
		return Camera.main;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

// Lays the active children out in child order: rows of maxPerLine cells (0 = one row), left to
// right, then downwards.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform c = transform.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			c.localPosition = new Vector3(cellWidth * x, cellHeight * -y, c.localPosition.z);
			if (++x == maxPerLine) { x = 0; y++; }
		}
	}
}

// Scrolling moves this object; ResetPosition brings it back to where it started.
public class UIScrollView : MonoBehaviour
{
	Vector3 start;
	bool hasStart;

	void Awake() { start = transform.localPosition; hasStart = true; }
	public void ResetPosition() { if (hasStart) transform.localPosition = start; }
}
