using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MM.Utils;

/// <summary>
/// A breakable platform (on its collider object): once the hero stands on it, it crumbles after
/// delayBreak and comes back after delayBack, both in game time.
/// </summary>
public class Friable : MonoBehaviour
{
	public List<GameObject> tiles = new List<GameObject>();
	public float delayBreak = 0.5f;
	public float delayBack = 3f;

	Collider2D coll;
	bool startTrigger;
	bool busy;

	void Start()
	{
		coll = GetComponent<Collider2D>();
		startTrigger = coll.isTrigger;
	}

	// The one-way platform is a trigger until PlayerControl makes it solid under the hero, so
	// both kinds of contact count.
	void OnTriggerEnter2D(Collider2D c)
	{
		touch(c.gameObject);
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		touch(c.gameObject);
	}

	void touch(GameObject g)
	{
		if (!busy && GameManager.isHero(g.layer) && heroOnTop())
			StartCoroutine(crumble());
	}

	/// <summary>
	/// The hero's feet are at the platform's top, within its width; a jump from below does not
	/// count.
	/// </summary>
	bool heroOnTop()
	{
		Bounds b = coll.bounds;
		Bounds h = PlayerControl.instance.GetComponent<Collider2D>().bounds;
		return h.min.y >= b.max.y - 0.3f && h.min.y <= b.max.y + 0.2f && h.max.x > b.min.x && h.min.x < b.max.x;
	}

	IEnumerator crumble()
	{
		busy = true;
		SoundManager.Instance.PlaySound("sfx_ingame_friableplateforme_fadeout1_fadein1");
		float end = Timer.getTime() + delayBreak;
		while (Timer.getTime() < end)
			yield return null;

		bool heroOnIt = heroOnTop();
		foreach (var t in tiles)
			t.SetActive(false);
		coll.enabled = false;
		if (heroOnIt)
			PlayerControl.instance.forceNoParent(gameObject);

		end = Timer.getTime() + delayBack;
		while (Timer.getTime() < end)
			yield return null;

		foreach (var t in tiles)
			t.SetActive(true);
		coll.isTrigger = startTrigger;
		coll.enabled = true;
		// forceNoParent made the hero ignore this platform; it can carry him again.
		if (PlayerControl.instance.notThisFriable == gameObject)
			PlayerControl.instance.notThisFriable = null;
		busy = false;
	}
}
