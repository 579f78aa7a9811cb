using UnityEngine;

/// <summary>
/// A pickup (coin, heart, artefact, key, or a hat dropped by an enemy): the hero's touch hands it
/// to PlayerControl, and it leaves once taken.
/// </summary>
public class Collectible : MonoBehaviour
{
	public KindCollectible kind;
	public string chapeauID;

	// Live (active and enabled) collectibles per kind; Spawner clears it for every level.
	public static int[] nalive = new int[5];

	bool taken;

	void OnEnable()
	{
		// A pooled coin comes back through here, so it can be taken again.
		taken = false;
		nalive[(int)kind]++;
	}

	void OnDisable()
	{
		if (nalive[(int)kind] > 0)
			nalive[(int)kind]--;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (!enabled || taken || !GameManager.isHero(c.gameObject.layer))
			return;
		if (PlayerControl.instance.onCollect(kind, this))
			leave();
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		if (!enabled || taken || !GameManager.isHero(c.gameObject.layer))
			return;
		PlayerControl.instance.OnCollision(kind, this);
		// OnCollision takes a hat; anything else only pushes the hero back.
		if (kind == KindCollectible.Hat)
			leave();
	}

	void leave()
	{
		taken = true;
		// Spawner enables the collider again when it reuses a pooled copy.
		Collider2D col = GetComponent<Collider2D>();
		if (col != null)
			col.enabled = false;
		// Pooled copies (coins, artefacts) go back to the pool; the rest are destroyed.
		Spawner.Destroy(gameObject);
	}
}
