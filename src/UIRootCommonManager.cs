/*
 * Singleton for the shared coin counter. A balance of exactly 99999 is shown as an infinity
 * texture in place of the number.
 */
using UnityEngine;

public class UIRootCommonManager : MonoBehaviour {

	public UILabel labelCoins;
	public UISprite spriteCoins;
	public UITexture infinite;

	private static UIRootCommonManager instance = null;
	public static UIRootCommonManager Instance{
		get{ return instance; }
	}
	void Awake(){
		if(instance != null && instance != this){
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}

	void Start()
	{
		refreshCoins();
	}
	
	public void showCoins(bool show){
		if(show){
			int coins = VarsManager.Instance.getCoins();

			// This uses the same 99999 test as refreshCoins, so both make the same choice between
			// label and infinity.
			if(coins == 99999){
				labelCoins.enabled = false;
				infinite.enabled = true;
			}else{
				infinite.enabled = false;
				labelCoins.enabled = true;
			}
		}else{
			labelCoins.enabled = false;
			infinite.enabled = false;
		}
		spriteCoins.enabled = show;
	}

	public void refreshCoins(){
		int coins = VarsManager.Instance.getCoins();
		labelCoins.text =  string.Empty+coins;
		// The text is always updated, but label and infinity visibility switch only on these four
		// home screens. Elsewhere they keep whatever showCoins last set.
		if(GlobalManager.Instance.currentHomeRoot == GlobalEnums.enumHomeRoot.Shop || 
		   GlobalManager.Instance.currentHomeRoot == GlobalEnums.enumHomeRoot.LevelSelection || 
		   GlobalManager.Instance.currentHomeRoot == GlobalEnums.enumHomeRoot.CharacterSelection ||
		   GlobalManager.Instance.currentHomeRoot == GlobalEnums.enumHomeRoot.DialogShop){

			if(coins == 99999){
				labelCoins.enabled = false;
				infinite.enabled = true;
			}else{
				infinite.enabled = false;
				labelCoins.enabled = true;
			}
		}

	}
}
