/*
 * Plays a named sound effect on start, attached here, fading between two radii.
 */
using UnityEngine;

public class PositionnalSound : MonoBehaviour {

	public int rayonMIN;
	public int rayonMAX;
	public string sfx_name;

	void Start () {
		SoundManager.Instance.PlaySoundPositionalWithRollOff (sfx_name, gameObject, rayonMIN, rayonMAX);
	}
}
