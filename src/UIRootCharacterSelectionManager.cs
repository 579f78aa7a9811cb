/*
 * A carousel for picking the player's skin, where index 0 is the plain character and indices
 * 1..Count map to listSkins[index-1]. Start builds the indicator dots. The arrow handlers wrap the
 * index and call refresh, which updates the dots and the buy, select and play controls and writes
 * the selection to VarsManager. Viewing anything not owned resets the selection to "none", so the
 * entry left showing decides what is stored.
 */
using UnityEngine;

public class UIRootCharacterSelectionManager : MonoBehaviour {

	public UILabel labelTitle;

	public PuceSelection puce;
	public UIGrid gridPuce;
	public int index = 0;

	private static UIRootCharacterSelectionManager instance;

	public GameObject btnLeft;
	public GameObject btnRight;

	public UISprite skin;
	public UISprite apercu_skin;

	public GameObject buttonBuy;
	public GameObject buttonSelect;
	public GameObject btnPlay;

	public string currentSkin;

	public static UIRootCharacterSelectionManager Instance{
				get{ return instance; } 
		}

	public GameObject labelNeedFindHat;

	void Awake(){
		
		// A second instance destroys itself, so Instance keeps the first one.
		if(instance != null && instance != this){
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
		index = 0;
		// This makes Count + 1 dots: one for the plain character plus one per skin. For example, 3
		// skins give 4 dots.
		for(int i =0;i<=ShopManager.Instance.listSkins.Count;i++){
			PuceSelection newPuce = Instantiate(puce);
			newPuce.transform.parent = gridPuce.transform;
			newPuce.transform.localScale = Vector3.one;
			newPuce.set( (i == index) );
		}
		gridPuce.repositionNow = true;
		gridPuce.Reposition();
	}

	public void clickLeft(){
		if(index > 0){
			index--;
			refresh();
		}else{
			// Left from the first entry wraps to the last skin, and right from the last skin wraps
			// back to 0.
			index = ShopManager.Instance.listSkins.Count;
			refresh();
		
		}
	}

	public void clickRight(){
		if(index < ShopManager.Instance.listSkins.Count){
			index++;
			refresh();
		}else{
			index = 0;
			refresh();
		}
	}

	public void refresh(){
		for(int i =0;i<=ShopManager.Instance.listSkins.Count;i++){
			// This relies on the grid's children being the dots, in order, with at least Count + 1
			// of them.
			gridPuce.transform.GetChild(i).GetComponent<PuceSelection>().set( (i == index) );
		}



		if(index == 0){
			labelNeedFindHat.gameObject.SetActive(false);
			buttonBuy.gameObject.SetActive(false);
			buttonSelect.gameObject.SetActive(true);
			VarsManager.Instance.setSelectedSkin("none",0);
			skin.spriteName = string.Empty;
			NGUITools.SetActive(btnPlay, true);
			labelTitle.text = "Bubble Blast";
		}else if(SecurePrefs.GetInt(ShopManager.Instance.listSkins[index-1].id) == 1){
			buttonBuy.gameObject.SetActive(false);
			buttonSelect.gameObject.SetActive(true);
			labelNeedFindHat.gameObject.SetActive(false);

			VarsManager.Instance.setSelectedSkin(ShopManager.Instance.listSkins[index-1].image,index);
			skin.spriteName = ShopManager.Instance.listSkins[index-1].id.Replace("bba_shop_",string.Empty);
			NGUITools.SetActive(btnPlay, true);
			labelTitle.text = ELLEDEX.Managers.TextManager.GetText(ShopManager.Instance.listSkins[index-1].id+"_title");
		}else if(ShopManager.Instance.listSkins[index-1].id.Contains("chapeau")){
			buttonBuy.gameObject.SetActive(VarsManager.Instance.isChapeauDispo(ShopManager.Instance.listSkins[index-1].id.Replace("bba_shop_",string.Empty)));
			buttonSelect.gameObject.SetActive(false);
			labelNeedFindHat.gameObject.SetActive(!VarsManager.Instance.isChapeauDispo(ShopManager.Instance.listSkins[index-1].id.Replace("bba_shop_",string.Empty)));
			VarsManager.Instance.setSelectedSkin("none",0);
			skin.spriteName = ShopManager.Instance.listSkins[index-1].id.Replace("bba_shop_",string.Empty);
			NGUITools.SetActive(btnPlay, false);
			currentSkin = ShopManager.Instance.listSkins[index-1].id;
			labelTitle.text = ELLEDEX.Managers.TextManager.GetText(ShopManager.Instance.listSkins[index-1].id+"_title");
				}else{
			buttonBuy.gameObject.SetActive(true);
			buttonSelect.gameObject.SetActive(false);
			labelNeedFindHat.gameObject.SetActive(false);
			VarsManager.Instance.setSelectedSkin("none",0);
			skin.spriteName = ShopManager.Instance.listSkins[index-1].id.Replace("bba_shop_",string.Empty);
			NGUITools.SetActive(btnPlay, false);
			currentSkin = ShopManager.Instance.listSkins[index-1].id;
			labelTitle.text = ELLEDEX.Managers.TextManager.GetText(ShopManager.Instance.listSkins[index-1].id+"_title");
		}

		// The hint label doubles as the flag for an unfound hat, which is drawn as a black
		// silhouette.
		if(labelNeedFindHat.activeSelf){
			skin.color = Color.black;
			apercu_skin.color = Color.black;
		}else{
			skin.color = Color.white;
			apercu_skin.color = Color.white;
		}

	}

}
