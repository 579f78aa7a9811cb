/*
 * Walks the shop pages and the buy dialog, then hands store results to the game's handler and
 * checks VarsManager and SecurePrefs. Coin purchases are paid on the spot. In-app items are only
 * requested from the plugin and are granted when Bought passes a purchase to MyEventHandler. The
 * remove-ads flag is checked against prefs written by hand and across Game.Restart, as are the
 * settings switches.
 */
using System.Linq;
using ELLEDEX;
using ELLEDEX.PluginProps;
using UnityEngine;
using Xunit;

// The shop, purchases and settings, and the rules of buying and of the remove-ads check.
public class ShopTests
{
	static int Coins => VarsManager.Instance.getCoins();

	// A store result as the store hands it to the game's handler.
	static void Bought(string id) => ((MyEventHandler)AndroidPlugin.EventHandler.Current).Inapp_onPurchase(
		new AndroidPlugin.Inapp.PurchaseDetails { purchaseState = "0", verified = true, productId = id });

	[Fact]
	public void ShopPagesListWhatIsNotBoughtAndTheStoreAnswersUnpaid()
	{
		// With chapeau_c_dispo set, Hat 3 is the only hat offered.
		Game.Start(() => { SecurePrefs.SetInt("bba_shop_skin_b", 1); SecurePrefs.SetInt("chapeau_c_dispo", 1); });
		// The shop opens on the upgrades page, and each page change waits a second for its
		// transition.
		string s = Game.Do("tap Shop", "wait 1", "show");
		Assert.Contains("labelTitle: Upgrades", s);
		Assert.Contains("ItemShop#3.labelTitle: Double coins", s);
		// Skin 2 is owned; of the hats only the one found is offered.
		s = Game.Do("tap ShopLeft", "wait 1", "show");
		Assert.Contains("labelTitle: Skins", s);
		// Skins 3 to 20 fill #2 to #19 with Skin 2 left out, and Hat 3 is the last item at #20.
		Assert.Contains("ItemShop#2.labelTitle: Skin 3", s);
		Assert.Contains("ItemShop#19.labelTitle: Skin 20", s);
		Assert.Contains("ItemShop#20.labelTitle: Hat 3", s);
		Assert.DoesNotContain("ItemShop#21", s);
		// Two page dots, the skins page's lit.
		Assert.Equal(new[] { "icn_selector_current", "icn_selector_others" },
			UIRootShopManager.Instance.gridPuce.transform.Cast<Transform>().Select(t => t.GetComponent<UISprite>().spriteName));
		s = Game.Do("tap ItemShop#20", "show");
		Assert.Contains("screen: DialogShop", s);
		// The hat costs 300 coins, shown in labelMagma.
		Assert.Contains("labelMagma: 300", s);
		Game.Do("tap CloseDialogShop", "tap ShopRight", "wait 1", "tap ItemShop#3", "tap BuyInApp");
		// BuyInApp only asks the plugin to show the purchase with its id, title and description.
		// With no store answer, nothing is granted.
		Assert.Equal("showBuyFeature|bba_shop_permanent_moneyx2|Double coins|Every coin you pick up counts twice.|Purchase - bba_shop_permanent_moneyx2",
			PluginScriptBase.Instance.calls.Last());
		Assert.False(VarsManager.Instance.getDoubleCoins());
	}

	[Fact]
	public void BuyingWithCoinsTakesThePriceOrOffersTheCoinPack()
	{
		Game.Start(() => SecurePrefs.SetInt("coins", 3500));
		string s = Game.Do("tap Shop", "wait 1", "tap ItemShop#3", "tap BuyMagma", "wait 1", "show");
		// Double coins costs 3000, so 3500 - 3000 = 500, and the bought item leaves the page.
		Assert.Equal(500, Coins);
		Assert.True(VarsManager.Instance.getDoubleCoins());
		Assert.Contains("labelCoins: 500", s);
		Assert.Contains("banner: Double coins bought!", s);
		Assert.DoesNotContain("labelTitle: Double coins", s);
		// Unlimited continues (5000) is now third: too dear, so the banner says so and the coin pack is offered.
		s = Game.Do("tap ItemShop#3", "tap BuyMagma", "wait 3", "show");
		// Nothing is taken when the price is above the 500 coins held.
		Assert.Equal(500, Coins);
		Assert.False(VarsManager.Instance.getFreeUnlimitedContinue());
		Assert.Contains("banner: Not enough coins for Unlimited continues.", s);
		Assert.Contains("screen: DialogShop", s);
		Assert.Contains("labelTitle: Bag of coins", s);
	}

	[Fact]
	public void StorePurchasesGiveWhatTheyName()
	{
		Game.Start();
		Bought("bba_shop_permanent_coeur_1");
		Bought("bba_shop_permanent_cresus");
		// coeur_1 brings the hearts to 4, and cresus leaves 99999 coins.
		Assert.Equal(4, VarsManager.Instance.getHearthCount());
		Assert.Equal(99999, Coins);
		Bought("bba_shop_permanent_all");
		// The all pack sets every skin's pref to 1, grants the three upgrades and raises hearts to
		// 6, so the shop has nothing left to list.
		Assert.All(ShopManager.Instance.listSkins, i => Assert.Equal(1, SecurePrefs.GetInt(i.id)));
		Assert.True(VarsManager.Instance.getDoubleCoins() && VarsManager.Instance.getFreeUnlimitedContinue() && VarsManager.Instance.hasDetecteurSmokeWalls());
		Assert.Equal(6, VarsManager.Instance.getHearthCount());
		Assert.DoesNotContain("ItemShop", Game.Do("tap Shop", "wait 1", "show"));
	}

	[Fact]
	public void OnlyAPurchaseResultRemovesTheAds()
	{
		// Hand-written prefs: the plain word, the word ciphered with another key, garbage, the flag itself.
		foreach (var before in new System.Action[] { () => PlayerPrefs.SetString("l", "removeads"),
			() => PlayerPrefs.SetString("l", ShopManager.Encrypt("removeads", "0000000")), () => PlayerPrefs.SetString("l", "0042"),
			() => SecurePrefs.SetInt("PUBREMOVEDBYAD", 1) })
		{
			Game.Start(before);
			// None of these hand-written values sets the flag.
			Assert.False(VarsManager.Instance.PUBREMOVEDBYAD);
		}
		Bought("bba_shop_removeads");
		Assert.False(VarsManager.Instance.PUBREMOVEDBYAD);
		Bought("bba_shop_permanent_scanner");
		Assert.True(VarsManager.Instance.PUBREMOVEDBYAD);
		// Both the flag and the scanner survive a restart.
		Game.Restart();
		Assert.True(VarsManager.Instance.PUBREMOVEDBYAD);
		Assert.True(VarsManager.Instance.hasDetecteurSmokeWalls());
		// A refund takes the item and the ad removal back, for good (called directly: MyEventHandler hands
		// the store's refund on with success=false, which OnInApp ignores).
		PluginScriptBase.Instance.transaction(true, InAppType.InAppRefound, "bba_shop_permanent_scanner");
		Assert.False(VarsManager.Instance.hasDetecteurSmokeWalls());
		Assert.False(VarsManager.Instance.PUBREMOVEDBYAD);
		// The refund survives a restart as well.
		Game.Restart();
		Assert.False(VarsManager.Instance.PUBREMOVEDBYAD);
		Assert.False(VarsManager.Instance.hasDetecteurSmokeWalls());
	}

	/// <summary>
	/// True while a SoundManager source plays the menu loop.
	/// </summary>
	static bool MusicPlaying() =>
		SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == "music_menu_loop_fadeout2");

	[Fact]
	public void SettingsSwitchesStayAfterARestartAndDialogsOpenAndClose()
	{
		Game.Start();
		Assert.True(MusicPlaying());
		Game.Do("tap Settings", "tap SettingsMusic", "tap SettingsSound");
		Assert.False(MusicPlaying());
		// The music and sound switches are kept across a restart and show as off.
		Game.Restart();
		Assert.False(MusicPlaying());
		Assert.Contains("SettingsMusic[btn_check_off] SettingsSound[btn_check_off]", Game.Do("tap Settings", "show"));
		Assert.Contains("labelAbout: Bubble Platformer", Game.Do("tap SettingsAbout", "show"));
		// Each dialog is closed before the next one opens, and its labels leave the dump.
		Game.Do("tap CloseAbout", "tap SettingsCredits");
		string s = Game.Do("show");
		Assert.DoesNotContain("labelAbout", s);
		Assert.Contains("CloseCredits", s);
		Game.Do("tap CloseCredits", "tap SettingsChangelog");
		s = Game.Do("show");
		Assert.DoesNotContain("CloseCredits", s);
		Assert.Contains("labelChangelog: What's new: / v 1.0.0 First Version", s);
		// Privacy opens one URL, and restore calls the plugin and shows a banner. Tapping
		// SettingsMusic again turns the menu music back on.
		Game.Do("tap CloseChangelog", "tap SettingsPrivacyPolicy", "tap SettingsRestorePurchase", "tap SettingsMusic");
		s = Game.Do("show");
		Assert.DoesNotContain("labelChangelog", s);
		Assert.Equal(new[] { "http://studio.example/privacypolicy/" }, Application.openedUrls);
		Assert.Contains("restorePurchases", PluginScriptBase.Instance.calls);
		Assert.Contains("banner: Your purchases have been restored.", s);
		Assert.True(MusicPlaying());
	}
}
