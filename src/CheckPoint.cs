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
	public Sprite on;
	public Sprite off;

	SpriteRenderer sr;
	bool passed;

	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		if (sr == null)
			return;
		if (on == null && Spawner.instance != null)
			on = Spawner.instance.SpriteBy("checkpoint");
		if (off == null && Spawner.instance != null)
			off = Spawner.instance.SpriteBy("checkpoint_off");
		sr.sprite = off;
	}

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
		if (sr != null)
			sr.sprite = on;
	}
}
