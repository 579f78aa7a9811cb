/*
 * Taps the link, share and game-services buttons, then compares the call logs of PluginScriptBase
 * and GameServices with what the game should send. It then feeds the game's event handler the
 * results the services return. Gifts, quest rewards and cloud saves all end up as VarsManager
 * coins and SecurePrefs progress.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AndroidPlugin;
using ELLEDEX;
using UnityEngine;
using Xunit;
using Q = AndroidPlugin.GameServices.Quests;

// Links and social, game services, and what the services hand back to the game.
public class ServicesTests
{
	[Fact]
	public void LinksReachThePluginWithTheTextsTheCodeBuilds()
	{
		Game.Start();
		// Start itself logs calls, so the log is cleared to keep only those of the taps. Tracking
		// calls are filtered out below.
		PluginScriptBase.Instance.calls.Clear();
		Game.Do("tap MoreGames", "tap News", "tap Share", "tap Facebook", "tap Rate", "tap newsLetter", "tap OtherGames");
		Assert.Equal(new[] { "showMoreGames", "showNews",
			"share|I am playing Bubble Platformer, come and try it: http://short.example/app|Bubble Platformer|Bubble Platformer|http://m.studio.example/BBA/",
			"showFacebook|YOUR_FACEBOOK_PAGE_ID", "rate", "showOtherGames" }, PluginScriptBase.Instance.calls.Where(c => !c.StartsWith("track")));
		// The newsletter button opens a URL instead of calling the plugin.
		Assert.StartsWith("http://m.publisher.example/redir.aspx?quid=nl&os=Android", Assert.Single(Application.openedUrls));
	}

	[Fact]
	public void GameServicesDialogSignsInAndOutAndSendsAGiftOnceADay()
	{
		Game.Start(); // the first launch signs in
		Assert.Contains("gameServicesConnected: Sign out", Game.Do("tap GameService", "show"));
		GameServices.calls.Clear();
		Game.Do("tap ShowAchievements", "tap ShowLeaderboards", "tap showQuests", "tap showGifts", "tap sendGifts");
		// A second gift on the same day is refused with a banner, and no second showSend call is
		// made.
		string s = Game.Do("tap sendGifts", "show");
		Assert.Equal(new[] { "Achievements.show", "Leaderboards.showAll", "Quests.show|SELECT_ALL_QUESTS", "Requests.showInbox",
			"Requests.showSend|TYPE_GIFT|money|10|Hey ! Here are 10 coins for you, enjoy !" }, GameServices.calls);
		Assert.Contains("banner: You can only send a gift per day !!", s);
		// ConnectGameService toggles the connection. Signing out hides the services' buttons, and
		// a second tap signs in again.
		Game.Do("tap ConnectGameService");
		s = Game.Do("show");
		Assert.False(GameServices.isSignedIn());
		Assert.Contains("gameServicesConnected: Sign in", s);
		Assert.DoesNotContain("ShowAchievements", s);
		Game.Do("tap ConnectGameService");
		Assert.True(GameServices.isSignedIn());
		Assert.Contains("gameServicesConnected: Sign out", Game.Do("show"));
	}

	[Fact]
	public void GiftsQuestRewardsAndCloudStateReachTheGame()
	{
		Game.Start();
		var vars = VarsManager.Instance;
		var handler = (MyEventHandler)AndroidPlugin.EventHandler.Current;
		handler.GameServices_onRequestUpdated(new List<GameServices.Requests.GameRequest> {
			new GameServices.Requests.GameRequest { requestId = "r1", data = Encoding.UTF8.GetBytes("money") } });
		// A gift request whose data is "money" adds 10 coins to the starting 0.
		Assert.Equal(10, vars.getCoins());
		var quest = new Q.Quest { id = "q1", name = "Jumper", state = Q.Quest.State.COMPLETED,
			currentMilestone = new Q.Milestone { milestoneId = "m1", state = Q.Milestone.State.COMPLETED_NOT_CLAIMED, reward = Encoding.UTF8.GetBytes("20") } };
		Q.quests.Add(quest);
		handler.GameServices_onQuestCompleted(quest);
		// The milestone reward bytes "20" add 20 coins (10+20 = 30), and the milestone is marked
		// claimed.
		Assert.Equal(30, vars.getCoins());
		Assert.Equal(Q.Milestone.State.CLAIMED, quest.currentMilestone.state);
		// What another device saved (more coins, further progress) comes back when signing in again.
		vars.setCoins(700);
		vars.setProgressChallenge(1, 3);
		// Cloud slot 0 gets 700 coins and progress 1003 before the local values are lowered.
		GameServices.AppState.update(0, CloudManagerBBA.instance.streamAllDatasToBytes());
		vars.setCoins(30);
		SecurePrefs.SetInt("progress_challenge", 0);
		// Signing out and back in reads the cloud state back over the lower local values.
		Game.Do("tap GameService", "tap ConnectGameService", "tap ConnectGameService");
		Assert.Equal(700, vars.getCoins());
		Assert.Equal(1003, SecurePrefs.GetInt("progress_challenge"));
	}
}
