/*
 * Drives the home menu. On start it attempts a one-time automatic game-services login, sets the
 * services button sprites from the current sign-in state and hides the cross-promotion objects on
 * Amazon builds. The game-services dialog has three entry points: openDialog shows it,
 * dialogOnlyRefreshButtons updates it in place, and closeDialog hides it. Its five feature buttons
 * are enabled only while signed in. When the app resumes, the dialog buttons and the services
 * button are refreshed, since the sign-in state may have changed while the app was in the
 * background.
 */
using ELLEDEX;
using UnityEngine;

public class UIRootHomeManager : MonoBehaviour
{
	public GameObject appOfDay;

	public GameObject moreGames;

	public GameObject moreGamesAbout;

	public GameObject btnNews;

	public GameObject otherGames;

	public UILabel gameServicesConnected;

	public GameObject dialogGameService;

	public UIButton btnConnect;

	public UIButton btnAchievements;

	public UIButton btnLeaderboards;

	public UIButton btnGameService;

	public UIButton btnQuests;

	public UIButton btnGifts;

	public UIButton btnGiveGifts;

	/// <summary>
	/// Assigned on every Awake, so the newest instance replaces any earlier one.
	/// </summary>
	private static UIRootHomeManager instance = null;

	public static UIRootHomeManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// The flag defaults to 0 and is set to 1 before the login call, so automatic login is
		// attempted once per install whether or not it succeeds.
		if (PlayerPrefs.GetInt("AutoLogin", 0) == 0)
		{
			PlayerPrefs.SetInt("AutoLogin", 1);
			PluginScriptBase.Instance.GPGSLogin();
		}
		switchGameServicesButton(AndroidPlugin.GameServices.isSignedIn());
		if (VarsManager.isAmazon())
		{
			moreGames.SetActive(false);
			otherGames.SetActive(false);
			appOfDay.SetActive(false);
			moreGamesAbout.SetActive(false);
			btnNews.SetActive(false);
		}
	}

	public void openDialog(bool isConnected)
	{
		// The colliders are switched back on here first, because closeDialog turns the buttons
		// off; isEnabled below then decides from isConnected.
		btnLeaderboards.GetComponent<BoxCollider>().enabled = true;
		btnAchievements.GetComponent<BoxCollider>().enabled = true;
		btnQuests.GetComponent<BoxCollider>().enabled = true;
		btnGifts.GetComponent<BoxCollider>().enabled = true;
		btnGiveGifts.GetComponent<BoxCollider>().enabled = true;
		NGUITools.SetActive(dialogGameService, true);
		btnAchievements.isEnabled = isConnected;
		btnLeaderboards.isEnabled = isConnected;
		btnQuests.isEnabled = isConnected;
		btnGifts.isEnabled = isConnected;
		btnGiveGifts.isEnabled = isConnected;
		// Offers "connect" while signed out and "disconnect" while signed in.
		gameServicesConnected.text = ELLEDEX.Managers.TextManager.GetText((!isConnected) ? "res_connect" : "res_disconnect");
	}

	/// <summary>
	/// Same button and label update as openDialog, but without activating the dialog or touching
	/// the colliders.
	/// </summary>
	public void dialogOnlyRefreshButtons(bool isConnected)
	{
		btnAchievements.isEnabled = isConnected;
		btnLeaderboards.isEnabled = isConnected;
		btnQuests.isEnabled = isConnected;
		btnGifts.isEnabled = isConnected;
		btnGiveGifts.isEnabled = isConnected;
		gameServicesConnected.text = ELLEDEX.Managers.TextManager.GetText((!isConnected) ? "res_connect" : "res_disconnect");
	}

	public void closeDialog()
	{
		btnAchievements.isEnabled = false;
		btnLeaderboards.isEnabled = false;
		btnQuests.isEnabled = false;
		btnGifts.isEnabled = false;
		btnGiveGifts.isEnabled = false;
		NGUITools.SetActive(dialogGameService, false);
	}

	public void switchGameServicesButton(bool connected)
	{
		// Only the pressed state uses the "_on" image; the normal, disabled and hover states share
		// the "_off" image.
		btnGameService.normalSprite = ((!connected) ? "btn_playgamesoffline_off" : "btn_playgamesonline_off");
		btnGameService.disabledSprite = ((!connected) ? "btn_playgamesoffline_off" : "btn_playgamesonline_off");
		btnGameService.hoverSprite = ((!connected) ? "btn_playgamesoffline_off" : "btn_playgamesonline_off");
		btnGameService.pressedSprite = ((!connected) ? "btn_playgamesoffline_on" : "btn_playgamesonline_on");
	}

	private void OnApplicationPause(bool pause)
	{
		// Acts only on resume (pause false), re-reading the sign-in state for both the dialog and
		// the services button.
		if (!pause)
		{
			dialogOnlyRefreshButtons(AndroidPlugin.GameServices.isSignedIn());
			switchGameServicesButton(AndroidPlugin.GameServices.isSignedIn());
		}
	}
}
