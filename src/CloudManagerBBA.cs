/*
 * Serializes shop unlocks, hat availability, level keys, coins, progress and achievements into one
 * delimited text string, hands it to the plugin for cloud saving, and merges strings that come
 * back into local state. A single instance survives scene loads. saveValues writes, while
 * onCloudLoaded and MyEventHandler's state callbacks read through unstreamAndUpdateDatasByte.
 * Skins, hats and keys are only ever added and coins only raised, so an older cloud copy cannot
 * remove those. Every entry point returns early when the VarsManager store check is true.
 */
using UnityEngine;
using System.Text;

public class CloudManagerBBA : MonoBehaviour
{

	private static CloudManagerBBA _instance = null;
	public static CloudManagerBBA instance {
		get {
			return _instance;
		}
	}

	void Awake ()
	{
		// A second copy destroys itself and its GameObject, so _instance stays the first one.
		if (_instance != null && _instance != this) {
			
			Destroy (this); 
			Destroy (gameObject);

			return;
		}
		_instance = this;

		DontDestroyOnLoad (this);

	}
	
	void Start ()
	{	

		if (VarsManager.isAmazon()) return;

		ELLEDEX.PluginScriptBase.Instance.CloudData += onCloudLoaded;	

		ELLEDEX.PluginScriptBase.Instance.initCloud();

		Debug.Log("CLOUDDEBUG - CloudManagerBBAStart");

	}

	public void onCloudLoaded (byte[] data)
	{
		Debug.Log ("CLOUDDEBUG - onCloudLoaded");
		Debug.Log ("CLOUDLOADED!!");
		unstreamAndUpdateDatasByte (data);
	

	}

	public byte[] streamAllDatasToBytes (bool debug = false)
	{

		string s = streamAllDatas (debug);
		Debug.Log ("CLOUD streamAllDatasToBytes =" + (s));

		return StrToByteArray (s);
	}

	public static byte[] StrToByteArray (string str)
	{
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding ();
		return encoding.GetBytes (str);
	}

	public void unstreamAndUpdateDatasByte (byte[] s)
	{
		if (VarsManager.isAmazon()) return;

		unstreamAndUpdateDatas ((System.Text.Encoding.Default.GetString (s)));

	}

	private string streamAllDatas (bool SHOWDEBUG)
	{
	
		string res = string.Empty;
	
		// Layout, split on '|': 0 skin values, 1 hat flags, 2 empty (from the doubled separator),
		// 3 key flags, 4 coins, 5 max pack, 6 max level, 7 achievement text. Inside a section,
		// each entry ends with '>'. The first 28 listSkins entries are read, so the list must hold
		// at least 28.
		for (int i=0; i<28; i++) {
			res += SecurePrefs.GetInt (ShopManager.Instance.listSkins [i].id);
			res += ">";
		}
		res += "|";
		for (int i=0; i<28; i++) {
			if (ShopManager.Instance.listSkins [i].id.Contains ("chapeau")) {
				if (VarsManager.Instance.isChapeauDispo (ShopManager.Instance.listSkins [i].id.Replace ("bba_shop_", string.Empty)))
					res += "1";
				else
					res += "0";
				res += ">";
			}
		}
		res += "|";
		res += "|";
		for (int i=0; i<10; i++) {
			for (int j=0; j<20; j++) {
				// Keys are written pack-major, 20 per pack, so key (2, 5) is entry 45; the reader
				// indexes i * 20 + j the same way.
				if (VarsManager.Instance.hasKey (i, j)) {
					res += "1";
					Debug.Log ("i=" + i + " j=" + j + " true");
				} else {
					res += "0";
				}
				res += ">";
			}
		}

		res += "|";
		res += (VarsManager.Instance.getCoins () + "").Replace ("|", "");

		//  and the progress :
		res += "|";
		res += VarsManager.Instance.getMaxPack ();
		res += "|";
		res += VarsManager.Instance.getMaxLevel ();

		//  and the achievements:
		res += "|";
		res += ManagerAch.instance.getAchsForCloud ();
	
		return res;
	}

	private void unstreamAndUpdateDatas (string s)
	{
		Debug.Log ("CLOUD  unstreamAndUpdateDatas:" + s);
		string[] array = (s.Split ('|'));
		int i;
		int j;
		
		string[] listSkuSkins = (array [0].Split ('>'));
		for (i = 0; i<28; i++) {
			// Only an exact "1" unlocks a skin; other stored values are skipped and nothing is
			// locked again.
			if (listSkuSkins [i].Equals ("1")) {
				SecurePrefs.SetInt (ShopManager.Instance.listSkins [i].id, 1);
				Debug.Log ("CLOUD i have this " + i + " ieme skin = " + ShopManager.Instance.listSkins [i].id);
			}
		}
		
		//CHAPEAUX
		string[] listSkuChapeaux = (array [1].Split ('>'));
		int cpt = 0;
		for (i=0; i<28; i++) {
			if (ShopManager.Instance.listSkins [i].id.Contains ("chapeau")) {
				if (listSkuChapeaux [cpt].Equals ("1")) {
					VarsManager.Instance.setChapeauDispo (ShopManager.Instance.listSkins [i].id.Replace ("bba_shop_", string.Empty));
				}
				cpt++;
			}
		}

		string[] listKeys = (array [3].Split ('>'));

		// Coins are taken only when the cloud value is higher, so the larger of the two balances
		// wins.
		int newCoins=System.Int32.Parse(array[4]);
		if(newCoins>VarsManager.Instance.getCoins ()){
			VarsManager.Instance.setCoins (newCoins);
			UIRootCommonManager.Instance.refreshCoins();
		}
		for (i=0; i<10; i++) {
			for (j=0; j<20; j++) {
				if (listKeys [i * 20 + j].Equals ("1")) {
					VarsManager.Instance.gotKey (i, j);
				}
			}
		}

		Debug.Log ("CLOUD  recevied progress :" + int.Parse (array [5]) + "-" + int.Parse (array [6]) + " old progress =" + VarsManager.Instance.getMaxPack () + "-" + VarsManager.Instance.getMaxLevel ());
		bool REFRESHUI = VarsManager.Instance.setProgressChallenge (int.Parse (array [5]), int.Parse (array [6]));
		if (REFRESHUI)
			if (UIRootLevelSelectionManager.Instance != null)
				if (UIRootLevelSelectionManager.Instance.started) {
					UIRootLevelSelectionManager.Instance.refresh ();
				}

		//ACHS :
		ManagerAch.instance.parseAchFromCloud (array [7]);

		// Any completed merge ends the first-run state, which makes the Play button skip its
		// first-run shortcut.
		VarsManager.FIRSTTIME = false;
		SecurePrefs.SetInt ("FIRSTTIME", 0);
	}

	public void saveValues ()
	{
		if (VarsManager.isAmazon()) return;

		byte[] data = streamAllDatasToBytes (false);
		Debug.Log ("CLOUD saveValues DONE");

		ELLEDEX.PluginScriptBase.Instance.saveDataForCloud (data, data.Length);


	}



	void Update ()
	{
	}
}
