/*
 * Singleton purchase dialog. set fills it from a ShopManager item and keeps the item's id and
 * magma price. close hides it, refreshes the character carousel and returns currentHomeRoot to
 * character selection or to the shop, depending on VarsManager.fromCharacterSelection.
 */
using UnityEngine;

public class UIRootDialogShopManager : MonoBehaviour {

	public UILabel labelDescription;
	public UILabel labelTitle;
	public UILabel labelMagma;
	public UILabel labelInApp;
	public UIButton buttonMagma;
	public UIButton buttonInApp;
	public UISprite image;
	public UISprite skin;
	public string currentItem;
	public int priceMagma;
	public GameObject labelRemoveAds;

	private static UIRootDialogShopManager instance;
	public static UIRootDialogShopManager Instance{
		get{ return instance;}
	}

	void Awake (){
		if(instance != null && instance != this){
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}

	public void close(){
		NGUITools.SetActive(UIHomeManager.Instance.UIRootDialogShop.gameObject,false);
		// Refreshing makes the carousel re-read ownership, so its buy and select buttons reflect
		// any change.
		UIRootCharacterSelectionManager.Instance.refresh();
		if(VarsManager.Instance.fromCharacterSelection){
			GlobalManager.Instance.currentHomeRoot = GlobalEnums.enumHomeRoot.CharacterSelection;
		}else{
			GlobalManager.Instance.currentHomeRoot = GlobalEnums.enumHomeRoot.Shop;
		}
	}
	public void set(ShopManager.Item item){
		currentItem = item.id;
		priceMagma = item.priceMagma;
		labelDescription.text = ShopManager.Instance.getItemDescription(item.id,false);
		labelTitle.text = ShopManager.Instance.getItemTitle(item.id,false);
		Debug.Log("[OpenPurchase] id : "+item.id+" | price inApp : "+item.priceInApp+" | price Magma : "+item.priceMagma);
		// The in-app button and the remove-ads label appear only when the in-app price is
		// non-empty. The magma button appears only when the price is above zero, though its label
		// text is still written.
		if(string.IsNullOrEmpty(item.priceInApp)){
			NGUITools.SetActive(buttonInApp.gameObject,false);
			labelRemoveAds.SetActive(false);
		}else{
			NGUITools.SetActive(buttonInApp.gameObject,true);
			labelInApp.text = item.priceInApp;
			labelRemoveAds.SetActive(true);
		}
		if(item.priceMagma <= 0){
			NGUITools.SetActive(buttonMagma.gameObject,false);
		}else{
			NGUITools.SetActive(buttonMagma.gameObject,true);
		}

		image.spriteName = item.image;
		labelMagma.text = string.Empty+priceMagma;

		// Skins and hats show the item art in the skin sprite over a generic background image;
		// other items use image alone.
		if(item.id.Contains("skin")){
			NGUITools.SetActive(skin.gameObject,true);
			skin.spriteName = item.image;
			image.spriteName = "bubble_blast_shop";
		}else if(item.id.Contains("chapeau")){
			NGUITools.SetActive(skin.gameObject,true);
			skin.spriteName = item.image;
			image.spriteName = "bubble_blast_shop";
		}else{
			NGUITools.SetActive(skin.gameObject,false);
		}
	}
}
