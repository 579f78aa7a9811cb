using UnityEngine;

/// <summary>
/// Empty component. The fire button is handled elsewhere: PlayerInputs sets PlayerControl.fire
/// directly.
/// </summary>
public class PlayerFire : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
