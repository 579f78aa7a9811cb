/*
 * Runs the shop: it sells skins for in-game coins, turns store purchase and refund callbacks into
 * owned items, coin grants and tracking, and keeps the displayed store prices in step with the
 * plugin's product list. Awake keeps one persistent instance. Start then loads product details,
 * subscribes OnInApp and OnInAppPrice to the plugin, copies prices and restores the ad-removal
 * state. Every recognised store purchase goes through PaidAndroidInApp, which writes an
 * XOR-encoded marker under the "l" preference using a per-device key from getMagicKey. checkL
 * decodes that marker to switch ads off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ELLEDEX;
using MM.Managers;
using AndroidPlugin;


public class ShopManager : MonoBehaviour
{
    static ShopManager _instance;
    public static ShopManager Instance
    {
        get { return _instance; }

    }

    /// <summary>
    /// Keeps a single instance. A second ShopManager destroys its component and its whole
    /// GameObject, then returns before touching _instance, so the first one and its event
    /// subscriptions stay in charge across scene loads.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _instance = this;

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// One shop entry. The id is both the SecurePrefs key that is set to 1 when the item is owned
    /// and the prefix for text keys. priceMagma is the coin cost, and priceInApp is the store price
    /// string, which stays empty until it is filled.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public string id;
        public int priceMagma;
        public string image;
        public string priceInApp = string.Empty;

    }

    /// <summary>
    /// Filled in the inspector. listPermanent must hold at least eight entries in the order that
    /// checkInAppPrice and OnInAppPrice assume, because both address it by fixed index.
    /// </summary>
    public List<Item> listSkins;
    public List<Item> listPermanent;

    public Item currentItem;

    // Use this for initialization
    void Start()
    {
        // Amazon builds stop here, so at start they never subscribe to the plugin events, never
        // copy prices and never run checkL.
        if (VarsManager.isAmazon())
        {
            return;
        }

        Inapp.loadProductDetails();

        // Subscribing here lets later price callbacks refresh listPermanent through OnInAppPrice.
        // The checkInAppPrice call that follows copies whatever prices the plugin list already
        // holds.
        ELLEDEX.PluginScriptBase.Instance.InAppTransaction += OnInApp;
        ELLEDEX.PluginScriptBase.Instance.InAppPrice += OnInAppPrice;

        checkInAppPrice();

        // Restores ad removal from the stored marker on every launch.
        checkL();
    }

	/// <summary>
	/// Removes every "_1", "_2" and "_3" from the id so that tiered items share one text. For
	/// example, "bba_shop_permanent_coeur_2" reads the key "bba_shop_permanent_coeur_description".
	/// </summary>
	public string getItemDescription(string id,bool forInApp)
	{
        id = id.Replace("_1",string.Empty);
        id = id.Replace("_2",string.Empty);
        id = id.Replace("_3",string.Empty);
		return TextManager.GetText(id+"_description");
	}
	
	/// <summary>
	/// Uses the same suffix stripping as getItemDescription, but reads the "_title" key.
	/// </summary>
	public string getItemTitle(string id, bool forInApp)
	{
        id = id.Replace("_1", string.Empty);
        id = id.Replace("_2", string.Empty);
        id = id.Replace("_3", string.Empty);
		return TextManager.GetText(id+"_title");
	}

    /// <summary>
    /// Sells an item for coins. When the balance covers the price, it marks the id owned, deducts
    /// the price, refreshes the counter, closes the dialog and logs the remaining coins. An equal
    /// balance is enough: 100 coins buys a 100-coin item and leaves 0. Both popups name the
    /// dialog's currentItem, not id.
    /// </summary>
    public void buyMagma(string id, int price)
    {
        if (VarsManager.Instance.getCoins() >= price)
        {
            FishScroll.Popup(TextManager.GetText("res_itembought").Replace("%1s", TextManager.GetText(UIRootDialogShopManager.Instance.currentItem + "_title")));
            // Ownership is the SecurePrefs entry under the item id, set to 1; it is written before
            // the coins are deducted.
            SecurePrefs.SetInt(id, 1);
            VarsManager.Instance.setCoins(VarsManager.Instance.getCoins() - price);
            UIRootCommonManager.Instance.refreshCoins();
	
            UIRootDialogShopManager.Instance.close();
            VarsManager.Track("buyWithInGameMoney/" + id + "/remainingCoins=" + VarsManager.Instance.getCoins());

            SoundManager.Instance.PlaySound("sfx_menu_buy");
        }
        else
        {
            FishScroll.Popup(TextManager.GetText("res_notenoughmoney").Replace("%1s", TextManager.GetText(UIRootDialogShopManager.Instance.currentItem + "_title")));
            SoundManager.Instance.PlaySound("sfx_menu_popup");
			// Outside Amazon, a failed purchase is followed by the coin-pack offer. The coroutine
			// is started by name, so this string must match the method name.
			if(VarsManager.isAmazon()==false){
				StartCoroutine("showCresusWithDelay");
			}
        }
    }
	
	/// <summary>
	/// Waits 0.3 seconds so the failure popup shows first, then opens the shop dialog on the cresus
	/// permanent item. It passes null when listPermanent has no entry with that id.
	/// </summary>
	private IEnumerator showCresusWithDelay()
	{
		yield return new WaitForSeconds(0.3f);
		UIRootDialogShopManager.Instance.set(Instance.getInAppItemByName("bba_shop_permanent_cresus"));
	}

    /// <summary>
    /// Linear search of listSkins that returns the first match's coin price, or 0 when the skin is
    /// not listed, which looks the same as a free item.
    /// </summary>
    public int getSkinMagmaPrice(string skin)
    {
        for (int i = 0; i < listSkins.Count; i++)
        {
            if (listSkins[i].id.Equals(skin))
            {
                return listSkins[i].priceMagma;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same search, but returns the store price string; it is empty when the skin is absent or its
    /// price has not been filled yet.
    /// </summary>
    public string getSkinRealPrice(string skin)
    {
        for (int i = 0; i < listSkins.Count; i++)
        {
            if (listSkins[i].id.Equals(skin))
            {
                return listSkins[i].priceInApp;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first skin with that id, or null. Permanent items are found through
    /// getInAppItemByName instead.
    /// </summary>
    public Item getItemByName(string name)
    {
        Item item = null;
        for (int i = 0; i < listSkins.Count; i++)
        {
            if (listSkins[i].id.Equals(name))
            {
                return listSkins[i];            
            }
        }
        return item;

    }

    /// <summary>
    /// Searches listPermanent only and returns the first match, or null.
    /// </summary>
    public Item getInAppItemByName(string name)
    {
        Item item = null;
        for (int i = 0; i < listPermanent.Count; i++)
        {
            if (listPermanent[i].id.Equals(name))
            {
                return listPermanent[i];
            }
        }
        return item;

    }

    /// <summary>
    /// Handles plugin purchase events, and only those with buy true. The identifier is lowercased
    /// to match the eight known products; anything else returns after a log. A purchase
    /// confirmation falls through to the grant steps, a refund clears the entitlement and ad
    /// removal, and any other type returns.
    /// </summary>
    public void OnInApp(bool buy, ELLEDEX.PluginProps.InAppType type, string identifier)
    {
        Debug.Log("[OnInApp] id : " + identifier + " | buy : "+buy+" | type : "+type);
        if (buy)
        {
            bool onlyInApp = true;
			// Matching is case-insensitive here, but the buy tracking, the title key, setInApp and
			// the grant switch below all use the identifier exactly as received.
			string identifierLower = identifier.ToLower();
            switch (identifierLower)
            {
                case "bba_shop_permanent_moneyx2":
                case "bba_shop_permanent_coeur_1":
                case "bba_shop_permanent_coeur_2":
                case "bba_shop_permanent_coeur_3":
                case "bba_shop_permanent_freeunlimitedcontinue":
                case "bba_shop_permanent_cresus":
                case "bba_shop_permanent_scanner":
                case "bba_shop_permanent_all":
                    onlyInApp = true;
                    break;
                default:
                    Debug.Log("WRONGINAPPNAME");
                    onlyInApp = false;
                    return;
            }
            if (onlyInApp)
            {
                switch (type)
                {
                    case ELLEDEX.PluginProps.InAppType.InAppBuyed:
						VarsManager.Track("InApp/purchase/" + identifierLower);
                        break;
                    case ELLEDEX.PluginProps.InAppType.InAppRefound:
						VarsManager.Instance.setInApp(identifierLower,false);
						VarsManager.Track("InApp/Refund/" + identifierLower);
						// Ends here: going on below would mark the item bought and the ads paid again.
						RefundedAndroidInApp();
                        return;
                    default:
                        Debug.Log("INAPP FAILED");
                        return;
                }
                // Every recognised purchase, restored ones included, removes ads, whichever
                // product was bought.
                PaidAndroidInApp();
                // While purchases are being restored, the extra buy tracking is skipped, so
                // restores are not counted as new sales.
                if(VarsManager.RESTORINGPURCHASE==false){
                	VarsManager.Track("InApp/Buy/"+identifier);
                }
                       
                string title = string.Empty;
                // All heart tiers share one title, so the popup reads the same for coeur_1,
                // coeur_2 and coeur_3.
                if(identifier.Contains("coeur"))
                {
                    title = TextManager.GetText("bba_shop_permanent_coeur_title");
                }
                else
                {
                    title = TextManager.GetText(identifier + "_title");
                }

                VarsManager.Instance.setInApp(identifier,true);
                // Cresus sets the balance to exactly 99999 rather than adding to it. The all
                // bundle does the same and also marks every skin and permanent id as owned in
                // SecurePrefs.
                switch (identifier)
                {
                    case "bba_shop_permanent_cresus":
                        VarsManager.Instance.setCoins(99999);

                        UIRootCommonManager.Instance.refreshCoins();
                        break;
                    case "bba_shop_permanent_all":
                        VarsManager.Instance.setCoins(99999);

                        UIRootCommonManager.Instance.refreshCoins();

                        foreach (Item item in Instance.listSkins)
                        {
                            SecurePrefs.SetInt(item.id, 1);
                        }

                        foreach (Item item in Instance.listPermanent)
                        {
                            SecurePrefs.SetInt(item.id, 1);
                        }

                        break;
                }

                FishScroll.Popup(TextManager.GetText("res_itembought").Replace("%1s", title));

                UIRootDialogShopManager.Instance.close();
                UIRootShopManager.Instance.refresh();
            }
        }
    }

    /// <summary>
    /// Copies store prices from the plugin's listInApp into listPermanent through a fixed index map
    /// that is not one-to-one in order; for example, listPermanent[0] takes listInApp[7]. Both
    /// lists need at least eight entries or this throws.
    /// </summary>
    public void checkInAppPrice()
    {
        Debug.Log("[checkInAppPrice]");
        listPermanent[0].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[7].price;
        listPermanent[1].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[5].price;
        listPermanent[2].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[0].price;
        listPermanent[3].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[4].price;
        listPermanent[4].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[6].price;
        listPermanent[5].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[1].price;
        listPermanent[6].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[2].price;
        listPermanent[7].priceInApp = ELLEDEX.PluginScriptBase.Instance.listInApp[3].price;
    }

    /// <summary>
    /// Receives one price from the plugin and writes it into listInApp at the slot chosen from the
    /// identifier, then recopies all eight prices through checkInAppPrice. Identifiers are matched
    /// case-sensitively, and unknown ones are logged and dropped.
    /// </summary>
    void OnInAppPrice(string identifier, string price)
    {
        Debug.Log("[OnInAppPrice] id : " + identifier + " | price : " + price);

        int index = -1;

        switch (identifier)
        {
            case "bba_shop_permanent_moneyx2":
                index = 0;
                break;
            case "bba_shop_permanent_coeur_1":
                index = 1;
                break;
            case "bba_shop_permanent_coeur_2":
                index = 2;
                break;
            case "bba_shop_permanent_coeur_3":
                index = 3;
                break;
            case "bba_shop_permanent_freeunlimitedcontinue":
                index = 4;
                break;
            case "bba_shop_permanent_cresus":
                index = 5;
                break;
            case "bba_shop_permanent_scanner":
                index = 6;
                break;
            case "bba_shop_permanent_all":
                index = 7;
                break;
            default:
                Debug.Log("WRONGINAPPID");
                return;
        }

        ELLEDEX.PluginScriptBase.Instance.listInApp[index].price = price;

        checkInAppPrice();

    }

    #region L

    /// <summary>
    /// Ad-removal state shared by all instances. setL writes it out, and checkL can only raise it
    /// to true.
    /// </summary>
    static bool paid = false;

    static Dictionary<string, int> dp;

    static Dictionary<string, int> dq;

    static Dictionary<string, int> dr;


    /// <summary>
    /// Each Paid and Refunded method runs the same three steps: set the flag, persist it with setL,
    /// then reapply it with checkL so VarsManager sees the change at once.
    /// </summary>
    public void PaidAndroidInApp()
    {
        paid = true;
        setL();
        checkL();
    }

    public void PaidIOSInApp()
    {
        paid = true;
        setL();
        checkL();
    }
    public void RefundedAndroidInApp()
    {
        paid = false;
        setL();
        checkL();
    }
    /// <summary>
    /// Stores the flag in PlayerPrefs under "l": the encoded marker when paid, an empty string
    /// otherwise. Save writes the preferences out immediately instead of waiting for the
    /// application to quit.
    /// </summary>
    public void setL()
    {
        if (paid)
        {
            PlayerPrefs.SetString("l", Encrypt("removeads", ShopManager.getMagicKey()));
        }
        else
        {
            PlayerPrefs.SetString("l", string.Empty);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the marker back. An empty value turns ad removal off. A value that decodes to
    /// "removeads" with this device's key turns it on and sets paid. A non-empty value that decodes
    /// to anything else changes nothing.
    /// </summary>
    public void checkL()
    {
        string a = PlayerPrefs.GetString("l", string.Empty);

        if (a != string.Empty)
        {
            // Decrypt expects groups of four decimal digits, each at most 255; any other input
            // makes it throw.
            a = Decrypt(a, ShopManager.getMagicKey());
            if (a == "removeads")
            {
                paid = true;
                VarsManager.Instance.inAppSoRemoveAds(true);
            }
        }
        else
        {
            VarsManager.Instance.inAppSoRemoveAds(false);
        }

    }
    public void PaidWP8InApp()
    {
        paid = true;
        setL();
        checkL();
    }
    public void RefundedWP8InApp()
    {
        paid = false;
        setL();
        checkL();
    }

    #region Cipher Tools
    /// <summary>
    /// XORs each character with the key character at the same position, cycling through the key,
    /// and writes each result as four zero-padded decimal digits. For example, 'r' (114) with key
    /// character '1' (49) gives 67, written "0067", so the output is four times the input length.
    /// An empty key throws on the modulo.
    /// </summary>
    public static string Encrypt(string strIn, string strKey)
    {
        string strTemp = string.Empty;
        for (int i = 0; i < strIn.Length; ++i)
            strTemp += string.Format("{0:0000}", ((uint)strIn[i]) ^ (uint)strKey[i % strKey.Length]);
        return strTemp;
    }
    #endregion

    /// <summary>
    /// Returns the per-device key stored under "sesame", creating it once if missing. Four random
    /// bytes are read as a uint, reduced modulo 1000000 and offset by 1000000, giving a seven-digit
    /// string from "1000000" to "1999999"; for example, 123456789 gives "1456789". If this
    /// preference is cleared, a new key is made and the stored marker no longer decodes to
    /// "removeads".
    /// </summary>
    public static string getMagicKey()
    {
        string result = PlayerPrefs.GetString("sesame", string.Empty);
        if (result == string.Empty)
        {
            byte[] bytes = new byte[4];
            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(bytes);
            result = (1000000 + (int)(System.BitConverter.ToUInt32(bytes, 0) % 1000000)).ToString();
            PlayerPrefs.SetString("sesame", result);
            PlayerPrefs.Save();
        }

        return result;
    }

    /// <summary>
    /// Reverses Encrypt by reading four digits at a time, parsing them as a byte and XORing it with
    /// the key character at index i/4. For example, the group at offset 8 uses key position 2.
    /// </summary>
    public static string Decrypt(string strIn, string strKey)
    {
        string strTemp = string.Empty;
        for (int i = 0; i < strIn.Length; i += 4)
        {
            byte n = System.Convert.ToByte(strIn.Substring(i, 4));
            strTemp += (char)(n ^ (uint)strKey[(i / 4) % strKey.Length]);
        }
        return strTemp;
    }


    #endregion

}
