using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers itself in yeux, which Spawner empties for every level.
/// </summary>
public class Eyes : MonoBehaviour
{
	public static List<Eyes> yeux = new List<Eyes>();

	void Start()
	{
		yeux.Add(this);
	}

	void OnDestroy()
	{
		yeux.Remove(this);
	}
}
