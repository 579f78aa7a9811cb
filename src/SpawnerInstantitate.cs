using UnityEngine;

/// <summary>
/// Holds the plain sprite prefab that Spawner copies for every tile of the level.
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
