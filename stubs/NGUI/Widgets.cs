// Stand-in for NGUI's UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel and UIRoot: plain state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget { public string text = ""; }

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	[SerializeField] float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// Fixed-size root: the UI is laid out for manualHeight virtual pixels whatever the screen height.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }

	// Virtual pixels per screen pixel for the root above go (1 when there is none).
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root != null && Screen.height > 0 ? root.activeHeight / (float)Screen.height : 1f;
	}
}
