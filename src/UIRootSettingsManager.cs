/*
 * Drives the settings screen: two check buttons toggle music and sound through the shared
 * VarsManager and SoundManager singletons, and three dialogs open or close with a scale tween over
 * a half-transparent white overlay. Start copies the stored music and sound flags into the button
 * sprites, and each toggle flips the stored flag and then redraws its button the same way.
 * dialogOpen records whether the last dialog call opened or closed.
 */
using UnityEngine;
using MM.Managers;

public class UIRootSettingsManager : MonoBehaviour {
	
	public UIButton buttonMusic;
	public UIButton buttonSound;
			
	public GameObject dialogAbout;
	public GameObject dialogChangelog;
	public GameObject dialogCredits;
	public UILabel labelChangelog;
	public UILabel labelAbout;
	public GameObject white;
	
	public bool dialogOpen;
	
	/**
	 * Singleton
	 */
	private static UIRootSettingsManager instance = null;
	public static UIRootSettingsManager Instance { get { return instance; } }
	
	/*
	 * At the awake, set or destroy the instance of singleton
	 */
	void Awake() {
		// A second copy removes both its component and its object, so the first instance stays the
		// one reachable through Instance.
		if(instance!=null && instance!=this) {
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		switchCheck(buttonMusic, VarsManager.Instance.getMusic());
		switchCheck(buttonSound, VarsManager.Instance.getSound());
	}
	
	private void switchCheck(UIButton button, bool check) {
		// All four state sprites get the same image, so the button looks alike whether idle,
		// hovered, pressed or disabled.
		button.disabledSprite = check ? "btn_check_on" : "btn_check_off";
		button.hoverSprite = check ? "btn_check_on" : "btn_check_off";
		button.normalSprite = check ? "btn_check_on" : "btn_check_off";
		button.pressedSprite = check ? "btn_check_on" : "btn_check_off";
	}
	
	public void switchMusic() {
		SoundManager.Instance.PlaySound("sfx_menu_cutsounds");
		VarsManager.Instance.setMusic(!VarsManager.Instance.getMusic());
		// Music starts or stops according to the flag's new value, read after the flip.
		if(VarsManager.Instance.getMusic())
			SoundManager.Instance.PlayMusic("music_menu_loop_fadeout2");
		else
			SoundManager.Instance.StopMusic("music_menu_loop_fadeout2");
		
		switchCheck(buttonMusic, VarsManager.Instance.getMusic());
	}
	
	public void switchSound() {
		// Unlike switchMusic, the flag flips before the click sound is requested.
		VarsManager.Instance.setSound(!VarsManager.Instance.getSound());
		SoundManager.Instance.PlaySound("sfx_menu_cutsounds");
		switchCheck(buttonSound, VarsManager.Instance.getSound());
	}
	
	public void showDialogAbout(bool show) {
		
		NGUITools.SetActive(dialogAbout, show);
		
		string changelog = string.Empty;

		
		if(VarsManager.isAmazon())
			changelog = TextManager.GetText("res_changelog").Replace("%1s", "v 1.0.0 First Version");
		else
			changelog = TextManager.GetText("res_changelog").Replace("%1s", "-v 1.0.2 Missing keys,Minor bug fixes\n-v 1.0.1 Minor bug fixes\n-v 1.0.0 First Version");
		// The text is rebuilt on every call, whether showing or hiding: the description, then the
		// changelog with "%1s" replaced by the version list.
		labelAbout.text = TextManager.GetText("descr") + "\n\n\n" + changelog;

		tweenDialog(dialogAbout, show);
	}

	
	public void showDialogCredits(bool show) {
		
		NGUITools.SetActive(dialogCredits, show);
		
		tweenDialog(dialogCredits, show);
	}
	
	public void showDialogChangelog(bool show) {
		NGUITools.SetActive(dialogChangelog, show);
	 	labelChangelog.text = TextManager.GetText("res_changelog").Replace("%1s", "v 1.0.0 First Version");
		tweenDialog(dialogChangelog, show);
	}
	
	private void tweenDialog(GameObject dialog, bool show) {
		TweenScale scale = dialog.GetComponent<TweenScale>();
		TweenAlpha alpha = white.GetComponent<TweenAlpha>();
		
		dialogOpen = show;
		if(show) {
			
			alpha.from = 0f;
			alpha.to = 0.5f;
			// Only the opening fade resets its delay to zero; closing keeps whatever delay the
			// tween already has.
			alpha.delay = 0;
			scale.from = Vector3.zero;
			scale.to = Vector3.one;
		}		
		else {
			alpha.from = 0.5f;
			alpha.to = 0f;
			scale.from = Vector3.one;
			scale.to = Vector3.zero;
		}
		// ResetToBeginning puts each tween back at its from value before playing, so a dialog
		// reopened mid-animation starts again from zero scale.
		scale.ResetToBeginning();
		scale.PlayForward();
		
		alpha.ResetToBeginning();
		alpha.PlayForward();
	}
	
}
