/*
 * Fills one shop list entry from a ShopManager item and, on click, opens the purchase dialog with
 * that item.
 */
using UnityEngine;

public class MenuItemShop : MonoBehaviour {

	public UILabel labelTitle;
	public UILabel labelDescription;
	public UILabel labelPrice;
	public UILabel labelMagma;
	public string id;
	public int priceMagma;
	public string priceInApp;
	public ShopManager.Item item;
	public UISprite preview;
	public UISprite previewBB;
	public GameObject coin;
	public GameObject bill;

	public void set(ShopManager.Item _item){

		item = _item;
		id = item.id;
		priceMagma = item.priceMagma;
		priceInApp = item.priceInApp;

		labelDescription.text = ShopManager.Instance.getItemDescription(id,false);
		labelTitle.text = ShopManager.Instance.getItemTitle(id,false);
		labelMagma.text = string.Empty+priceMagma;
		if(item.priceInApp.Equals(string.Empty)){
				NGUITools.SetActive(labelPrice.gameObject,false);
				NGUITools.SetActive(bill.gameObject,false);
		}else{
			NGUITools.SetActive(bill.gameObject,true);
		}
		// Items without a magma price are drawn from the in-app atlas at 0.7 scale instead of the
		// skins atlas.
		if(item.priceMagma <= 0){
			NGUITools.SetActive(labelMagma.gameObject,false);
			NGUITools.SetActive(coin,false);
			preview.atlas = UIRootShopManager.Instance.atlasInApp;
			preview.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		}else{
			preview.atlas = UIRootShopManager.Instance.atlasSkins;
			preview.transform.localScale = new Vector3(1,1,1);
		}
		preview.spriteName = _item.image;

			// Only a price of exactly zero hides this sprite. It is not re-enabled here, so an
			// entry that is set again keeps it hidden.
			if(_item.priceMagma == 0){
				previewBB.enabled = false;
			}
	}

	public void OnClick(){
		UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.DialogShop);
		UIRootDialogShopManager.Instance.set(item);
	}
	
}
