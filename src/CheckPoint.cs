using UnityEngine;

/// <summary>
/// The hero's first touch makes it the respawn point (GameManager keeps the highest number) and
/// lights it.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public int number;
	// Set on the hidden start point that Spawner.Spawn makes.
	public bool thatsAllFolks;

	bool passed;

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
		if (passed || !GameManager.isHero(g.layer))
			return;
		passed = true;
		GameManager.instance.setLastCheckPoint(this, false);
		// The prefab shows it unlit; the lit sprite is among the level's.
		GetComponent<SpriteRenderer>().sprite = Spawner.instance.SpriteBy("checkpoint");
	}
}
