/*
 * Holds a heart's lit state and swaps its sprite between full and empty to match.
 */
using UnityEngine;

public class HearthHUD : MonoBehaviour {

	public bool isOn;

	public void setOn(){
		isOn = true;
		GetComponent<UISprite>().spriteName = "spr_heart_full";
	}

	public void setOff(){
		isOn = false;
		GetComponent<UISprite>().spriteName = "spr_heart_empty";
	}
			

}
