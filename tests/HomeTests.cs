/*
 * Drives the menus through Game's text commands: "tap", "key" and "wait" act on the running
 * scenes, and "show" returns a text dump of screens, labels, sprites and tappable names that the
 * assertions search. A lambda passed to Start or StartAgain sets prefs first. The last two tests
 * call VarsManager directly for the progress and key rules that the level screen relies on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// Returns the sprite name of a grid's i-th child, which tells the lit page dot
	/// (icn_selector_current) from the others.
	/// </summary>
	static string Dot(UIGrid g, int i) => g.transform.GetChild(i).GetComponent<UISprite>().spriteName;

	[Fact]
	public void StartShowsHomeWithCoinsMusicRemindersAndPrompts()
	{
		Game.Start(() => SecurePrefs.SetInt("coins", 120));
		string s = Game.Do("show");
		Assert.Contains("screen: Home", s);
		Assert.Contains("labelCoins: 120", s);
		// Starting on Home plays the menu loop, schedules two local notifications and asks the
		// plugin for the promo and the rating prompt.
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "music_menu_loop_fadeout2");
		Assert.Equal(2, ELLEDEX.Managers.IOS.IOSLocalNotifManager.Instance.scheduled.Count);
		Assert.Contains("showPromo", ELLEDEX.PluginScriptBase.Instance.calls);
		Assert.Contains("startAsk4Rate", ELLEDEX.PluginScriptBase.Instance.calls);
	}

	[Fact]
	public void FirstRunPlayGoesStraightToLevelOne()
	{
		Game.Start();
		Assert.Contains("scene: Home", Game.Do("show"));
		// On a first start Play skips level selection. Three seconds later the hero stands at
		// x=2.50 inside the level.
		Assert.Contains("hero: x=2.50", Game.Do("tap Play", "wait 3", "show"));
	}

	[Fact]
	public void LevelSelectionChangesPackAndShowsLevelStates()
	{
		// Progress 1003 is pack 1, level index 3, so World 2 opens with MenuLevel#4 current and #5
		// locked. keysHash0 = 5 has bits 0 and 2 set, which are the keys of MenuLevel#1 and #3 in
		// World 1.
		Game.StartAgain(() => { SecurePrefs.SetInt("progress_challenge", 1003); SecurePrefs.SetInt("keysHash0", 5); });
		string s = Game.Do("tap Play", "show");
		Assert.Contains("screen: LevelSelection", s);
		Assert.Contains("labelWorld: World 2", s);
		Assert.Contains("MenuLevel#4[btn_level_current] MenuLevel#5[btn_level_locked]", s);
		UIGrid dots = UIRootLevelSelectionManager.Instance.gridPuce;
		Assert.Equal(new[] { "icn_selector_others", "icn_selector_current" }, new[] { Dot(dots, 0), Dot(dots, 1) });

		Assert.Contains("banner: Finish the previous level first.", Game.Do("tap MenuLevel#5", "show"));

		s = Game.Do("tap LevelLeft", "wait 1", "show");
		Assert.Contains("labelWorld: World 1", s);
		Assert.Contains("MenuLevel#1[btn_level_keyon] MenuLevel#2[btn_level_keyout] MenuLevel#3[btn_level_keyon]", s);
		Assert.Equal("icn_selector_current", Dot(dots, 0));
		// Every level of a pack below the max pack is open, so MenuLevel#5 leads to character
		// selection and sets the zero-based CURRENT_LEVEL to 4.
		Assert.Contains("screen: CharacterSelection", Game.Do("tap MenuLevel#5", "show"));
		Assert.Equal(4, VarsManager.Instance.CURRENT_LEVEL);
	}

	[Fact]
	public void SkinSelectionSavesOwnedSkinAndOffersBuyForLockedOnes()
	{
		Game.StartAgain(() => SecurePrefs.SetInt("bba_shop_skin_b", 1));
		// At first open, on no skin, it shows what it can be tapped on without a script error.
		string s = Game.Do("tap Play", "tap MenuLevel#1", "show");
		Assert.Contains("touch: CharacterLeft CharacterRight ClickCharacterNext Back", s);
		// From no skin, two rights reach Skin 2. That is the owned skin_b, so it can be played and
		// is saved as selectedSkin.
		s = Game.Do("tap CharacterRight", "tap CharacterRight", "show");
		Assert.DoesNotContain("script error", s);
		Assert.Contains("labelTitle: Skin 2", s);
		Assert.Contains("ClickCharacterNext", s);
		Assert.Equal("skin_b", SecurePrefs.GetString("selectedSkin"));

		// Skin 3 is not owned, so the shop button replaces the next button and selectedSkin falls
		// back to "none".
		s = Game.Do("tap CharacterRight", "show");
		Assert.Contains("labelTitle: Skin 3", s);
		Assert.Contains("ShopCara", s);
		Assert.DoesNotContain("ClickCharacterNext", s);
		Assert.Equal("none", SecurePrefs.GetString("selectedSkin"));

		// Left from no skin wraps round to the last hat, which is not found yet.
		s = Game.Do("tap CharacterLeft", "tap CharacterLeft", "tap CharacterLeft", "tap CharacterLeft", "show");
		// The four lefts go from Skin 3 to Skin 2, Skin 1, no skin, then Hat 8. A hat not yet
		// found shows the find hint and no shop button.
		Assert.Contains("labelTitle: Hat 8", s);
		Assert.Contains("labelNeedFindHat:", s);
		Assert.DoesNotContain("ShopCara", s);
	}

	[Fact]
	public void BackOnHomeAsksToQuit()
	{
		Game.Start();
		Assert.Contains("screen: Quit", Game.Do("key Escape", "show"));
		Assert.Contains("screen: Home", Game.Do("tap QuitNo", "show"));
		Assert.False(Application.quitRequested);
		Game.Do("key Escape", "tap QuitYes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LoadingShowsTipCyclesArtefactsAndFadesOutOnceBuilt()
	{
		Game.Start();
		string s = Game.Do("tap Play", "show");
		Assert.Contains("labelTips: Collect coins to buy skins and upgrades in the shop.", s);
		var arts = UIRootLoadingManager.instance.artefacts;
		// The artefacts light one at a time, stepping every 0.2 seconds and wrapping over four, so
		// lit index 3 is followed by 0.
		Game.Do("wait 0.2");
		Assert.Equal(1, arts.Count(a => a.activeSelf));
		int lit = arts.FindIndex(a => a.activeSelf);
		Game.Do("wait 0.2");
		Assert.Equal((lit + 1) % 4, arts.FindIndex(a => a.activeSelf));
		s = Game.Do("wait 3", "show");
		Assert.Contains("scene: game", s);
		Assert.DoesNotContain("labelTips", s);
		Assert.True(GameManager.instance.LOADED);
	}

	[Fact]
	public void ProgressOnlyMovesForwardAndUnlocksLevelsAndPacks()
	{
		Game.Start();
		VarsManager v = VarsManager.Instance;
		// Progress only rises. (1,5) is stored; (0,19) lies behind it and repeating (1,5) changes
		// nothing, so both return false.
		Assert.True(v.setProgressChallenge(1, 5));
		Assert.False(v.setProgressChallenge(0, 19));
		Assert.False(v.setProgressChallenge(1, 5));
		Assert.Equal((1, 5), (v.getMaxPack(), v.getMaxLevel()));
		Assert.True(v.isLevelUnlocked(0, 19) && v.isLevelUnlocked(1, 5));
		Assert.False(v.isLevelUnlocked(1, 6) || v.isLevelUnlocked(2, 0));

		// The last level of a pack leads to the next pack; the last level of the game stays put.
		v.CURRENT_PACK = 1; v.CURRENT_LEVEL = 19;
		// From the last level of pack 1, levelNext returns false, moves to (2,0) and stores
		// progress as pack*1000+level, which gives 2000.
		Assert.False(v.levelNext());
		Assert.Equal((2, 0, 2000), (v.CURRENT_PACK, v.CURRENT_LEVEL, SecurePrefs.GetInt("progress_challenge")));
		v.previousLevel();
		Assert.Equal((1, 19), (v.CURRENT_PACK, v.CURRENT_LEVEL));
		v.CURRENT_PACK = 0; v.CURRENT_LEVEL = 0;
		v.previousLevel();
		Assert.Equal((0, 0), (v.CURRENT_PACK, v.CURRENT_LEVEL));
		v.CURRENT_PACK = 3; v.CURRENT_LEVEL = 19;
		// At (3,19), the last level of the last pack, levelNext returns true and moves nothing;
		// progress becomes 3019.
		Assert.True(v.levelNext());
		Assert.Equal((3, 19, 3019), (v.CURRENT_PACK, v.CURRENT_LEVEL, SecurePrefs.GetInt("progress_challenge")));
	}

	[Fact]
	public void KeysAreOneBitPerLevelAndAllKeysNeedsEveryLevel()
	{
		Game.Start();
		VarsManager v = VarsManager.Instance;
		v.gotKey(1, 3);
		v.gotKey(1, 3);
		v.gotKey(1, 0);
		// Level 3 sets bit 3 and level 0 sets bit 0 of keysHash1, so 8+1 = 9. The repeated key
		// changes nothing, and keys count only in their own pack.
		Assert.Equal(9, SecurePrefs.GetInt("keysHash1"));
		Assert.True(v.hasKey(1, 3) && v.hasKey(1, 0));
		Assert.False(v.hasKey(1, 4) || v.hasKey(0, 3));
		for (int p = 0; p < v.PACKS; p++)
			for (int l = 0; l < 20; l++)
				if (p != 3 || l != 19) v.gotKey(p, l);
		Assert.False(v.allGameKeys());
		v.CURRENT_PACK = 3; v.CURRENT_LEVEL = 19;
		v.gotKey();
		Assert.True(v.allGameKeys());
	}
}
