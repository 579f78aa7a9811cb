using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using GS = AndroidPlugin.GameServices;

// Progress streams to the cloud after a level and comes back merged.
public class CloudTests
{
	[Fact]
	public void FinishedLevelGoesToTheCloudAndComesBackOnAFreshInstall()
	{
		Game.IntoLevel();
		FlowTests.At(25.5f, 6.5f);
		Game.Do("wait 0.2");
		FlowTests.At(37.5f, 1.5f);
		Game.Do("wait 6");
		int coins = VarsManager.Instance.getCoins();
		Assert.Contains(GS.calls, c => c.StartsWith("AppState.update|0|"));

		// A new install: the prefs file is gone, the cloud beside it is not. The first-run sign-in
		// brings the save back (the home coin label is not kept from the last world, as in a new process).
		string prefs = PlayerPrefs.path;
		File.Delete(prefs);
		Game.Start(() => typeof(UIRootCommonManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null), prefs);
		Assert.Contains("signIn", GS.calls);
		Assert.Contains("AppState.load|0", GS.calls);
		Assert.Equal(coins, VarsManager.Instance.getCoins());
		Assert.Equal(1, VarsManager.Instance.getMaxLevel());
		Assert.True(VarsManager.Instance.hasKey(0, 0));
		Assert.Contains("screen: LevelSelection", Game.Do("tap Play", "show"));
	}

	static void Progress(int coins, int pack, int level, string skin, int keyPack, int keyLevel, ACH ach)
	{
		SecurePrefs.SetInt("coins", coins);
		SecurePrefs.SetInt("progress_challenge", pack * 1000 + level);
		SecurePrefs.SetInt(skin, 1);
		SecurePrefs.SetInt("keysHash" + keyPack, 1 << keyLevel);
		SecurePrefs.SetString("ach_unlocked", new string('0', (int)ach) + "1");
	}

	static bool Ach(ACH a) => ManagerAch.instance.getAchsForCloud()[(int)a] == '1';

	[Fact]
	public void StreamMergesIntoLessProgressAndNeverLowersMore()
	{
		Game.StartAgain(() => Progress(800, 1, 3, "bba_shop_skin_c", 0, 2, ACH.Buy_a_skin));
		VarsManager.Instance.setChapeauDispo("chapeau_b");
		byte[] saved = CloudManagerBBA.instance.streamAllDatasToBytes();
		string text = Encoding.UTF8.GetString(saved);
		Assert.EndsWith("|800|1|3|" + ManagerAch.instance.getAchsForCloud(), text);

		// Into a fresh world: everything comes in.
		Game.Start();
		CloudManagerBBA.instance.unstreamAndUpdateDatasByte(saved);
		VarsManager v = VarsManager.Instance;
		Assert.Equal((800, 1, 3), (v.getCoins(), v.getMaxPack(), v.getMaxLevel()));
		Assert.Equal(1, SecurePrefs.GetInt("bba_shop_skin_c"));
		Assert.True(v.hasKey(0, 2) && Ach(ACH.Buy_a_skin));
		Assert.False(VarsManager.FIRSTTIME);
		Assert.Contains("labelTitle: Hat 2", Game.Do("tap Shop", "tap ShopLeft", "show"));

		// Into a world with more: nothing held goes, nothing goes down.
		Game.StartAgain(() => Progress(5000, 2, 5, "bba_shop_skin_a", 1, 0, ACH.Make_A_Combo));
		CloudManagerBBA.instance.unstreamAndUpdateDatasByte(saved);
		v = VarsManager.Instance;
		Assert.Equal((5000, 2, 5), (v.getCoins(), v.getMaxPack(), v.getMaxLevel()));
		Assert.Equal(1, SecurePrefs.GetInt("bba_shop_skin_a"));
		Assert.Equal(1, SecurePrefs.GetInt("bba_shop_skin_c"));
		Assert.True(v.hasKey(1, 0) && v.hasKey(0, 2) && Ach(ACH.Make_A_Combo) && Ach(ACH.Buy_a_skin));
	}

	[Fact]
	public void KeySSavesNumberedScreenshotsInTheLevel()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Game.IntoLevel();
		Game.Do("key S", "key S");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Screenshot0.png")));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Screenshot1.png")));
	}
}
