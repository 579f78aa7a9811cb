// Stand-in for NGUI's EventDelegate, UIEventTrigger, UIButton, UISlider and UIDragObjectWithBounds: callbacks run from the touch messages the host sends.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public void Execute() { if (callback != null) callback(); }

	// By index, so a callback may change the list it runs from.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) if (list[i] != null) list[i].Execute();
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>(),
		onClick = new List<EventDelegate>(), onDrag = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	void OnClick() { EventDelegate.Execute(onClick); }
	void OnDrag(Vector2 delta) { EventDelegate.Execute(onDrag); }
}

// Swaps the target's sprite and colour by state (normal, hover, pressed, disabled) and runs onClick.
public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string[] sprites = new string[4];
	[SerializeField] Color[] colors = { Color.white, new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f),
		new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f) };
	[SerializeField] bool defaultTaken, mEnabled = true;
	State state;

	public string normalSprite { get { return sprites[0]; } set { sprites[0] = value; Apply(); } }
	public string hoverSprite { get { return sprites[1]; } set { sprites[1] = value; Apply(); } }
	public string pressedSprite { get { return sprites[2]; } set { sprites[2] = value; Apply(); } }
	public string disabledSprite { get { return sprites[3]; } set { sprites[3] = value; Apply(); } }
	public Color defaultColor { get { return colors[0]; } set { colors[0] = value; defaultTaken = true; Apply(); } }
	public Color hover { get { return colors[1]; } set { colors[1] = value; Apply(); } }
	public Color pressed { get { return colors[2]; } set { colors[2] = value; Apply(); } }
	public Color disabledColor { get { return colors[3]; } set { colors[3] = value; Apply(); } }

	// Follows the object's BoxCollider when it has one, as a disabled button cannot be touched.
	public bool isEnabled
	{
		get { BoxCollider box = GetComponent<BoxCollider>(); return enabled && (box != null ? box.enabled : mEnabled); }
		set
		{
			mEnabled = value;
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null) box.enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	void SetState(State s) { state = s; Apply(); }

	void Apply()
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		UIWidget widget = go.GetComponent<UIWidget>();
		if (sprite != null)
		{
			if (string.IsNullOrEmpty(sprites[0])) sprites[0] = sprite.spriteName;
			string name = string.IsNullOrEmpty(sprites[(int)state]) ? sprites[0] : sprites[(int)state];
			if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
		}
		if (widget == null) return;
		// The normal colour is the widget's own until the game sets one.
		if (!defaultTaken) { colors[0] = widget.color; defaultTaken = true; }
		widget.color = colors[(int)state];
	}

	void OnPress(bool down) { if (isEnabled) SetState(down ? State.Pressed : State.Normal); }
	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { float v = Mathf.Clamp01(value); if (v == mValue) return; mValue = v; EventDelegate.Execute(onChange); }
	}
}

// Moves target (its own transform by default) by each drag delta while enabled, kept inside bounds
// (in the target's parent space) when bounds has a size.
public class UIDragObjectWithBounds : MonoBehaviour
{
	public Transform target;
	public Rect bounds;

	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		Transform t = target != null ? target : transform;
		Vector3 p = t.localPosition + new Vector3(delta.x, delta.y, 0f);
		if (bounds.width > 0f || bounds.height > 0f)
		{
			p.x = Mathf.Clamp(p.x, bounds.x, bounds.x + bounds.width);
			p.y = Mathf.Clamp(p.y, bounds.y, bounds.y + bounds.height);
		}
		t.localPosition = p;
	}
}
