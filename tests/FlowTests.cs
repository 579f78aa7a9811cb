/*
 * Plays level 1-1 and checks game rules by their visible effects. Each test starts a fresh run,
 * either with Game.IntoLevel or with Game.Start and a tapped Play when prefs must be seeded first.
 * It then teleports the hero with At and advances time with "wait" commands sent to Game.Do.
 * Assertions read scene objects and singletons directly. They also read the text Game.Do returns
 * for "show", which holds parts such as "x=", "hearts=", "screen:" and "scene:".
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Switches, platforms, checkpoints, finishing, game over, pause, controls and smoke walls in level 1-1
// as the host builds it; far pieces are reached by placing the hero.
public class FlowTests
{
	/// <summary>
	/// Teleports the hero to a world point; callers then wait, usually 0.3 s, so triggers at the
	/// new spot can fire.
	/// </summary>
	internal static void At(float x, float y) { PlayerControl.instance.transform.position = new Vector3(x, y, 0f); }
	static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	/// <summary>
	/// A door counts as shut while its Collider2D is enabled; Single fails unless exactly one
	/// door's name contains the text.
	/// </summary>
	static bool Shut(string door) { return Object.FindObjectsOfType<Door>().Single(d => d.name.Contains(door)).GetComponent<Collider2D>().enabled; }
	static Position Platform() { return Object.FindObjectsOfType<Position>().Single(p => p.movingProperty1 != null && p.GetComponent<Collider2D>()); }
	static bool Playing(string clip) { return SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip); }

	[Fact]
	public void SwitchDrivesDoorsTrapsPlatformsAndSpikesForItsTime()
	{
		Game.IntoLevel();
		SwitchScript sw = One<SwitchScript>();
		Position platform = Platform();
		PicScript spike = One<PicScript>();
		// Hooking the platform and the spike to the switch lets the test see them pause and resume
		// along with the doors.
		sw.li.Add(new Switchable { target = platform, time = 10, retour = true });
		sw.li.Add(new Switchable { target = spike, time = 10, retour = true });
		// Standing on the switch presses it; moving off to 16 shows that the effect lasts without
		// the hero on it.
		At(14.5f, 1.5f);
		Game.Do("wait 0.3");
		At(16f, 1.5f);
		Assert.False(Shut("17, 1") || Shut("27, 5"));
		Assert.True(platform.movingProperty1.paused && spike.paused);
		Game.Do("wait 4");
		Assert.True(Playing("sfx_ingame_timer_tic") || Playing("sfx_ingame_timer_tac"));
		// 0.3 + 4 + 6.5 = 10.8 s is past the 10 s switch time, so the doors shut, motion resumes
		// and the bell sounds.
		Game.Do("wait 6.5");
		Assert.True(Shut("17, 1") && Shut("27, 5"));
		Assert.False(platform.movingProperty1.paused || spike.paused);
		Assert.True(Playing("sfx_ingame_timer_cloche"));

		// A permanent switch holds until the hero dies.
		sw.time = -1;
		At(14.5f, 1.5f);
		Game.Do("wait 0.3");
		At(16f, 1.5f);
		// 12 s is past the old 10 s limit, so the open door shows that time -1 does not run out on
		// its own.
		Game.Do("wait 12");
		Assert.False(Shut("17, 1"));
		PlayerControl.instance.playerHealth.death();
		// Death costs one of three hearts, and the respawn shuts the door.
		Assert.Contains("hearts=2/3", Game.Do("wait 0.3", "show"));
		Assert.True(Shut("17, 1"));
	}

	[Fact]
	public void BreakablePlatformCrumblesAndComesBackMovingOneCarries()
	{
		Game.IntoLevel();
		Friable f = One<Friable>();
		// On the crumbling platform: it still holds after 0.3 s, has given way 1.5 s later, and
		// returns 3 s after that.
		At(14.5f, 4.5f);
		Game.Do("wait 0.3");
		Assert.True(f.GetComponent<Collider2D>().enabled);
		Assert.Contains("y=1.45", Game.Do("wait 1.5", "show")); // crumbled: he fell to the floor
		Assert.False(f.tiles[0].activeSelf);
		Game.Do("wait 3");
		Assert.True(f.tiles[0].activeSelf && f.GetComponent<Collider2D>().enabled);

		At(Platform().GetComponent<Collider2D>().bounds.center.x, 3.5f); // on the moving platform
		Game.Do("wait 0.5");
		float x = PlayerControl.instance.transform.position.x;
		Game.Do("wait 1");
		// He keeps the platform's height while his x moves by more than the one-decimal precision
		// that NotEqual compares at.
		Assert.Equal("y=3.45", Game.Do("show").Split(' ').Single(s => s.StartsWith("y=")));
		Assert.NotEqual(x, PlayerControl.instance.transform.position.x, 1); // carried along

		// A scattered artefact put on it rides it too; pushed off, it stays where it falls.
		At(18.5f, 1.5f);
		PlayerControl.instance.eparpilleArtefacts(1);
		Artefact a = PlayerControl.instance.artefactsPlayer.Single();
		Bounds b = Platform().GetComponent<Collider2D>().bounds;
		a.transform.position = new Vector3(b.center.x, b.max.y + 0.4f, 0f);
		a.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Game.Do("wait 0.3");
		Assert.True(a.rest);
		(x, float px) = (a.transform.position.x, Platform().transform.position.x);
		Game.Do("wait 0.5");
		Assert.Equal(Platform().transform.position.x - px, a.transform.position.x - x, 3);
		// Pushed 2 units past the platform's right edge; 0.6 s lets it fall and settle before x is
		// sampled.
		a.transform.position = new Vector3(b.max.x + 2f, a.transform.position.y, 0f);
		Game.Do("wait 0.6");
		x = a.transform.position.x;
		Game.Do("wait 1");
		Assert.Equal(x, a.transform.position.x);
	}

	[Fact]
	public void CheckpointBecomesTheRespawnPoint()
	{
		Game.IntoLevel();
		Assert.False(GameManager.instance.hasPassedACheckPoint);
		At(20.5f, 1.5f);
		Game.Do("wait 0.3");
		Assert.Equal(1, GameManager.instance.lastCheckPoint.number);
		At(31.5f, 6.8f); // into the lava
		// The lava costs a heart, 3 to 2, and the hero reappears at checkpoint 1 on the floor.
		Assert.Contains("x=20.00 y=1.45 hearts=2/3", Game.Do("wait 1", "show"));
	}

	[Fact]
	public void EndFlagShowsGoodJobPaysTimeAndChestUnlocksNextLevel()
	{
		Game.IntoLevel();
		At(25.5f, 6.5f);
		Game.Do("wait 0.3");
		At(37.5f, 1.5f);
		string s = Game.Do("wait 6", "show");
		Assert.Contains("screen: GoodJob", s);
		int time = VarsManager.Instance.getCoins(); // no coin picked up: the time left is all
		// The time left is paid out as 100 to 120 coins and shown as labelCoins on the GoodJob
		// screen.
		Assert.InRange(time, 100, 120);
		Assert.Contains("labelCoins: " + time, s);
		Assert.True(VarsManager.Instance.hasKey(0, 0));
		Assert.Equal(1, VarsManager.Instance.getMaxLevel());
		Game.Do("tap chest2");
		int reward = VarsManager.Instance.getCoins() - time;
		// The chest's reward is the rise in coins after the tap, either 50 or 100.
		Assert.Contains(reward, new[] { 50, 100 });
		Assert.Contains("labelReward: " + reward, Game.Do("show"));

		// Retrying replays 1-1 with the key still recorded; finishing again and tapping NextLevel
		// loads 1-2.
		Assert.Contains("levelNumber: Level 1-1", Game.Do("tap closeReward", "tap RetryFromGoodJob", "wait 3", "show"));
		Assert.Contains("key=yes", Game.Do("show"));
		At(37.5f, 1.5f);
		Assert.Contains("levelNumber: Level 1-2", Game.Do("wait 6", "tap NextLevel", "wait 3", "show"));

		// The last level of a pack unlocks the next pack.
		VarsManager.Instance.CURRENT_LEVEL = 19;
		// With CURRENT_LEVEL at 19, reaching 21.5, 1.5 in the level now loaded ends the pack and
		// raises the max pack to 1.
		At(21.5f, 1.5f);
		Assert.Contains("banner: A new world is unlocked!", Game.Do("wait 3", "show"));
		Assert.Equal(1, VarsManager.Instance.getMaxPack());
		Assert.Contains("scene: Home", Game.Do("wait 1", "tap Home", "wait 1", "show"));
	}

	[Fact]
	public void GameOverContinueTakesFiftyCoinsAfterACheckpoint()
	{
		// Seeds 60 coins before start, so one 50-coin continue is affordable and a second is not.
		Game.Start(() => SecurePrefs.SetInt("coins", 60));
		Game.Do("tap Play", "wait 3");
		At(20.5f, 1.5f);
		Game.Do("wait 0.3");
		PlayerControl.instance.playerHealth.heart = 0;
		At(31.5f, 6.8f); // into the lava
		string s = Game.Do("wait 1.5", "show");
		Assert.Contains("screen: GameOver", s);
		Assert.Contains(" Continue ", s);
		// Continue respawns the hero at the checkpoint with full hearts and takes 50 coins: 60 -
		// 50 = 10.
		Assert.Contains("x=20.00 y=1.45 hearts=3/3", Game.Do("tap Continue", "show"));
		Assert.Equal(10, VarsManager.Instance.getCoins());

		PlayerControl.instance.playerHealth.heart = 0;
		At(31.5f, 6.8f);
		s = Game.Do("wait 1.5", "show");
		Assert.DoesNotContain(" Continue ", s); // too few coins left
		Assert.Contains("scene: Home", Game.Do("tap Home", "wait 1", "show"));
	}

	[Fact]
	public void PauseFreezesTheLevelWithBubblesInFlight()
	{
		Game.IntoLevel();
		At(12.5f, 1.5f); // the artefact
		// The action button at the artefact puts bubbles in flight just before the pause.
		string s = Game.Do("wait 0.3", "tap btnAction", "tap Pause", "show");
		Assert.Contains("screen: Pause", s);
		Assert.DoesNotContain("script error", s);
		// The last hero line must not change over 2 s, so nothing moves while paused.
		Assert.Equal(s.Split('\n').Last(l => l.Contains("hero:")), Game.Do("wait 2", "show").Split('\n').Last(l => l.Contains("hero:")));
		Assert.Contains("screen: None", Game.Do("tap Resume", "show"));
		Assert.Contains("screen: Pause", Game.Do("background", "foreground", "show"));
		Assert.Contains("levelNumber: Level 1-1", Game.Do("tap RetryFromPause", "wait 3", "show"));
		Assert.Contains("screen: Shop", Game.Do("tap Pause", "tap Shop", "wait 1", "show"));
	}

	[Fact]
	public void ControlsEditorMovesResizesSavesAndResets()
	{
		Game.IntoLevel();
		GameObject left = GameObject.Find("btnLeft");
		Vector3 start = left.transform.localPosition;
		// Each settings change is saved to SecurePrefs at once; the drag moves btnLeft by (30,
		// 40).
		Game.Do("tap Pause", "tap Settings", "drag btnLeft 30 40", "slide sliderOpacity 0.8", "slide sliderSize 0.2");
		Assert.Equal(start.x + 30, SecurePrefs.GetFloat("btnLeftX"));
		Assert.Equal(start.y + 40, SecurePrefs.GetFloat("btnLeftY"));
		Assert.Equal(0.8f, left.GetComponent<UISprite>().alpha);
		Assert.Equal(1.7f, left.transform.localScale.x, 3);
		Assert.Equal(0.2f, SecurePrefs.GetFloat("size"));
		Game.Do("tap Reset");
		Assert.Equal(start, left.transform.localPosition);
		Assert.Equal(start.x, SecurePrefs.GetFloat("btnLeftX"));
		Assert.Equal(0.5f, SecurePrefs.GetFloat("opacity"));
		Assert.Contains("screen: Pause", Game.Do("tap backFromSettings", "show"));
	}

	[Fact]
	public void SmokeWallsHideTheirGroupAndTheScannerShowsThemAll()
	{
		Game.IntoLevel();
		// hiddenWalls is private, so it is read by reflection; it must read 1 once group 1 is
		// hidden.
		FieldInfo found = typeof(ManagerAch).GetField("hiddenWalls", BindingFlags.NonPublic | BindingFlags.Instance);
		SpriteRenderer[] smoke = TileFumee.all.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
		At(30.6f, 1.5f);
		Game.Do("wait 0.3");
		Assert.Equal(4, smoke.Count(r => !r.enabled)); // group 1 only
		Assert.Equal(1, found.GetValue(ManagerAch.instance));
		At(28f, 1.5f);
		Game.Do("wait 0.3");
		Assert.All(smoke, r => Assert.True(r.enabled));

		// A fresh run with the permanent scanner bought: every smoke tile stays visible, drawn
		// with fumeeBonus.
		Game.Start(() => SecurePrefs.SetInt("bba_shop_permanent_scanner", 1));
		Game.Do("tap Play", "wait 3");
		At(30.6f, 1.5f);
		Game.Do("wait 0.3");
		Assert.All(TileFumee.all, g => Assert.True(g.GetComponent<SpriteRenderer>().enabled && g.GetComponent<SpriteRenderer>().material.name == "fumeeBonus"));
	}
}
