using UnityEngine;

public class ArtefactHUD : MonoBehaviour {

	public bool isOn;

	/// <summary>
	/// The flag and the sprite are set together; the HUD manager reads only the flag.
	/// </summary>
	public void setOn(){
		isOn = true;
		GetComponent<UISprite>().spriteName = "spr_artefact_full";
	}

	public void setOff(){
		isOn = false;
		GetComponent<UISprite>().spriteName = "spr_artefact_empty";
	}

}
