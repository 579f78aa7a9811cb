// Stand-in for the maker's AndroidPlugin: game services, in-app store and the EventHandler callbacks; records each call, signs in, never sells.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AndroidPlugin
{
	// The component the plugin calls back; the game's handler overrides these.
	public class EventHandler : MonoBehaviour
	{
		public static EventHandler Current => FindObjectOfType<EventHandler>();

		// Answers go to whichever handler is alive; as with a native callback, an exception in it is logged, not thrown to the caller.
		internal static void Notify(string what, Action<EventHandler> call)
		{
			EventHandler h = Current;
			Debug.Log("AndroidPlugin -> " + what + (h == null ? " (no handler)" : ""));
			if (h == null) return;
			try { call(h); } catch (Exception e) { Debug.LogException(e); }
		}

		public virtual void Mmusia_onAsk4RateClickYes() { }
		public virtual void Mmusia_onAsk4RateClickNeverAgain() { }
		public virtual void Mmusia_onAsk4RateClickLater() { }
		public virtual void Mmusia_AppOfTheDayReady(string key) { }
		public virtual void GameServices_onSignInFailed() { }
		public virtual void GameServices_onSignInCanceled() { }
		public virtual void GameServices_onSignInSucceeded() { }
		public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) { }
		public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
		public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) { }
		public virtual void Inapp_onProductDetails(List<Inapp.ProductDetails> data) { }
		public virtual void Inapp_onPurchaseDetails(List<Inapp.PurchaseDetails> data) { }
		public virtual void Inapp_onPurchase(Inapp.PurchaseDetails data) { }
		public virtual void GameServices_onQuestEventResult(int statusCode, List<GameServices.Events.Event> data) { }
		public virtual void GameServices_onQuestsLoaded(int statusCode, List<GameServices.Quests.Quest> data) { }
		public virtual void GameServices_onQuestCompleted(GameServices.Quests.Quest quest) { }
		public virtual void GameServices_onQuestsClicked(GameServices.Quests.Quest quest) { }
		public virtual void GameServices_onRequestRemoved(string requestId) { }
		public virtual void GameServices_onRequestReceived(GameServices.Requests.GameRequest request) { }
		public virtual void GameServices_onRequestSent(int result) { }
		public virtual void GameServices_onRequestUpdated(List<GameServices.Requests.GameRequest> requests) { }
	}

	public static class GameServices
	{
		public static readonly List<string> calls = new List<string>();
		static bool signedIn;

		internal static void Record(params object[] a) { ELLEDEX.PluginScriptBase.Record(calls, "GameServices", a); }

		internal static void EngineReset()
		{
			signedIn = false;
			calls.Clear();
			Quests.quests.Clear();
		}

		public static bool isSignedIn() => signedIn;
		// Signing in succeeds on this machine.
		public static void signIn() { Record("signIn"); signedIn = true; EventHandler.Notify("GameServices_onSignInSucceeded", h => h.GameServices_onSignInSucceeded()); }
		public static void signOut() { Record("signOut"); signedIn = false; }

		public static class Achievements
		{
			public class Achievement { }
			public static void show() => Record("Achievements.show");
			public static void unlock(string id) => Record("Achievements.unlock", id);
		}

		public static class Leaderboards
		{
			public static void showAll() => Record("Leaderboards.showAll");
			public static void submitScore(string id, long score) => Record("Leaderboards.submitScore", id, score);
		}

		public static class Quests
		{
			public enum Select { SELECT_ALL_QUESTS }

			public class Quest
			{
				public enum State { ACCEPTED = 3, COMPLETED = 4 }
				public string id, name, description;
				public State state;
				public long acceptedTimeStamp, startTimeStamp, endTimeStamp;
				public bool isEndingSoon;
				public int type;
				public Milestone currentMilestone = new Milestone();
			}

			public class Milestone
			{
				public enum State { COMPLETED_NOT_CLAIMED = 3, CLAIMED = 4 }
				public State state;
				public string eventId, milestoneId;
				public long currentProgress, targetProgress;
				public byte[] reward;
			}

			// The quests the service holds (none unless a test adds some).
			public static readonly List<Quest> quests = new List<Quest>();

			public static void show(Select select) => Record("Quests.show", select);

			// Answers the held quests whose state number is among the selectors.
			public static void load(int[] selectors)
			{
				Record("Quests.load", string.Join(",", selectors));
				var found = quests.FindAll(q => Array.IndexOf(selectors, (int)q.state) >= 0);
				EventHandler.Notify("GameServices_onQuestsLoaded", h => h.GameServices_onQuestsLoaded(0, found));
			}

			public static void claim(string questId, string milestoneId)
			{
				Record("Quests.claim", questId, milestoneId);
				foreach (Quest q in quests)
					if (q.id == questId && q.currentMilestone.milestoneId == milestoneId) q.currentMilestone.state = Milestone.State.CLAIMED;
			}
		}

		public static class Requests
		{
			public enum Type { TYPE_GIFT = 1 }
			public class GameRequest { public string requestId; public bool mine; public byte[] data; }

			public static void showInbox() => Record("Requests.showInbox");

			public static void showSend(Type type, byte[] data, int lifetimeDays, byte[] image, string message)
			{
				Record("Requests.showSend", type, data == null ? "" : System.Text.Encoding.UTF8.GetString(data), lifetimeDays, message);
				EventHandler.Notify("GameServices_onRequestSent", h => h.GameServices_onRequestSent(0));
			}
		}

		// Saved game state by key, kept in the prefs file's path plus ".cloud" (a cloud outlives the app): what was last updated or resolved comes back on load.
		public static class AppState
		{
			static string file => PlayerPrefs.path + ".cloud";

			// The saved states, one `key<TAB>base64` line each.
			internal static Dictionary<int, byte[]> Read()
			{
				var d = new Dictionary<int, byte[]>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) { string[] f = line.Split('\t'); d[int.Parse(f[0])] = Convert.FromBase64String(f[1]); }
				return d;
			}

			static void Write(int key, byte[] data)
			{
				var d = Read();
				d[key] = data ?? new byte[0];
				File.WriteAllLines(file, d.Select(kv => kv.Key + "\t" + Convert.ToBase64String(kv.Value)));
			}

			public static void update(int key, byte[] data) { Record("AppState.update", key, data?.Length ?? 0); Write(key, data); }
			public static void resolve(int key, string version, byte[] data) { Record("AppState.resolve", key, version, data?.Length ?? 0); Write(key, data); }

			public static void load(int key)
			{
				Record("AppState.load", key);
				Read().TryGetValue(key, out byte[] d);
				EventHandler.Notify("GameServices_onStateLoaded", h => h.GameServices_onStateLoaded(0, key, d));
			}
		}

		public static class Events
		{
			public class Event { }
		}
	}

	public static class Inapp
	{
		public class ProductDetails { public string productId, price; }
		public class PurchaseDetails { public bool verified; public string purchaseState, productId, purchaseToken; }

		public static readonly List<string> calls = new List<string>();
		internal static void EngineReset() => calls.Clear();

		static void Record(params object[] a) { ELLEDEX.PluginScriptBase.Record(calls, "Inapp", a); }

		// Answers with the products the store holds (the plugin's listInApp); no purchase ever comes from here.
		public static void loadProductDetails()
		{
			Record("loadProductDetails");
			var list = new List<ProductDetails>();
			ELLEDEX.PluginScriptBase p = ELLEDEX.PluginScriptBase.Instance;
			if (p != null) foreach (var i in p.listInApp) list.Add(new ProductDetails { productId = i.identifier, price = i.price });
			EventHandler.Notify("Inapp_onProductDetails", h => h.Inapp_onProductDetails(list));
		}

		public static void consumePurchase(string token) => Record("consumePurchase", token);
	}
}
