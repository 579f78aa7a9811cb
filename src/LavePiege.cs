using UnityEngine;
/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class LavePiege : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
