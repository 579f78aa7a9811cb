/*
 * Shows the loading screen and keeps it alive across the scene change it starts. Start keeps a
 * single instance, picks a tip and begins loading the "game" scene asynchronously. Meanwhile
 * FixedUpdate cycles the four artefact objects. remove fades the panel out, sets GameManager's
 * LOADED flag and destroys the screen.
 */
using MM.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRootLoadingManager : MonoBehaviour
{
	public UILabel labelTips;

	private static UIRootLoadingManager _instance;

	public List<GameObject> artefacts;

	public UIPanel panel;

	private int actualArtefact;

	public float durationFade;

	private int speed;

	public static UIRootLoadingManager instance
	{
		get
		{
			return _instance;
		}
	}

	private void Start()
	{
		// Start, not Awake, drops any duplicate here, before the scene load begins.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(_instance);
		if (VarsManager.Instance.getCoins() < 100)
		{
			// Under 100 coins the tip is fixed to "tips_14"; otherwise the int Random.Range picks
			// 0 to 14.
			labelTips.text = TextManager.GetText("tips_14");
		}
		else
		{
			labelTips.text = TextManager.GetText("tips_" + Random.Range(0, 15));
		}
		VarsManager.Instance.fromHome = true;
		TileFumee.reset();
		Application.LoadLevelAsync("game");
	}

	private IEnumerator removeC()
	{
		float j = 0f;
		yield return new WaitForSeconds(0.4f);
		bool hidePub = true;
		while (j < durationFade)
		{
			// hidePub runs once, as soon as a third of the fade has passed.
			if (hidePub && j > durationFade / 3f)
			{
				VarsManager.Instance.hidePub();
				hidePub = false;
			}
			j += Time.deltaTime;
			// With durationFade 1.5 the panel alpha is 0.5 at j = 0.75 and reaches 0 at the end.
			panel.alpha = 1f - j / durationFade;
			yield return false;
		}
		GameManager.instance.LOADED = true;
		Destroy(gameObject);
	}

	public void FixedUpdate()
	{
		// The lit artefact advances once every ten FixedUpdate calls.
		speed++;
		if (speed == 10)
		{
			speed = 0;
			nextArtfact();
		}
	}

	public void nextArtfact()
	{
		lightArtefact(actualArtefact);
		actualArtefact++;
		if (actualArtefact >= 4)
		{
			actualArtefact = 0;
		}
	}

	public void lightArtefact(int number)
	{
		// Exactly one of the first four artefacts is active, so the list needs at least four
		// entries.
		for (int i = 0; i < 4; i++)
		{
			if (i == number)
			{
				artefacts[i].SetActive(true);
			}
			else
			{
				artefacts[i].SetActive(false);
			}
		}
	}

	public void remove()
	{
		StartCoroutine(removeC());
	}
}
