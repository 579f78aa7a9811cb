using UnityEngine;

/// <summary>
/// Home scene screens: one root per screen, the shop dialog over the screen below it, the coin
/// counter on the shop and selection screens, and the back key.
/// </summary>
public class UIHomeManager : MonoBehaviour
{
	public GameObject UIRootHome;
	public GameObject UIRootQuit;
	public GameObject UIRootLevelSelection;
	public GameObject UIRootShop;
	public GameObject UIRootDialogShop;
	public GameObject UIRootCharacterSelection;
	public GameObject UIRootSettings;
	public GameObject UIRootComingSoon;

	public static AndroidPlugin.GameServices.Quests.Quest CurrentQuest;

	private static UIHomeManager instance = null;
	public static UIHomeManager Instance
	{
		get {return instance;}
	}

	private bool screensHidden;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SoundManager.Instance.PlayMusic("music_menu_loop_fadeout2");
	}

	void Update()
	{
		// Every root is active when the scene loads so that each screen manager's Awake and Start
		// run (ButtonHomeManager and UIRootDialogShopManager use the shop and skin screens before
		// they were ever shown); they are hidden here on the first frame, once all Starts are done.
		if (!screensHidden)
		{
			screensHidden = true;
			GlobalEnums.enumHomeRoot first = GlobalEnums.enumHomeRoot.Home;
			if (VarsManager.Instance.loadShop)
			{
				// Asked from a level: the shop, whose dialog and back lead back to the shop.
				VarsManager.Instance.loadShop = false;
				VarsManager.Instance.fromCharacterSelection = false;
				first = GlobalEnums.enumHomeRoot.Shop;
			}
			else if (VarsManager.Instance.GOTOCOMINGSOON)
			{
				VarsManager.Instance.GOTOCOMINGSOON = false;
				first = GlobalEnums.enumHomeRoot.ComingSoon;
			}
			switchDisplay(first);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
			back();
	}

	private GameObject rootOf(GlobalEnums.enumHomeRoot root)
	{
		switch (root)
		{
		case GlobalEnums.enumHomeRoot.Home: return UIRootHome;
		case GlobalEnums.enumHomeRoot.Quit: return UIRootQuit;
		case GlobalEnums.enumHomeRoot.LevelSelection: return UIRootLevelSelection;
		case GlobalEnums.enumHomeRoot.Shop: return UIRootShop;
		case GlobalEnums.enumHomeRoot.DialogShop: return UIRootDialogShop;
		case GlobalEnums.enumHomeRoot.CharacterSelection: return UIRootCharacterSelection;
		case GlobalEnums.enumHomeRoot.Settings: return UIRootSettings;
		case GlobalEnums.enumHomeRoot.ComingSoon: return UIRootComingSoon;
		default: return null;
		}
	}

	public void switchDisplay(GlobalEnums.enumHomeRoot root)
	{
		// The shop dialog opens over the current screen; any other screen replaces all of them.
		if (root != GlobalEnums.enumHomeRoot.DialogShop)
			foreach (GlobalEnums.enumHomeRoot r in System.Enum.GetValues(typeof(GlobalEnums.enumHomeRoot)))
				if (r != root && rootOf(r) != null)
					NGUITools.SetActive(rootOf(r), false);
		GameObject shown = rootOf(root);
		if (shown != null)
		{
			NGUITools.SetActive(shown, true);
			playTween(shown, true);
		}
		GlobalManager.Instance.currentHomeRoot = root;
		// The coin counter shows on the home screen and where refreshCoins swaps number and infinity.
		UIRootCommonManager.Instance.showCoins(root == GlobalEnums.enumHomeRoot.Home || root == GlobalEnums.enumHomeRoot.Shop || root == GlobalEnums.enumHomeRoot.LevelSelection || root == GlobalEnums.enumHomeRoot.CharacterSelection || root == GlobalEnums.enumHomeRoot.DialogShop);
		UIRootCommonManager.Instance.refreshCoins();
	}

	public void playTween(GameObject root, bool forward)
	{
		foreach (UITweener tween in root.GetComponents<UITweener>())
			tween.Play(forward);
	}

	public void back()
	{
		SoundManager.Instance.PlaySound("sfx_menu_back");
		switch (GlobalManager.Instance.currentHomeRoot)
		{
		case GlobalEnums.enumHomeRoot.Home:
			switchDisplay(GlobalEnums.enumHomeRoot.Quit);
			break;
		case GlobalEnums.enumHomeRoot.DialogShop:
			UIRootDialogShopManager.Instance.close();
			break;
		case GlobalEnums.enumHomeRoot.CharacterSelection:
			switchDisplay(VarsManager.Instance.fromCharacterSelection ? GlobalEnums.enumHomeRoot.LevelSelection : GlobalEnums.enumHomeRoot.Shop);
			break;
		default:
			// Level selection, shop, settings, coming soon and the quit question go back home.
			switchDisplay(GlobalEnums.enumHomeRoot.Home);
			break;
		}
	}
}
