/*
 * Receives native plugin callbacks for rating prompts, game-service sign-in, cloud state, in-app
 * purchases, quests and gift requests, and turns each into calls on the game's singletons. Sign-in
 * results update the home game-services dialog and button. A successful sign-in also loads quests,
 * pushes achievements and loads cloud slot 0, and that data and any conflicts are merged through
 * CloudManagerBBA. Purchase results go to the plugin base, and quest and gift callbacks grant
 * coins through VarsManager and show FishScroll popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyEventHandler : AndroidPlugin.EventHandler
{

	public override void Mmusia_onAsk4RateClickYes ()
	{

	}

	public override void Mmusia_onAsk4RateClickNeverAgain ()
	{

	}

	public override void Mmusia_onAsk4RateClickLater ()
	{

	}

	public override void Mmusia_AppOfTheDayReady (string key)
	{
		// The object is found by name on every call; if it is not in the current scene, the key is
		// dropped.
		GameObject obj = GameObject.Find ("NGUIButtonAppOfTheDayAndroid");
		if (obj != null) {
			obj.GetComponent<AppOfTheDay> ().AppOfTheDayReady (key);
		}
	}

	public override void GameServices_onSignInFailed ()
	{
		// Failure and cancel both reset the dialog buttons and the home button to the signed-out
		// state.
		UIRootHomeManager.Instance.dialogOnlyRefreshButtons (false);
		UIRootHomeManager.Instance.switchGameServicesButton (false);
	}

	public override void GameServices_onSignInCanceled ()
	{
		UIRootHomeManager.Instance.dialogOnlyRefreshButtons (false);
		UIRootHomeManager.Instance.switchGameServicesButton (false);
	}

	public override void GameServices_onSignInSucceeded ()
	{
		if (VarsManager.isAmazon()) return;
		// Quests.load receives a fixed selector array, throwAllAchs sends eligible achievements,
		// and AppState.load(0) uses the same slot 0 that onStateConflict resolves.
		AndroidPlugin.GameServices.Quests.load (new []{ 3 });
		
		//Throw eligible achs :
		ManagerAch.instance.throwAllAchs ();

		AndroidPlugin.GameServices.AppState.load (0);
		// The UI refresh runs last and is guarded. An exception here, such as when
		// UIRootHomeManager.Instance is null, is swallowed after the loads above have already been
		// requested.
		try {
			UIRootHomeManager.Instance.dialogOnlyRefreshButtons (true);
			UIRootHomeManager.Instance.switchGameServicesButton (true);

		} catch (System.Exception) {
		}
	}
	
	public override void GameServices_onStateConflict (int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
		if (VarsManager.isAmazon()) return;
		Debug.Log ("CLOUD : GameServices_onStateConflict-----------------------------------------------------");
		Debug.Log ("CLOUD : GameServices_onStateConflict-----------------------------------------------------");
	
		// Server data is merged into local state first. The merged local state is then streamed
		// back as the resolved version, always under key 0 whatever stateKey was passed. Because
		// merging keeps every skin, hat and key and the larger coin count, both copies' unlocks
		// survive.
		if (serverData != null) {
			CloudManagerBBA.instance.unstreamAndUpdateDatasByte (serverData);
		} else
			Debug.Log ("CLOUD : serverdata=null");

		int stateKeyX = 0;
		AndroidPlugin.GameServices.AppState.resolve (stateKeyX, resolvedVersion, CloudManagerBBA.instance.streamAllDatasToBytes (false));
	}
	
	public override void GameServices_onStateLoaded (int statusCode, int stateKey, byte[] data)
	{
		if (VarsManager.isAmazon()) return;
		Debug.Log ("CLOUD : GameServices_onStateLoaded-----------------------------------------------------");

		if (data != null) {
			CloudManagerBBA.instance.unstreamAndUpdateDatasByte (data);
		} else
			Debug.Log ("CLOUD : data=null");
	}
	
	public override void GameServices_onAchievementsLoaded (int statusCode, List<AndroidPlugin.GameServices.Achievements.Achievement> data)
	{
	}
	
	public override void Inapp_onProductDetails (List<AndroidPlugin.Inapp.ProductDetails> data)
	{
		Debug.Log ("Inapp_onProductDetails");
		foreach (AndroidPlugin.Inapp.ProductDetails pd in data) {
			// Each product's price is passed to the plugin base keyed by its product id.
			ELLEDEX.PluginScriptBase.Instance.retrievePrice (pd.productId, pd.price);
		}
	}
	
	public override void Inapp_onPurchaseDetails (List<AndroidPlugin.Inapp.PurchaseDetails> data)
	{
		data.ForEach (this.Inapp_onPurchase);
	}
	
	public override void Inapp_onPurchase (AndroidPlugin.Inapp.PurchaseDetails data)
	{
		Debug.Log ("Inapp_onPurchase " + data.verified + " " + ELLEDEX.PluginScriptBase.Instance.testInapp + " " + data.purchaseState + " " + data.productId);
		// Purchases whose verified flag equals the plugin's testInapp setting are skipped
		// entirely.
		if (data.verified == ELLEDEX.PluginScriptBase.Instance.testInapp)
			return;

		// purchaseState "0" maps to bought, "2" to refunded and any other value to failed; only
		// bought counts as success.
		ELLEDEX.PluginProps.InAppType t = data.purchaseState == "0" ? ELLEDEX.PluginProps.InAppType.InAppBuyed : (data.purchaseState == "2" ? ELLEDEX.PluginProps.InAppType.InAppRefound : ELLEDEX.PluginProps.InAppType.InAppFailed);
		bool success = t == ELLEDEX.PluginProps.InAppType.InAppBuyed;
	
		ELLEDEX.PluginScriptBase.Instance.transaction (success, t, data.productId);
		
		foreach (ELLEDEX.PluginProps.InApp inapp in ELLEDEX.PluginScriptBase.Instance.listInApp) {
			// A successful consumable purchase is consumed by its token so the product can be
			// bought again. Non-consumables and failed purchases keep their token.
			if (success && inapp.identifier == data.productId && inapp.consumable) {
				AndroidPlugin.Inapp.consumePurchase (data.purchaseToken);
			}
		}
	}

	public override void GameServices_onQuestEventResult (int statusCode, List<AndroidPlugin.GameServices.Events.Event> data)
	{
	}

	public override void GameServices_onQuestsLoaded (int statusCode, List<AndroidPlugin.GameServices.Quests.Quest> data)
	{
		if (VarsManager.isAmazon()) return;
		
		try{
		AndroidPlugin.GameServices.Quests.Quest currentQuest = null;
		long questEndTimestamp = 0;	
	
		Debug.Log ("QUEST : " + data.Count + "quests loaded");

		for (int i=0; i<data.Count; i++) {
			AndroidPlugin.GameServices.Quests.Quest q = data [i];

				LogQuest(q);
			
			
			if (q.state == AndroidPlugin.GameServices.Quests.Quest.State.ACCEPTED) {
				// The earliest-ending accepted quest wins, with 0 meaning none is chosen yet: ends
				// of 500, 300 and 800 select 300. Non-accepted quests are only logged.
				if (q.endTimeStamp < questEndTimestamp || questEndTimestamp == 0) {
					Debug.Log ("FIRST !!");
					questEndTimestamp = q.endTimeStamp;
					currentQuest = q;
				}
				if (q.isEndingSoon == true) {
					FishScroll.Popup ("Quest [fef507]'" + q.name + "'[-] ending soon");

				}
			} 
		}
		
		// CurrentQuest is replaced only when an accepted quest exists; otherwise its earlier value
		// stays.
		if(currentQuest != null) {
			Debug.Log ("HAS FIRST QUEST !!");
			Debug.Log ("QUEST END TIMESTAMP " + currentQuest.endTimeStamp);
			UIHomeManager.CurrentQuest = currentQuest;
		} else {
			Debug.Log ("HAS NO FIRST QUEST !!");
		}
		}
		catch (System.Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	public override void GameServices_onQuestCompleted (AndroidPlugin.GameServices.Quests.Quest quest)
	{		
		try{
			LogQuest(quest);

			// Coins are claimed only for a completed quest whose milestone is still unclaimed; the
			// quest becomes CurrentQuest in every case.
			if(quest.state == AndroidPlugin.GameServices.Quests.Quest.State.COMPLETED 
			   && quest.currentMilestone.state == AndroidPlugin.GameServices.Quests.Milestone.State.COMPLETED_NOT_CLAIMED) {
				ClaimCompletedQuest(quest);
			}
				
			
			UIHomeManager.CurrentQuest = quest;
		}
		catch (System.Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	public override void GameServices_onQuestsClicked (AndroidPlugin.GameServices.Quests.Quest quest)
	{
		try{
		LogQuest(quest);
		
		// A completed quest is claimed if still unclaimed. An accepted one gets a popup and a
		// PlayerPrefs entry under its id set to 1. Other states change nothing.
		if(quest.state == AndroidPlugin.GameServices.Quests.Quest.State.COMPLETED) {
			if(quest.currentMilestone.state == AndroidPlugin.GameServices.Quests.Milestone.State.COMPLETED_NOT_CLAIMED) {
				ClaimCompletedQuest(quest);
			} 
			UIHomeManager.CurrentQuest = quest;
		}
		else if(quest.state == AndroidPlugin.GameServices.Quests.Quest.State.ACCEPTED){
			FishScroll.Popup ("Quest [fef507]'" + quest.name + "'[-] accepted");
			PlayerPrefs.SetInt(quest.id, 1);
			UIHomeManager.CurrentQuest = quest;
		}
		}
		catch (System.Exception ex) {
			Debug.LogException(ex);
		}
	}

	private static void ClaimCompletedQuest (AndroidPlugin.GameServices.Quests.Quest quest)
	{
		VarsManager.Track("GPGS/questcompleted");
		// The claim is sent before the reward is parsed. The reward bytes are read as UTF-8
		// digits, so "50" adds 50 coins; text that is not a number throws FormatException to the
		// caller's catch before any coins are added.
		AndroidPlugin.GameServices.Quests.claim (quest.id, quest.currentMilestone.milestoneId);
		
		string rewardData = System.Text.Encoding.UTF8.GetString(quest.currentMilestone.reward);
		int rewardValue = System.Convert.ToInt32(rewardData);
		VarsManager.Instance.setCoins(VarsManager.Instance.getCoins() + rewardValue);

		FishScroll.Popup ("You have earned\n[fef507]" + rewardValue + " coins[-]");
		FishScroll.Popup ("Quest [fef507]'" + quest.name + "'[-] completed");
	}

	private static void LogQuest (AndroidPlugin.GameServices.Quests.Quest q)
	{
			
			// Every caller runs this inside a try block, so an exception while reading the quest
			// or its milestone is logged rather than stopping the handler.
			Debug.Log("-- QUEST --");
			Debug.Log ("   name \t\t\t\t " + q.name 			 + "\n"); 
			Debug.Log ("   state \t\t\t " + q.state 			 + "\n"); 
			Debug.Log ("   id \t\t\t\t " + q.id 				 + "\n"); 
			Debug.Log ("   description \t\t " + q.description  + "\n"); 
			Debug.Log ("   acceptedTimeStamp  " + q.acceptedTimeStamp  + "\n");
			Debug.Log ("   startTimeStamp  \t " + q.startTimeStamp + "\n");
			Debug.Log ("   endTimeStamp\t\t " + q.endTimeStamp	 + "\n"); 
			Debug.Log ("   isEndingSoon \t\t " + q.isEndingSoon  + "\n"); 
			Debug.Log ("   type \t\t\t \t " + q.type  + "\n"); 
			
			AndroidPlugin.GameServices.Quests.Milestone m = q.currentMilestone;
			
			Debug.Log("-- QUEST::MILSTONE --");
			Debug.Log ("   state \t\t \t " + m.state 					 + "\n"); 
			Debug.Log ("   eventId \t\t\t " + m.eventId 					 + "\n"); 
			Debug.Log ("   milestoneId \t\t " + m.milestoneId			 + "\n"); 
			Debug.Log ("   currentProgress \t " + m.currentProgress 	 + "\n");
			Debug.Log ("   targetProgress  \t " + m.targetProgress + "\n");
	}
	
	public override void GameServices_onRequestRemoved (string requestId)
	{
	}
	
	public override void GameServices_onRequestReceived (AndroidPlugin.GameServices.Requests.GameRequest request)
	{
		
		// Only requests not sent by this player produce the popup; coins for gifts are credited in
		// GameServices_onRequestUpdated.
		if(request.mine == false) {
			FishScroll.Popup ("You received a gift from a friend ! Open the googlePlayServices to reclaim it !");
		}
	}
	
	public override void GameServices_onRequestSent (int result)
	{
		// Records the send time through setLastRequesTime; sendGifts in ButtonHomeManager checks
		// isPossibleToSendGest before the next send.
		VarsManager.Track("GPGS/sent10coins");
		VarsManager.Instance.setLastRequesTime();
	}
	
	public override void GameServices_onRequestUpdated (List<AndroidPlugin.GameServices.Requests.GameRequest> requests)
	{
		foreach(AndroidPlugin.GameServices.Requests.GameRequest request in requests)
		{
			string data = System.Text.Encoding.Default.GetString(request.data);
			Debug.Log("GameServices_onRequestUpdated:"+data);
			Debug.Log("GameServices_onRequestUpdated:"+request.requestId);
			// Request data is decoded as text. Exactly "money", the payload sendGifts builds, adds
			// a fixed 10 coins each time it appears; other payloads are only logged.
			if(data.Equals("money")) {
						VarsManager.Track("GPGS/received10coins");
						FishScroll.Popup("You received 10 coins from a friend, enjoy !!");
						VarsManager.Instance.setCoins(VarsManager.Instance.getCoins()+10);
					
			}
		}
	}
	
}
