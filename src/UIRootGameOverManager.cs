/*
 * Game-over panel that offers a paid continue. On enable, when the player has at least 50 coins or
 * free continues and has passed a checkpoint, it shows the button after one second. It then drains
 * a radial timer and hides the button when the timer empties.
 */
using UnityEngine;
using System.Collections;

public class UIRootGameOverManager : MonoBehaviour {

	public UISprite spriteContinue;
	public GameObject buttonContinue;
	public GameObject labelContinue;

	private static UIRootGameOverManager instance;
	public static UIRootGameOverManager Instance{
		get{ return instance; }
	}
	void Awake(){
		instance = this;
	}

	IEnumerator fillTimer(){
		// Each step removes 0.001 and waits at least 0.01 s, so about 1000 steps take 10 seconds
		// or more. A step can't be shorter than a frame, so at 60 fps the drain lasts near 17
		// seconds.
		while(spriteContinue.fillAmount>0){
			yield return new WaitForSeconds(0.01f);
			spriteContinue.fillAmount -= 0.001f;
		}
		SoundManager.Instance.StopSoundFadeOutWithOwnTimer("sfx_menu_time_fadeout2_loop_",0.2f);
		NGUITools.SetActive(buttonContinue.gameObject,false);
	}

	IEnumerator showButtonContinue(){
		yield return new WaitForSeconds(1);
		SoundManager.Instance.PlaySound("sfx_menu_time_fadeout2_loop_");
		NGUITools.SetActive(buttonContinue.gameObject,true);
		StartCoroutine(fillTimer());
		NGUITools.SetActive(labelContinue,true);
	}

	void OnEnable(){
		if(VarsManager.Instance.getCoins() >= 50 || VarsManager.Instance.getFreeUnlimitedContinue()){

			if(GameManager.instance.hasPassedACheckPoint){
				spriteContinue.fillAmount=1;
				StartCoroutine(showButtonContinue());
			}else{
				NGUITools.SetActive(labelContinue,false);
				NGUITools.SetActive(buttonContinue.gameObject,false);
			}
		}else{
			NGUITools.SetActive(labelContinue,false);
			NGUITools.SetActive(buttonContinue.gameObject,false);
		}
	}

	public void payContinue(){
		// Free unlimited continues skip the 50-coin charge.
		if(!VarsManager.Instance.getFreeUnlimitedContinue()){
			VarsManager.Instance.setCoins(VarsManager.Instance.getCoins()-50);
		}
		SoundManager.Instance.StopSoundFadeOutWithOwnTimer("sfx_menu_time_fadeout2_loop_",0.2f);
		SoundManager.Instance.PlaySound("sfx_menu_buy");
		GameManager.instance.paidContinue();
	}

}
