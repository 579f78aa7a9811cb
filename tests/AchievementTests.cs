using UnityEngine;
using Xunit;
using GS = AndroidPlugin.GameServices;

// Achievements, and the banner (FishScroll) queue the game's messages go through.
public class AchievementTests
{
	static bool Has(ACH a) => ManagerAch.instance.getAchsForCloud()[(int)a] == '1';

	[Fact]
	public void HundredthJumpUnlocksSavedAcrossRunsAndReported()
	{
		Game.Start(() => SecurePrefs.SetInt("ach_jumps", 99));
		Game.Do("tap Play", "wait 3", "press btnRight", "wait 0.5", "tap btnJump", "wait 11");
		Assert.Contains("screen: GoodJob", Game.Do("show"));
		Assert.Contains("Achievements.unlock|Jump_100_times", GS.calls);
		Assert.Contains("Achievements.unlock|Finish_a_level_without_shooting", GS.calls);

		// The next run loads them and reports them again once signed in.
		Game.Restart();
		Assert.True(Has(ACH.Jump_100_times));
		Assert.DoesNotContain("Achievements.unlock|Jump_100_times", GS.calls);
		Game.Do("tap GameService", "tap ConnectGameService");
		Assert.Contains("Achievements.unlock|Jump_100_times", GS.calls);
	}

	[Fact]
	public void RulesThresholdsLevelFlagsAndCloudText()
	{
		Game.Start();
		ManagerAch a = ManagerAch.instance;
		// Thresholds: one short of each leaves it locked, reaching it unlocks.
		a.jump(99); a.kill(KindEnnemy.Vollant, 49); a.walk(999); a.foundAHiddenWall();
		for (int i = 0; i < 9; i++) a.death();
		a.checkAchs(false, false);
		Assert.False(Has(ACH.Jump_100_times) || Has(ACH.Suppress_50_Flying_Square) || Has(ACH.Walk_1_km) || Has(ACH.Waste_10_lifes) || Has(ACH.find_10_Hidden_Wall));
		Assert.True(Has(ACH.find_A_Hidden_Wall));
		a.jump(1); a.kill(KindEnnemy.Vollant, 1); a.walk(1000); a.death();
		a.checkAchs(true, true);
		Assert.True(Has(ACH.Jump_100_times) && Has(ACH.Suppress_50_Flying_Square) && Has(ACH.Walk_1_km) && Has(ACH.Waste_10_lifes));
		Assert.False(Has(ACH.Suppress_50_Squares));
		Assert.Contains("Achievements.unlock|Walk_1_km", GS.calls); // signed in on the first run

		// The level's flags block the clean finishes, newGame clears them, and only a finish that
		// is the end of the level and not a death counts.
		ACH[] clean = { ACH.Finish_a_level_without_being_hit, ACH.Finish_a_level_without_hit_an_enemy, ACH.Finish_a_level_without_shooting };
		a.wasHit(); a.hitAnEnnemy(); a.shotABullet();
		a.checkAchs(false, true);
		Assert.DoesNotContain(clean, Has);
		a.newGame();
		a.checkAchs(true, true);
		a.checkAchs(false, false);
		Assert.DoesNotContain(clean, Has);
		a.checkAchs(false, true);
		Assert.All(clean, x => Assert.True(Has(x)));

		// The cloud text: one '0'/'1' per achievement; merging adds and never locks; it is saved.
		string s = a.getAchsForCloud();
		Assert.Equal(System.Enum.GetValues(typeof(ACH)).Length, s.Length);
		Assert.DoesNotContain('|', s);
		Assert.DoesNotContain('>', s);
		a.parseAchFromCloud(new string('0', s.Length - 1) + "1");
		Assert.True(Has(ACH.find_10_Hidden_Wall) && Has(ACH.Jump_100_times));
		Assert.Equal(a.getAchsForCloud(), SecurePrefs.GetString("ach_unlocked"));
	}

	[Fact]
	public void BannerShowsTheLatestQueuedFirstIgnoresRepeatsAndTakesAboutThreeSeconds()
	{
		Game.Start();
		FishScroll.Popup("first"); FishScroll.Popup("second"); FishScroll.Popup("first");
		Assert.Contains("banner: second", Game.Do("wait 0.5", "show"));
		float x = GameObject.Find("FishScroll2").transform.localPosition.x;
		Assert.InRange(x, -395f, -1f); // sliding in
		FishScroll.Popup("second"); // on screen: ignored
		Game.Do("wait 1");
		Assert.Equal(0f, GameObject.Find("FishScroll2").transform.localPosition.x, 2); // staying
		Game.Do("wait 1");
		Assert.InRange(GameObject.Find("FishScroll2").transform.localPosition.x, -395f, -1f); // sliding out
		Assert.Contains("banner: first", Game.Do("wait 0.6", "show"));
		Game.Do("wait 3.1");
		Assert.Null(GameObject.Find("FishScroll2")); // the repeats were never queued
	}
}
