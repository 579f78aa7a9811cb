// Stand-in for the maker's ELLEDEX.PluginScriptBase and PluginProps.InApp: ads, store, sharing, rating, tracking, cloud saves; records each call, the store answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;
using ELLEDEX.PluginProps;

namespace ELLEDEX
{
	public class PluginScriptBase : MonoBehaviour
	{
		public static PluginScriptBase Instance;

		public bool testInapp;
		public List<InApp> listInApp = new List<InApp>();
		public List<string> listLeaderboards = new List<string>();
		public List<string> calls = new List<string>();

		public event Action<byte[]> CloudData;
		public event Action<bool, InAppType, string> InAppTransaction;
		public event Action<string, string> InAppPrice;

		void Awake() { Instance = this; }

		void Record(params object[] a) { Record(calls, "PluginScriptBase", a); }

		/// <summary>One plugin call, kept in its list and written to the log.</summary>
		internal static void Record(List<string> into, string who, object[] a)
		{
			string s = string.Join("|", a);
			into.Add(s);
			Debug.Log(who + ": " + s);
		}

		public void showMoreGames() => Record("showMoreGames");
		public void showNews() => Record("showNews");
		public void share(string text, string title, string subject, string url) => Record("share", text, title, subject, url);
		public void showFacebook(string pageId) => Record("showFacebook", pageId);
		// The store is never paid here: the request is recorded and no purchase is reported.
		public void showBuyFeature(string id, string title, string description, string tag) => Record("showBuyFeature", id, title, description, tag);
		public void restorePurchases() => Record("restorePurchases");
		public void showOtherGames() => Record("showOtherGames");
		public void showLeaderboardAchievements() => Record("showLeaderboardAchievements");
		public void rate() => Record("rate");
		public void GPGSLogin() { Record("GPGSLogin"); AndroidPlugin.GameServices.signIn(); }
		public void showPromo() => Record("showPromo");
		public void startAsk4Rate() => Record("startAsk4Rate");
		public void showAsk4Rate() => Record("showAsk4Rate");
		public void showPub() => Record("showPub");
		public void hidePub() => Record("hidePub");
		public void changeDefaultPub(int id) => Record("changeDefaultPub", id);
		public void track(string page) => Record("track", page);

		// The cloud is the game-services app state slot 0: what was saved last comes back after initCloud,
		// a frame later as a service's answer would (the caller starts before the menus exist).
		public void initCloud()
		{
			Record("initCloud");
			if (AndroidPlugin.GameServices.AppState.Read().TryGetValue(0, out byte[] d)) StartCoroutine(Answer(d));
		}

		System.Collections.IEnumerator Answer(byte[] d) { yield return null; CloudData?.Invoke(d); }

		public void saveDataForCloud(byte[] data, int length)
		{
			Record("saveDataForCloud", length);
			AndroidPlugin.GameServices.AppState.update(0, data.AsSpan(0, length).ToArray());
		}

		public void retrievePrice(string id, string price) { Record("retrievePrice", id, price); InAppPrice?.Invoke(id, price); }

		// How a store result reaches the game (a test's own call, or MyEventHandler handing one on).
		public void transaction(bool success, InAppType type, string id) { Record("transaction", success, type, id); InAppTransaction?.Invoke(success, type, id); }

		public void submitScore(int channel, int score)
		{
			Record("submitScore", channel, score);
			if (channel >= 0 && channel < listLeaderboards.Count) AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[channel], score);
		}
	}
}

namespace ELLEDEX.PluginProps
{
	public class InApp
	{
		public string identifier;
		public string price = "";
		public bool consumable;
	}
}
