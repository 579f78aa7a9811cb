using UnityEngine;

/// <summary>
/// In-game menu buttons (pause, good job, game over, controls editor), handled on click by type
/// as ButtonHomeManager handles the home ones.
/// </summary>
public class ButtonGameManager : MonoBehaviour
{
	public GlobalEnums.enumButtonGame buttonType;

	void OnClick()
	{
		SoundManager.Instance.PlaySound("sfx_menu_click");
		switch (buttonType)
		{
		case GlobalEnums.enumButtonGame.Pause:
			// Only a running level pauses: not while loading, finishing or under another screen.
			if (GameManager.instance.PAUSED || GlobalManager.Instance.currentGameRoot != GlobalEnums.enumGameRoot.None)
				return;
			GameManager.instance.pause(false);
			UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.Pause);
			break;
		case GlobalEnums.enumButtonGame.Resume:
			UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.None);
			GameManager.instance.unPause();
			break;
		case GlobalEnums.enumButtonGame.Home:
			leave("Home");
			break;
		case GlobalEnums.enumButtonGame.Shop:
			VarsManager.Instance.loadShop = true;
			leave("Home");
			break;
		case GlobalEnums.enumButtonGame.NextLevel:
			// After the last level there is no next one: home shows the coming-soon screen.
			leave(VarsManager.Instance.GOTOCOMINGSOON ? "Home" : "Loading");
			break;
		case GlobalEnums.enumButtonGame.RetryFromPause:
			leave("Loading");
			break;
		case GlobalEnums.enumButtonGame.RetryFromGoodJob:
			// goodJob already moved on to the next level, except after the last one, where it stayed.
			if (VarsManager.Instance.GOTOCOMINGSOON)
				VarsManager.Instance.GOTOCOMINGSOON = false;
			else
				VarsManager.Instance.previousLevel();
			leave("Loading");
			break;
		case GlobalEnums.enumButtonGame.Settings:
			UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.Settings);
			break;
		case GlobalEnums.enumButtonGame.backFromSettings:
			UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.Pause);
			break;
		case GlobalEnums.enumButtonGame.Reset:
			UIRootSettingsControlsManager.Instance.reset();
			break;
		}
	}

	private void leave(string scene)
	{
		GameManager.instance.leaveGame();
		// The game clock stays paused after a pause or a finished level; the menus run on it too.
		if (MM.Utils.Timer.paused)
			MM.Utils.Timer.unpause();
		Application.LoadLevel(scene);
	}
}
