using UnityEngine;

/// <summary>
/// The end flag: the hero touching its trigger finishes the level, once.
/// </summary>
public class DrapeauFin : MonoBehaviour
{
	bool reached;

	void OnTriggerEnter2D(Collider2D c)
	{
		if (reached || !GameManager.isHero(c.gameObject.layer))
			return;
		reached = true;
		GameManager.instance.goodJob();
	}
}
