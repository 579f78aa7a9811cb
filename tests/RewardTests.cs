using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules under finishing and respawning: the chest rewards and the checkpoint ordering.
public class RewardTests
{
	// Level 1-1 run to the end flag, the good-job screen up.
	static UIRootGoodJobManager Finish(Action before = null)
	{
		Game.Start(before);
		Game.Do("tap Play", "wait 3");
		FlowTests.At(37.5f, 1.5f);
		Game.Do("wait 6");
		return UIRootGoodJobManager.Instance;
	}

	[Fact]
	public void ChestRewardsFollowKeyFirstRewardAndOpenedRules()
	{
		UIRootGoodJobManager gj = Finish();
		int coins = VarsManager.Instance.getCoins();
		Assert.Contains("banner: You need the level's key to open this chest.", Game.Do("tap chest1", "show"));
		Assert.Equal(coins, VarsManager.Instance.getCoins());

		// The first reward is never empty, whatever the roll; later ones can be; each is paid.
		UnityEngine.Random.InitState(7);
		int paid = 0;
		for (int i = 0; i < 20; i++)
		{
			VarsManager.FIRSTREWARD = true;
			gj.set(true, 0, false, 0);
			gj.openChest1();
			Assert.NotEqual("0", gj.labelReward.text);
			paid += int.Parse(gj.labelReward.text);
		}
		Assert.Equal(0, SecurePrefs.GetInt("FIRSTREWARD", 1));
		string[] later = Enumerable.Range(0, 30).Select(i => { gj.set(true, 0, false, 0); gj.openChest2(); return gj.labelReward.text; }).ToArray();
		Assert.Equal(new[] { "0", "100", "50" }, later.Distinct().OrderBy(s => s));
		Assert.Equal(coins + paid + later.Sum(int.Parse), VarsManager.Instance.getCoins());

		// Opening a chest ends the chests for this level, with the reward still shown and once closed.
		coins = VarsManager.Instance.getCoins();
		Game.Do("tap chest3");
		Assert.NotEqual("coffre_open", gj.chest3.spriteName);
		Assert.Contains("banner: You already opened this chest.", Game.Do("wait 3", "tap closeReward", "tap chest3", "show"));
		Assert.Equal(coins, VarsManager.Instance.getCoins());

		// A level whose key was taken on an earlier run shows its chests already opened.
		Finish(() => SecurePrefs.SetInt("keysHash0", 1));
		coins = VarsManager.Instance.getCoins();
		Assert.Contains("banner: You already opened this chest.", Game.Do("tap chest2", "show"));
		Assert.Equal(coins, VarsManager.Instance.getCoins());
	}

	[Fact]
	public void OnlyAHigherCheckpointReplacesTheRespawnPoint()
	{
		Game.IntoLevel();
		GameManager gm = GameManager.instance;
		Assert.True(gm.lastCheckPoint.thatsAllFolks); // the hidden one at the start
		Assert.False(gm.hasPassedACheckPoint);
		CheckPoint Add(int n, float x)
		{
			CheckPoint c = UnityEngine.Object.Instantiate(Prefabs.checkpoint).GetComponent<CheckPoint>();
			c.number = n;
			c.transform.position = new Vector3(x, 1f, 0f);
			return c;
		}
		CheckPoint three = Add(3, 4f), two = Add(2, 6f), otherThree = Add(3, 7f);
		foreach (float x in new[] { 4.5f, 6.5f, 7.5f, 20.5f })
		{
			FlowTests.At(x, 1.5f);
			Game.Do("wait 0.3");
			Assert.Same(three, gm.lastCheckPoint);
		}
		Assert.True(gm.hasPassedACheckPoint);
		FlowTests.At(31.5f, 6.8f); // into the lava
		Assert.Contains("x=4.00 y=1.45 hearts=2/3", Game.Do("wait 1", "show"));
	}
}
