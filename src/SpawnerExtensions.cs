using UnityEngine;

/// <summary>
/// Lets Spawner's prefabs use its pool directly: prefab.InitPrefab(), prefab.Instantiate().
/// </summary>
public static class SpawnerExtensions
{
	public static void InitPrefab(this GameObject prefab)
	{
		Spawner.InitPrefab(prefab, 0);
	}

	public static GameObject Instantiate(this GameObject prefab)
	{
		return Spawner.Instantiate(prefab);
	}
}
