using UnityEngine;
using MM.Utils;

/// <summary>
/// Persistent singleton holding saved progress, settings, purchases and gift timing; it survives
/// scene loads.
/// </summary>
public class VarsManager : MonoBehaviour
{
	public Texture2D giftAndroidTexture;

	//DEBUG
	public bool GOTOCOMINGSOON = false;
	//END

	public bool RESETPLAYERPREFS = false;
	
	public static bool FIRSTTIME = false;
	public static bool FIRSTREWARD = false;

	//Nombre de packs du jeu
	public int PACKS;
		
	public bool DEBUGLEVELS;

	//Pack courant
	public int CURRENT_PACK = 0;
	//Niveau en cours
	public int CURRENT_LEVEL = 0;
	//Temps du niveau courant
	public float CURRENT_LEVEL_TIME;
	
	// Instance du singleton
	private static VarsManager _instance;
	public static VarsManager Instance
	{
		get
		{
			return _instance;
		}
	}
	public void Update() {
		if(RESETPLAYERPREFS) {
			PlayerPrefs.DeleteAll();
			RESETPLAYERPREFS = false;
		}
	}
	
	public void NOMOREFISTTIME() {
		FIRSTTIME = false;
		SecurePrefs.SetInt("FIRSTTIME", 0);
	}
	
	//Au chargement des composants
	void Awake() {
		// On initialise l'instance
		if(_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else
			_instance = this;

		// On empêche la destruction du MM Manager
		DontDestroyOnLoad(Instance);
		
		initKeysHash();
		TileFumee.reset();

		// A missing key defaults to 1, so a fresh install counts as a first run and a first
		// reward.
		FIRSTTIME = SecurePrefs.GetInt("FIRSTTIME", 1) == 1;
		FIRSTREWARD = SecurePrefs.GetInt("FIRSTREWARD", 1) == 1;
	}
	
	public bool firstReward() {
		return FIRSTREWARD;
	}
	
	public void noMoreFirstReward() {
		FIRSTREWARD = false;
		SecurePrefs.SetInt("FIRSTREWARD", 0);
	}
	
	public int getCoins() {
		// Owning this upgrade or having debug levels on reports a fixed 99999 coins, whatever
		// value is saved.
		if(getInApp("bba_shop_permanent_cresus")) {
			return 99999;
		}

		if(DEBUGLEVELS)
			return 99999;

		return SecurePrefs.GetInt("coins", 0);
	}
	
	public void setCoins(int coins) {
		SecurePrefs.SetInt("coins", coins);
	}
	
	//Au chargement du niveau
	void Start() {
		// Calling with 0,0 only writes when nothing higher is stored, which makes sure the
		// progress key exists.
		setProgressChallenge(0, 0);
		
		// The saved key names use this spelling; renaming them would reset players' saved
		// settings.
		MUSIC = SecurePrefs.GetInt("setttingmusic", 1) == 1;
		SOUND = SecurePrefs.GetInt("setttingsound", 1) == 1;
		PUBREMOVEDBYAD = SecurePrefs.GetInt("PUBREMOVEDBYAD", 0) == 1;

		if(!DEBUGLEVELS)
			CURRENT_PACK = getMaxPack();
	}
	
	public bool getMusic() {
		return MUSIC;
	}
	
	public void setMusic(bool music) {
		SecurePrefs.SetInt("setttingmusic", music ? 1 : 0);
		MUSIC = music;
	}
	
	public bool getSound() {
		return SOUND;
	}
	
	public void setSound(bool sound) {
		SecurePrefs.SetInt("setttingsound", sound ? 1 : 0);
		SOUND = sound;
	}
	
	public string getSelectedSkin() {
		// An empty saved skin name is treated as none.
		if(SecurePrefs.GetString("selectedSkin", "none").Equals (string.Empty))
			return "none";
		return SecurePrefs.GetString("selectedSkin", "none");
	}
	
	public void setSelectedSkin(string skin, int lastGoodIndex) {
		SecurePrefs.SetString("selectedSkin", skin);
		SecurePrefs.SetInt("selectedSkinlastGoodIndex", lastGoodIndex);
	}
	
	public int getSelectedSkinLastGoodIndex() {
		return SecurePrefs.GetInt("selectedSkinlastGoodIndex", 0);
	}
	
	
	public int getMaxPack() {
		if(DEBUGLEVELS)
			return 4;
		
		// Progress is stored as one number, pack times 1000 plus level; for example 2015 is pack
		// 2, level 15.
		return (SecurePrefs.GetInt("progress_challenge") / 1000);
	}
	public int getMaxLevel() {
		if(DEBUGLEVELS)
			return 20;
		
		return (SecurePrefs.GetInt("progress_challenge") % 1000);
	}
	
	//checks if the player can accede to this pack
	//@param _pack : pack index
	//RETURN : TRUE if CAN acceed
	//		   FALSE if CANT acceed
	public bool isPackUnlocked(int _pack) {
		//The player progression is gt or eq this pack index
		if( _pack <= getMaxPack() )
			return true;
		
		return false;
	}
	
	//checks if the player can accede to this level in selected pack
	//@param _pack : pack index
	//@param _level : pack level
	//RETURN : TRUE if CAN access
	//		   FALSE if CANT access
	public bool isLevelUnlocked(int _pack, int _level) { //verifie si le niveau est dispo
		//(PACK PROGRESS IS GT THIS PACK) OR (player progression pack is eq to this pack && player progression level is gt or eq to this level index)
		if ( (_pack < getMaxPack()) || (_pack == getMaxPack() && _level <= getMaxLevel()) )
			return true;
		
		return false;
	}
	
	
	//Sets the progression for the current challenger (current game)
	//@param PACK : pack index
	//@param LEVEL : level index
	public bool setProgressChallenge(int _pack, int _level) {
		// Progress only moves forward; a lower or equal pack and level pair is ignored, and true
		// comes back only when it was saved.
		if (_pack*1000+_level > SecurePrefs.GetInt("progress_challenge")) {
			SecurePrefs.SetInt("progress_challenge",_pack*1000+_level);
			return true;
		}
		return false;
	}
	
	
	
	//Store
	public int getHearthCount() {
		// The base life count is 3, with one more for each heart upgrade bought, up to 6.
		int cpt = 3 + SecurePrefs.GetInt("bba_shop_permanent_coeur_1", 0) + SecurePrefs.GetInt("bba_shop_permanent_coeur_2", 0) +
						SecurePrefs.GetInt("bba_shop_permanent_coeur_3", 0);
		return cpt;
	}
	
	public bool getDoubleCoins() {
		return SecurePrefs.GetInt("bba_shop_permanent_moneyx2", 0) == 1;
	}
	
	public bool getFreeUnlimitedContinue() {
		return SecurePrefs.GetInt("bba_shop_permanent_freeunlimitedcontinue", 0) == 1;
	}
		
	//Aller a la grotte suivante
	//return %PACK à TRUE si fin de jeu
	public bool levelNext()
	{
		CURRENT_LEVEL++;
		
		// Every tenth level passed triggers the rate prompt.
		if(CURRENT_LEVEL%10 == 0)
			ELLEDEX.PluginScriptBase.Instance.showAsk4Rate();
		
		//Si l'indice du niveau est gt à 20
		if(CURRENT_LEVEL >= 20)
		{
			
			//Et si on était le dernier PACK
			if(CURRENT_PACK == 3)
			{
				//Le dernier niveau des quatre packs(fin du jeu) est débloqué, on reste du la grotte de fin
				setProgressChallenge(CURRENT_PACK, 19);//sauvegarde à la derniere grotte du jeu
				CURRENT_LEVEL = 19;	//la grotte de fin est la #20
				return true;
			}
			else
			{
				CURRENT_PACK++;		//On incrémente le pack
				CURRENT_LEVEL = 0; 	//On prend la premiere grotte du pack #1
			}
		}
		
		setProgressChallenge(CURRENT_PACK, CURRENT_LEVEL);
		
		return false;
	}
	
	//Aller dans la grotte précédente
	public void previousLevel()
	{
		
		//DECREMENTE LE COMPTEUR DE NIVEAU
		CURRENT_LEVEL--;
		
		//Si on est dans le pack 2 (IDX = CURRENT_PACK-1), on aura à atteindre le #20eme pour finir le PACK 1
		//Sinon il ne reste à atteindre la fin du jeu que pour les PACKs 3 & 4 (IDX = CURRENT_PACK-1)
		if(CURRENT_LEVEL < 0 && CURRENT_PACK > 0)
		{
			CURRENT_PACK--;
			CURRENT_LEVEL = 19;
		}
		else if(CURRENT_LEVEL < 0)
			CURRENT_LEVEL = 0;
	}
	
	
	public void initKeysHash() {
		// One bit field per pack saved under keysHash0 to keysHash9, where bit n marks the key for
		// level n as collected.
		keysHash = new int[10];
		for(int i=0; i<10; i++) {
			keysHash[i] = SecurePrefs.GetInt("keysHash"+i, 0);
		}
	}
	
	public void gotKey(int pack, int level) {
		// The bit is checked first so a key collected twice is not added twice, which would carry
		// into the next bit.
		if(! bitNumber(keysHash[pack],level)) {
			keysHash[pack] += addInt(level);
			SecurePrefs.SetInt("keysHash"+pack, keysHash[pack]);
		}
	}
	
	public bool bitNumber(int datas, int number) {
		// Shifting right and taking mod 2 reads bit number; for example 5 shifted right by 2 gives
		// 1, which is odd, so true.
		return (datas >> number) % 2 == 1;
	}
	public int addInt(int number) {
		// Computes 2 to the power number; level 3 gives 8.
		return (int)Mathf.Pow(2,number);
	}
	
	public bool hasKey(int pack, int level) {
		return bitNumber(keysHash[pack],level);
	}
	
	public bool allGameKeys() {
		// PACKS must stay at 10 or below, the size of keysHash.
		for(int i=0;i<Instance.PACKS; i++) {
			for(int j=0; j<20; j++) {
				if(! hasKey(i,j))
					return false;
			}
		}
		return true;
	}
	
	public void gotKey() {
		gotKey(CURRENT_PACK, CURRENT_LEVEL);
	}
	
	public void setChapeauDispo(string name) {
		SecurePrefs.SetInt(name+"_dispo", 1);
	}
	
	public bool isChapeauDispo(string name) {
		return SecurePrefs.GetInt(name+"_dispo", 0) == 1;
	}
	
	public bool hasDetecteurSmokeWalls() {
		return SecurePrefs.GetInt("bba_shop_permanent_scanner", 0) == 1;
	}
	
	public void setInApp(string id, bool purchased) {
		SecurePrefs.SetInt(id, purchased ? 1 : 0);
	}
	
	public bool getInApp(string id) {
		// With no saved value this reads 0, so an item never bought counts as not purchased.
		return SecurePrefs.GetInt(id) == 1;
	}

	
	
	
	public bool useLevelEditor = true;
	
	//DEBDBUG
	public bool testDirectlyOnDevice = false;
	//END
	
	private bool music = false;
	private bool sound = false;
	
	[HideInInspector]
	public bool debugLevel = false;
	
	public bool fromHome = false;
	public bool loadShop = false;
	public bool fromCharacterSelection = false;
	public bool fromGame = false;

	public bool PUBREMOVEDBYAD = false;

	public void showPub() {
		if(PUBREMOVEDBYAD)
			return;
		
		ELLEDEX.PluginScriptBase.Instance.showPub();
	}
	
	public void hidePub() {
		if(PUBREMOVEDBYAD)
			return;
		
		ELLEDEX.PluginScriptBase.Instance.hidePub();
	}
	
	
	public void changeDefaultPub(int idPub) {
		if(PUBREMOVEDBYAD)
			return;
		
		ELLEDEX.PluginScriptBase.Instance.hidePub();
		ELLEDEX.PluginScriptBase.Instance.changeDefaultPub(idPub);
	}
	
	public static bool RESTORINGPURCHASE = false;
	
	public void inAppSoRemoveAds(bool rem) {
		
		
		if(rem) {
			// Ads are hidden right away when they are removed; turning removal off does not show
			// them again until showPub is called.
			ELLEDEX.PluginScriptBase.Instance.hidePub();
			PUBREMOVEDBYAD = true;
			SecurePrefs.SetInt("PUBREMOVEDBYAD", 1);
		} else {
			PUBREMOVEDBYAD = false;
			SecurePrefs.SetInt("PUBREMOVEDBYAD", 0);
		}		

	}
	
	public int screenShotNumber = 0;
	
	public bool SOUND = false;
	public bool MUSIC = false;
	
	public static void Track(string page) {
		ELLEDEX.PluginScriptBase.Instance.track(page);
	}
	
	/**
	 * Check if the app is on an amazon device
	 */
	public static bool isAmazon() {
		return false;
	}
	
	public void newsLetter() {
		Application.OpenURL("http://m.publisher.example/redir.aspx?quid=nl&os=Android&source=BubbleBlastAdventure");
	}
	
	public void setLastRequesTime() {
		SecurePrefs.SetInt("giftY", System.DateTime.Now.Year);	
		SecurePrefs.SetInt("giftM", System.DateTime.Now.Month);								
		SecurePrefs.SetInt("giftD", System.DateTime.Now.Day);								
		SecurePrefs.SetInt("giftH", System.DateTime.Now.Hour);								
	}
	
	public bool isPossibleToSendGest() {
		// A year of 0 means no gift time was ever saved, so a gift is allowed.
		if(SecurePrefs.GetInt("giftY") == 0)
			return true;
		
		// Only the hour is kept, so minutes are dropped and the wait can end up to an hour earlier
		// than 24 real hours.
		System.DateTime time = new System.DateTime(
			SecurePrefs.GetInt("giftY"), 
			SecurePrefs.GetInt("giftM"), 
			SecurePrefs.GetInt("giftD"), 
			SecurePrefs.GetInt("giftH"), 
			0, 0);
		
		if((System.DateTime.Now - time).TotalHours >= 24 || VarsManager.Instance.DEBUGLEVELS) {
			return true;
		}
		return false;
	}

	int[] keysHash;
}
