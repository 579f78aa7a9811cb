/*
 * Lets the player place, resize and fade the four on-screen control buttons, and stores the layout
 * in SecurePrefs. Init seeds defaults on first use and applies the stored values. show and hide
 * switch dragging on and off. SetButtonPosition saves one dragged button. setOpacity and setSize
 * apply and save the slider values, but only after Init has run. reset copies the first-run layout
 * saved by Init back over the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRootSettingsControlsManager : MonoBehaviour
{
	public GameObject btnLeft;

	public GameObject btnRight;

	public GameObject btnJump;

	public GameObject btnAction;

	public UISlider sliderOpacity;

	public UISlider sliderSize;

	[SerializeField]
	private static UIRootSettingsControlsManager instance = null;

	public bool configMode;

	/// <summary>
	/// Gate for setOpacity and setSize; false until Init, so nothing is applied or saved before
	/// then.
	/// </summary>
	private bool INITIALIZED;

	private static Dictionary<string, int> ds;

	public static UIRootSettingsControlsManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			configMode = false;
		}
	}

	public void Init()
	{
		// Screen width is scaled into UI units and halved to get the edge; with adjustment 1 and
		// width 1280, left is -560, right -400 and action 560.
		float leftX = UIRoot.GetPixelSizeAdjustment(gameObject) * -Screen.width / 2f + 80f;
		float rightX = UIRoot.GetPixelSizeAdjustment(gameObject) * -Screen.width / 2f + 240f;
		float actionX = UIRoot.GetPixelSizeAdjustment(gameObject) * Screen.width / 2f - 80f;
		Debug.Log("anchorLeft=" + leftX);
		// A stored btnLeftX of 0 counts as no saved layout, and every default is written.
		if (SecurePrefs.GetFloat("btnLeftX") == 0f)
		{
			SecurePrefs.SetFloat("btnLeftX", leftX);
			SecurePrefs.SetFloat("btnLeftY", btnLeft.transform.localPosition.y);
			SecurePrefs.SetFloat("btnRightX", rightX);
			SecurePrefs.SetFloat("btnRightY", btnRight.transform.localPosition.y);
			SecurePrefs.SetFloat("btnActionX", actionX);
			SecurePrefs.SetFloat("btnActionY", btnAction.transform.localPosition.y);
			// Jump shares the action X and differs only in its scene Y.
			SecurePrefs.SetFloat("btnJumpX", actionX);
			SecurePrefs.SetFloat("btnJumpY", btnJump.transform.localPosition.y);
			// The RESET copies are written only here, so reset always returns to this first-run
			// layout.
			SecurePrefs.SetFloat("btnLeftXRESET", leftX);
			SecurePrefs.SetFloat("btnLeftYRESET", btnLeft.transform.localPosition.y);
			SecurePrefs.SetFloat("btnRightXRESET", rightX);
			SecurePrefs.SetFloat("btnRightYRESET", btnRight.transform.localPosition.y);
			SecurePrefs.SetFloat("btnActionXRESET", actionX);
			SecurePrefs.SetFloat("btnActionYRESET", btnAction.transform.localPosition.y);
			SecurePrefs.SetFloat("btnJumpXRESET", actionX);
			SecurePrefs.SetFloat("btnJumpYRESET", btnJump.transform.localPosition.y);
			SecurePrefs.SetFloat("opacity", 0.5f);
			SecurePrefs.SetFloat("size", 0.5f);
		}
		btnLeft.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnLeftX"), SecurePrefs.GetFloat("btnLeftY"));
		btnRight.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnRightX"), SecurePrefs.GetFloat("btnRightY"));
		btnJump.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnJumpX"), SecurePrefs.GetFloat("btnJumpY"));
		btnAction.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnActionX"), SecurePrefs.GetFloat("btnActionY"));
		sliderOpacity.value = SecurePrefs.GetFloat("opacity", 0.5f);
		sliderSize.value = SecurePrefs.GetFloat("size", 0.5f);
		Debug.Log("get size0=" + sliderSize.value);
		// Must be true before the two calls below, or they would do nothing.
		INITIALIZED = true;
		setSize();
		setOpacity();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void show()
	{
		// Dragging is enabled only in config mode; hide turns it off and clears configMode.
		configMode = true;
		NGUITools.SetActive(gameObject, true);
		btnAction.GetComponent<UIDragObjectWithBounds>().enabled = true;
		btnJump.GetComponent<UIDragObjectWithBounds>().enabled = true;
		btnLeft.GetComponent<UIDragObjectWithBounds>().enabled = true;
		btnRight.GetComponent<UIDragObjectWithBounds>().enabled = true;
	}

	public void hide()
	{
		configMode = false;
		NGUITools.SetActive(gameObject, false);
		btnAction.GetComponent<UIDragObjectWithBounds>().enabled = false;
		btnJump.GetComponent<UIDragObjectWithBounds>().enabled = false;
		btnLeft.GetComponent<UIDragObjectWithBounds>().enabled = false;
		btnRight.GetComponent<UIDragObjectWithBounds>().enabled = false;
	}

	public void SetButtonPosition(GameObject button)
	{
		// Buttons are matched by GameObject name; any other name saves nothing.
		switch (button.name)
		{
		case "btnLeft":
			SecurePrefs.SetFloat("btnLeftX", button.transform.localPosition.x);
			SecurePrefs.SetFloat("btnLeftY", button.transform.localPosition.y);
			break;
		case "btnRight":
			SecurePrefs.SetFloat("btnRightX", button.transform.localPosition.x);
			SecurePrefs.SetFloat("btnRightY", button.transform.localPosition.y);
			break;
		case "btnAction":
			SecurePrefs.SetFloat("btnActionX", button.transform.localPosition.x);
			SecurePrefs.SetFloat("btnActionY", button.transform.localPosition.y);
			break;
		case "btnJump":
			SecurePrefs.SetFloat("btnJumpX", button.transform.localPosition.x);
			SecurePrefs.SetFloat("btnJumpY", button.transform.localPosition.y);
			break;
		}
	}

	public void setOpacity()
	{
		if (INITIALIZED)
		{
			// Alpha is floored at 0.1, so slider 0.05 shows 0.1 while 0.7 shows 0.7; the saved
			// value is the raw slider value.
			btnLeft.GetComponent<UISprite>().alpha = ((!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnRight.GetComponent<UISprite>().alpha = ((!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnAction.GetComponent<UISprite>().alpha = ((!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnJump.GetComponent<UISprite>().alpha = ((!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			SecurePrefs.SetFloat("opacity", sliderOpacity.value);
			btnAction.GetComponent<UIButton>().disabledColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnAction.GetComponent<UIButton>().hover = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			// Action and jump turn fully opaque when pressed; left and right keep the slider alpha
			// when pressed.
			btnAction.GetComponent<UIButton>().pressed = new Color(1f, 1f, 1f, 1f);
			btnAction.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnJump.GetComponent<UIButton>().disabledColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnJump.GetComponent<UIButton>().hover = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnJump.GetComponent<UIButton>().pressed = new Color(1f, 1f, 1f, 1f);
			btnJump.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnRight.GetComponent<UIButton>().disabledColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnRight.GetComponent<UIButton>().hover = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnRight.GetComponent<UIButton>().pressed = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnRight.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnLeft.GetComponent<UIButton>().disabledColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnLeft.GetComponent<UIButton>().hover = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnLeft.GetComponent<UIButton>().pressed = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
			btnLeft.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, (!(sliderOpacity.value > 0.1f)) ? 0.1f : sliderOpacity.value);
		}
	}

	public void setSize()
	{
		if (INITIALIZED)
		{
			// Scale is slider value plus 1.5, so the slider's 0 to 1 range gives 1.5 to 2.5 and
			// the default 0.5 gives 2.
			btnLeft.transform.localScale = new Vector3(sliderSize.value + 1.5f, sliderSize.value + 1.5f, 1f);
			btnRight.transform.localScale = new Vector3(sliderSize.value + 1.5f, sliderSize.value + 1.5f, 1f);
			btnAction.transform.localScale = new Vector3(sliderSize.value + 1.5f, sliderSize.value + 1.5f, 1f);
			btnJump.transform.localScale = new Vector3(sliderSize.value + 1.5f, sliderSize.value + 1.5f, 1f);
			SecurePrefs.SetFloat("size", sliderSize.value);
			Debug.Log("set size=" + sliderSize.value);
		}
	}

	public void reset()
	{
		SecurePrefs.SetFloat("btnLeftX", SecurePrefs.GetFloat("btnLeftXRESET"));
		SecurePrefs.SetFloat("btnLeftY", SecurePrefs.GetFloat("btnLeftYRESET"));
		SecurePrefs.SetFloat("btnRightX", SecurePrefs.GetFloat("btnRightXRESET"));
		SecurePrefs.SetFloat("btnRightY", SecurePrefs.GetFloat("btnRightYRESET"));
		SecurePrefs.SetFloat("btnJumpX", SecurePrefs.GetFloat("btnJumpXRESET"));
		SecurePrefs.SetFloat("btnJumpY", SecurePrefs.GetFloat("btnJumpYRESET"));
		SecurePrefs.SetFloat("btnActionX", SecurePrefs.GetFloat("btnActionXRESET"));
		SecurePrefs.SetFloat("btnActionY", SecurePrefs.GetFloat("btnActionYRESET"));
		// Opacity and size return to 0.5 regardless of their first-run values.
		SecurePrefs.SetFloat("opacity", 0.5f);
		SecurePrefs.SetFloat("size", 0.5f);
		btnLeft.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnLeftX"), SecurePrefs.GetFloat("btnLeftY"));
		btnRight.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnRightX"), SecurePrefs.GetFloat("btnRightY"));
		btnJump.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnJumpX"), SecurePrefs.GetFloat("btnJumpY"));
		btnAction.transform.localPosition = new Vector2(SecurePrefs.GetFloat("btnActionX"), SecurePrefs.GetFloat("btnActionY"));
		sliderOpacity.value = SecurePrefs.GetFloat("opacity", 0.5f);
		sliderSize.value = SecurePrefs.GetFloat("size", 0.5f);
		Debug.Log("get size=" + sliderSize.value);
		// Before Init these calls do nothing, so only the positions and sliders would update.
		setSize();
		setOpacity();
	}
}
