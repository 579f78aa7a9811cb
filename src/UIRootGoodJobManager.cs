/*
 * Runs the end-of-level results screen with three treasure chests. set must be called before set2:
 * it fills the timer, coin and level labels and stores the key and already-opened state, which
 * set2 and the delayed showKey coroutine then read to decide what to show and animate. A chest
 * click goes to openChest1, openChest2 or openChest3. Only when the player holds the key and
 * nothing is open yet does that reach openChest, which draws a reward from rewards, credits the
 * coins, updates achievements and opens a dialog. The dialog closes itself after ten seconds or
 * through closeDialogChest.
 */
using System.Collections;

using UnityEngine;

public class UIRootGoodJobManager : MonoBehaviour {

	public UISprite chest1;

	public UISprite chest2;

	public UISprite chest3;

	public UILabel labelTimer;

	public UILabel labelCoins;

	public UILabel labelReward;

	public UILabel labelLevel;

	public UILabel lbl_content;

	public UISprite key;

	public GameObject dialogReward;

	/// <summary>
	/// Reward amounts by index; index 0 is the empty chest and is the only entry that pays nothing.
	/// </summary>
	private int[] rewards = new int[3] {
			0,
			50,
			100
		};

	[SerializeField]
	private static UIRootGoodJobManager instance = null;

	/// <summary>
	/// Blocks all three chests once true; set seeds it from alreadyGotKey and openChest sets it
	/// after a draw.
	/// </summary>
	private bool alreadyOpened;

	private bool hasKey;

	public GameObject labelKey;

	public GameObject logoBBA;

	/// <summary>
	/// True only while the player has a key and no chest is open; set clears it, set2 raises it and
	/// openChest clears it again.
	/// </summary>
	public bool WAITFORCHOOSEACOFFER;

	public static UIRootGoodJobManager Instance {
		get {
			return instance;
		}
	}

	private void Awake()
	{
		// Each Awake overwrites the static reference, so the most recently awakened instance is
		// the one Instance returns.
		instance = this;
	}

	public void set(bool _key, float time, bool alreadyGotKey, int collectedCoins)
	{
		// The cast truncates, so 12.7 seconds shows as "12".
		labelTimer.text = string.Empty + (int)time;
		labelCoins.text = string.Empty + collectedCoins;
		hasKey = _key;
		alreadyOpened = alreadyGotKey;
		if (alreadyOpened)
		{
			// With a key already used, the key sprite is put at full scale at once instead of
			// waiting for the tween in showKey.
			key.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		logoBBA.SetActive(alreadyGotKey);
		WAITFORCHOOSEACOFFER = false;
		// Replaces "%1s" with one-based pack and level, e.g. CURRENT_PACK 0 and CURRENT_LEVEL 4
		// give "1-5".
		labelLevel.text = ELLEDEX.Managers.TextManager.GetText("res_level").Replace("%1s", string.Concat(VarsManager.Instance.CURRENT_PACK + 1, "-", VarsManager.Instance.CURRENT_LEVEL + 1));
	}

	public void set2()
	{
		StartCoroutine(showKey());
		chest1.gameObject.SetActive(true);
		chest2.gameObject.SetActive(true);
		chest3.gameObject.SetActive(true);
		// The chest objects stay active but their sprites are hidden when a chest was already
		// opened.
		if (alreadyOpened)
		{
			chest1.enabled = false;
			chest2.enabled = false;
			chest3.enabled = false;
		}
		else
		{
			chest1.enabled = true;
			chest2.enabled = true;
			chest3.enabled = true;
		}
		if (hasKey && !alreadyOpened)
		{
			WAITFORCHOOSEACOFFER = true;
		}
	}

	private IEnumerator showKey()
	{
		// The key and chest animations start two seconds after set2.
		yield return new WaitForSeconds(2f);
		if (hasKey)
		{
			TweenScale tween = key.GetComponent<TweenScale>();
			tween.ResetToBeginning();
			tween.PlayForward();
			SoundManager.Instance.PlaySound("sfx_menu_key");
			NGUITools.SetActive(labelKey, true);
		}
		if (!alreadyOpened)
		{
			SoundManager.Instance.PlaySoundDelay("sfx_menu_tresor", 0.9f);
			TweenScale chest1Tween = chest1.GetComponent<TweenScale>();
			chest1Tween.ResetToBeginning();
			chest1Tween.PlayForward();
			TweenScale chest2Tween = chest2.GetComponent<TweenScale>();
			chest2Tween.ResetToBeginning();
			chest2Tween.PlayForward();
			TweenScale chest3Tween = chest3.GetComponent<TweenScale>();
			chest3Tween.ResetToBeginning();
			chest3Tween.PlayForward();
		}
	}

	/// <summary>
	/// openChest1, openChest2 and openChest3 differ only in which sprite switches to the open
	/// graphic; the already-opened check comes first, so a key cannot open a second chest.
	/// </summary>
	public void openChest1()
	{
		if (alreadyOpened)
		{
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_alreadyopened"));
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
		}
		else if (hasKey)
		{
			openChest();
			chest1.spriteName = "coffre_open";
		}
		else
		{
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_needkey"));
		}
	}

	public void openChest2()
	{
		if (alreadyOpened)
		{
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_alreadyopened"));
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
		}
		else if (hasKey)
		{
			openChest();
			chest2.spriteName = "coffre_open";
		}
		else
		{
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_needkey"));
		}
	}

	public void openChest3()
	{
		if (alreadyOpened)
		{
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_alreadyopened"));
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
		}
		else if (hasKey)
		{
			openChest();
			chest3.spriteName = "coffre_open";
		}
		else
		{
			SoundManager.Instance.PlaySound("sfx_menu_notresor");
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("res_needkey"));
		}
	}

	/// <summary>
	/// Picks and pays one reward; alreadyOpened is set at once, so no other chest opens after it.
	/// </summary>
	private void openChest()
	{
		SoundManager.Instance.PlaySound("sfx_menu_opentresor");
		SoundManager.Instance.PlaySoundDelay("sfx_menu_discovertresor", 0.5f);
		NGUITools.SetActive(dialogReward, true);
		// Random.Range with ints excludes the upper bound: on the first reward the index is 1 or 2
		// (50 or 100, never empty), otherwise 0, 1 or 2.
		int reward = rewards[Random.Range((VarsManager.Instance.firstReward()) ? 1 : 0, 3)];
		// The first-reward flag is cleared right after the draw, so only the first chest ever
		// opened is guaranteed to pay.
		if (VarsManager.Instance.firstReward())
		{
			VarsManager.Instance.noMoreFirstReward();
		}
		if (reward == 0)
		{
			ManagerAch.instance.OpenAnEmptyChest();
			lbl_content.text = ELLEDEX.Managers.TextManager.GetText("res_reward_0");
		}
		else
		{
			lbl_content.text = ELLEDEX.Managers.TextManager.GetText("res_reward");
		}
		// Every opened chest is counted, empty ones included; empty ones are also counted
		// separately just above.
		ManagerAch.instance.OpenAChest();
		ManagerAch.instance.checkAchs(false, false);
		ManagerAch.instance.save();
		labelReward.text = string.Empty + reward;
		// An empty chest adds 0 and leaves the coin total unchanged.
		VarsManager.Instance.setCoins(VarsManager.Instance.getCoins() + reward);
		WAITFORCHOOSEACOFFER = false;
		alreadyOpened = true;
		// Started by name so that closeDialogChest can stop it by the same name.
		StartCoroutine("openChest10Sec");
	}

	private IEnumerator openChest10Sec()
	{
		yield return new WaitForSeconds(10f);
		closeDialogChest();
	}

	public void closeDialogChest()
	{
		// Stops the pending auto-close so a manual close is not followed by a second one ten
		// seconds later.
		StopCoroutine("openChest10Sec");
		alreadyOpened = true;
		NGUITools.SetActive(dialogReward, false);
	}
}
