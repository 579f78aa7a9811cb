/*
 * Fills the shop screen with the items a player has not bought yet, split into two categories
 * chosen by index: 0 for skins and 1 for permanent items. Start builds one indicator dot per
 * category and registers the item view with Spawner. refresh, called on enable and by the arrow
 * buttons, sets the title, list and arrows, then starts the addItems coroutine, which clears the
 * grid at the end of the frame and spawns a view for each eligible item. lstItems is the state
 * refresh hands to that coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MM.Managers;
using MM.Utils;

public class UIRootShopManager : MonoBehaviour {

	public UIAtlas atlasInApp;
	public UIAtlas atlasSkins;
	
	public MenuItemShop prefabItemShop;
	public UIGrid grid;
	public UILabel labelTitle;
	public UILabel labelEmpty;

	public PuceSelection puce;
	public UIGrid gridPuce;
	
	public int index;
	/// <summary>
	/// Number of indicator dots made in Start and kept by refresh.
	/// </summary>
	public int CATEGORY_COUNT = 2;//maxIndex as nb

	/**
	 * Singleton
	 */
	private static UIRootShopManager instance;
	
	
	public static UIRootShopManager Instance {
		get{ 
			return instance;
		}
	}
	
	/*
	 * At the awake, set or destroy the instance of singleton
	 */
	void Awake() {
		if(instance!=null && instance!=this) {
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}


	void OnEnable() {
		// Each time the shop opens it shows the permanent items first.
		index = 1;
		refresh();
	}

	// Use this for initialization
	void Start () {
		index = 1;
		lstItems = ShopManager.Instance.listSkins;
		//initialize puce
		for(int i=0; i<CATEGORY_COUNT; i++) {
			PuceSelection itemPuce = Instantiate(puce);
			itemPuce.transform.parent = gridPuce.transform;
			itemPuce.transform.localScale = Vector3.one;
			itemPuce.set(i == index);
		}
		
		gridPuce.repositionNow = true;
		gridPuce.Reposition();

		// Registers the item prefab with Spawner with a count of 50, before addItems calls
		// Spawner.Instantiate on it.
		Spawner.InitPrefab(prefabItemShop.gameObject, 50);
	}
	
	public GameObject btnLeft;
	public GameObject btnRight;
	public GameObject btnNext;
	public GameObject btnPlay;
	public void clickLeft() {
		if(index > 0) {
			index--;
			refresh();
		}
	}
	
	public void clickRight() {
		// The index range is 0 to 1, so clickRight stops at the permanent list.
		if(index < 1) {
			index++;
			refresh();
		}
		
	}
	
	public void refresh() {
		showButtonsPlay(!VarsManager.Instance.fromHome);
		
		lstItems = null;

		switch(index) {
		case 0:
			labelTitle.text = TextManager.GetText("shop_skins");
			lstItems = ShopManager.Instance.listSkins;
			// Each end hides the arrow that would leave the range: at 0 only the right arrow
			// shows, at 1 only the left.
			btnLeft.gameObject.SetActive (false);
			btnRight.gameObject.SetActive (true);
			break;
		case 1:
			labelTitle.text = TextManager.GetText("shop_artefacts");
			lstItems = ShopManager.Instance.listPermanent;
			btnLeft.gameObject.SetActive (true);
			btnRight.gameObject.SetActive (false);
			break;
		}
			
		//clean grid puce
		for(int i=CATEGORY_COUNT; i<gridPuce.transform.childCount; i++) {
			// The first CATEGORY_COUNT indicators, made in Start, stay; only extra ones go.
			Destroy(gridPuce.transform.GetChild(i).gameObject);
		}
		
		//add items
		if(transform.parent.gameObject.activeSelf) {
			// The check above skips the coroutine while the parent is hidden, since Unity will not
			// run a coroutine on an inactive object.
			StartCoroutine("addItems");
		}
		//refresh position  
		if(gridPuce.transform.childCount > 0) {
			// OnEnable can run before Start has made the dots, so the count check above avoids
			// reading children that do not exist yet.
			for(int i=0; i<CATEGORY_COUNT; i++) {
				gridPuce.transform.GetChild(i).GetComponent<PuceSelection>().set(i == index);
			}
		}
	}

	List<ShopManager.Item> lstItems;
	public UIScrollView scrollView;
	
	public void showButtonsPlay(bool show) {
		btnPlay.SetActive(show);
		btnNext.SetActive(show);
	}
	
	IEnumerator addItems() {
		//clean grid
		yield return new WaitForEndOfFrame();
		// Old views are destroyed from the last child back; Destroy takes effect later, so reading
		// children by index stays valid during the loop.
		int childs = grid.transform.childCount;
		for (int i = childs - 1; i >= 0; i--) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		grid.repositionNow = true;
		grid.Reposition();
		scrollView.ResetPosition();

		bool firstHeartBought = false;
		bool secondHeartBought = false;

		int nbItems = 0;
				
		for(int i=0; i<lstItems.Count; i++) {
			// An owned id holds 1 in SecurePrefs, so only ids stored as 0 are listed.
			if(SecurePrefs.GetInt(lstItems[i].id) == 0) {
				// Hat items appear only once unlocked: for an id "bba_shop_chapeau_x" the check
				// passes "chapeau_x" to isChapeauDispo, which looks up "chapeau_x_dispo".
				if(!lstItems[i].id.Contains("chapeau") || (lstItems[i].id.Contains("chapeau") && VarsManager.Instance.isChapeauDispo(lstItems[i].id.Replace("bba_shop_", string.Empty)))) {
					nbItems++;
					MenuItemShop item = Spawner.Instantiate(prefabItemShop.gameObject).GetComponent<MenuItemShop>();
					item.transform.parent = grid.transform;
					item.transform.localScale = Vector3.one;
					item.set(lstItems[i]);
				}
			} else {
				if(lstItems[i].id.Equals("bba_shop_permanent_coeur_1"))
					firstHeartBought = true;
				if(lstItems[i].id.Equals("bba_shop_permanent_coeur_2"))
					secondHeartBought = true;
			}
		}

		// With nothing left to buy the empty label shows instead of a bare grid.
		if(nbItems == 0) {
			NGUITools.SetActive(labelEmpty.gameObject, true);
		} else {
			NGUITools.SetActive(labelEmpty.gameObject, false);
		}


		// A second reposition lays out the new views and puts the scroll view back at its start.
		grid.repositionNow = true;
		grid.Reposition();
		scrollView.ResetPosition();
	}
}
