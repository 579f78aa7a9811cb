using UnityEngine;

/// <summary>
/// Game scene screens: good job, game over, pause and the controls editor, at most one at a time.
/// </summary>
public class UIGameManager : MonoBehaviour
{
	public GameObject UIRootGoodJob;
	public GameObject UIRootGameOver;
	public GameObject UIRootPause;
	public GameObject UIRootSettings;

	private static UIGameManager instance = null;
	public static UIGameManager Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Nothing else places the on-screen controls: done once as the level starts, then the
		// editor (active at load so that its Awake ran) is hidden.
		UIRootSettingsControlsManager.Instance.Init();
		switchDisplay(GlobalEnums.enumGameRoot.None);
	}

	public void switchDisplay(GlobalEnums.enumGameRoot root)
	{
		NGUITools.SetActive(UIRootGoodJob, root == GlobalEnums.enumGameRoot.GoodJob);
		NGUITools.SetActive(UIRootGameOver, root == GlobalEnums.enumGameRoot.GameOver);
		NGUITools.SetActive(UIRootPause, root == GlobalEnums.enumGameRoot.Pause);
		NGUITools.SetActive(UIRootSettings, root == GlobalEnums.enumGameRoot.Settings);
		if (root == GlobalEnums.enumGameRoot.Settings)
			UIRootSettingsControlsManager.Instance.show();
		else
			UIRootSettingsControlsManager.Instance.hide();
		GlobalManager.Instance.currentGameRoot = root;
	}
}
