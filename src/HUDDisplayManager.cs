/*
 * Singleton view for the in-game HUD: hearts, artefacts, the key icon, the coin count and the
 * timer. Hearts fill from the front and empty from the back, while artefacts fill from the back
 * and empty from the front, so each set grows and shrinks at one end.
 */
using UnityEngine;

public class HUDDisplayManager : MonoBehaviour {

	public HearthHUD[] hearths;
	public ArtefactHUD[] artefacts;
	public GameObject artefactsCenter;

	public UISprite key;
	public UILabel labelCoins;
	public UILabel timeLabel;
	public UILabel FPSLabel;
	public UILabel doubleCoin;
	public GameObject coin;
	public GameObject buttonPause;

	public GameObject timer;

	private static HUDDisplayManager instance = null;
	public static HUDDisplayManager Instance{
		get{ return instance; }
	}

	void Awake(){
		// The most recent Awake wins, because there is no duplicate check.
		instance = this;
	}

	void Start(){
		doubleCoin.enabled = VarsManager.Instance.getDoubleCoins();
	}

	public void setMaxHearth(int m){
		for(int i = 0; i< hearths.Length;i++){
			if(i < m){
				hearths[i].gameObject.SetActive(true);
			}else{
				hearths[i].gameObject.SetActive(false);
			}
		}
	}

	public void setHearth(int h){
		for(int i = 0; i< hearths.Length;i++){
			if(i < h){
				hearths[i].setOn();
			}else{
				hearths[i].setOff();
			}
		}
	}

	public void removeHearth(){
		// This scans every heart, including ones hidden by setMaxHearth.
		for(int i = hearths.Length-1; i >= 0;i--){
			if(hearths[i].isOn){
				hearths[i].setOff();
				return;
			}
		}
	}

	public void addHearth(){
		for(int i = 0; i< hearths.Length;i++){
			if(hearths[i].isOn == false){
				hearths[i].setOn();
				return;
			}
		}
	}

	public void removeOneArtefact(){
		for(int i = 0; i< artefacts.Length;i++){
			if(artefacts[i].isOn){
				artefacts[i].setOff();
				return;
			}
		}
	}

	public void addOneArtefact(){
		for(int i = artefacts.Length-1; i >= 0;i--){
			if(artefacts[i].isOn == false){
				artefacts[i].setOn();
				return;
			}
		}
	}

	public void removeAllArtefact(){
		for(int i = 0; i< artefacts.Length;i++){
			artefacts[i].setOff();
		}
	}

	public void findKey(bool found){
		if(found){
			key.spriteName = "spr_key_full";
		}else{
			key.spriteName = "spr_key_empty";
		}
	}

	public void setCoins(int coins){

		labelCoins.text = string.Empty+coins;
	}

	public void setTime(float time){

		// The time is truncated toward zero, so 12.7 shows "12". At zero or below, the timer and
		// label are hidden, and nothing here shows them again.
		timeLabel.text = string.Empty+(int)time;
		if(time <= 0 ){
			
			timer.SetActive(false);
			timeLabel.enabled = false;
		}
	}


}
