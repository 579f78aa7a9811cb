using UnityEngine;

/// <summary>
/// Holds the prefabs Spawner copies for the level, such as the plain sprite of every tile.
/// </summary>
public class SpawnerInstantitate : MonoBehaviour
{
	public static SpawnerInstantitate instance;

	// Must carry a SpriteRenderer.
	public GameObject simpleSpritePrefab;

	void Awake()
	{
		instance = this;
	}
}
