using UnityEngine;

/// <summary>
/// Lets Spawner's prefabs use its pool directly: prefab.InitPrefab(), prefab.Instantiate().
/// </summary>
public static class SpawnerExtensions
{
	public static void InitPrefab(this GameObject prefab, int count = 0)
	{
		Spawner.InitPrefab(prefab, count);
	}

	public static GameObject Instantiate(this GameObject prefab)
	{
		return Spawner.Instantiate(prefab);
	}
}
