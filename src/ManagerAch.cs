using UnityEngine;

/// <summary>
/// Persistent singleton that counts the player's deeds and unlocks the ACH achievements; counters
/// and unlocked flags are kept across runs in SecurePrefs and reported to the game services.
/// </summary>
public class ManagerAch : MonoBehaviour
{
	// Per level, reset by newGame.
	public int dCOLLECTED_COINS;
	public float startTime;
	private bool levelHitEnnemy, levelWasHit, levelShot;
	private float levelWalked;

	// Across runs.
	private int jumps, hats, hearts, keys, chests, emptyChests, combos, hiddenWalls, deaths;
	private float walked;
	private int[] kills = new int[System.Enum.GetValues(typeof(KindEnnemy)).Length];
	private bool[] achs = new bool[System.Enum.GetValues(typeof(ACH)).Length];

	public static ManagerAch instance = null;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		load();
	}

	public void newGame()
	{
		levelHitEnnemy = levelWasHit = levelShot = false;
		levelWalked = 0;
		dCOLLECTED_COINS = 0;
		startTime = ELLEDEX.Utils.Timer.getTime();
	}

	public void jump(int n) { jumps += n; }
	public void kill(KindEnnemy kind, int n) { kills[(int)kind] += n; }
	public void hat(int n) { hats += n; }
	public void foundKey() { keys++; }
	public void foundAHeart() { hearts++; }
	public void OpenAChest() { chests++; }
	public void OpenAnEmptyChest() { emptyChests++; }
	public void makeACombo() { combos++; }
	public void foundAHiddenWall() { hiddenWalls++; }
	public void death() { deaths++; }
	public void wasHit() { levelWasHit = true; }
	public void hitAnEnnemy() { levelHitEnnemy = true; }
	public void shotABullet() { levelShot = true; }

	/// <summary>
	/// distance is the hero's total since the level started (units, 1000 to the km); only the part
	/// not counted yet is added, so a game over followed by a good job counts it once.
	/// </summary>
	public void walk(float distance)
	{
		if (distance > levelWalked)
		{
			walked += distance - levelWalked;
			levelWalked = distance;
		}
	}

	public void checkAchs(bool died, bool endOfLevel)
	{
		bool finished = endOfLevel && !died;
		// With the double-coins upgrade each coin counts twice in the collected total.
		int allCoins = Spawner.coinsNumber * (VarsManager.Instance.getDoubleCoins() ? 2 : 1);
		unlock(ACH.Find_your_first_heart, hearts >= 1);
		unlock(ACH.Collect_all_the_Magmacoins_in_a_level, finished && Spawner.coinsNumber > 0 && dCOLLECTED_COINS >= allCoins);
		unlock(ACH.Find_your_first_key, keys >= 1);
		unlock(ACH.Find_all_the_keys_of_the_game, VarsManager.Instance.allGameKeys());
		unlock(ACH.Finish_a_level_without_hit_an_enemy, finished && !levelHitEnnemy);
		unlock(ACH.Finish_a_level_without_being_hit, finished && !levelWasHit);
		unlock(ACH.Finish_a_level_without_shooting, finished && !levelShot);
		unlock(ACH.Suppress_50_Squares, kills[(int)KindEnnemy.Square] >= 50);
		unlock(ACH.Suppress_50_Triangles, kills[(int)KindEnnemy.Triangle] >= 50);
		unlock(ACH.Suppress_50_Rectangles, kills[(int)KindEnnemy.Rectangle] >= 50);
		unlock(ACH.Suppress_50_Flying_Square, kills[(int)KindEnnemy.Vollant] >= 50);
		unlock(ACH.Recolt_5_hats, hats >= 5);
		unlock(ACH.Jump_100_times, jumps >= 100);
		unlock(ACH.Jump_1000_times, jumps >= 1000);
		unlock(ACH.Walk_1_km, walked >= 1000);
		unlock(ACH.Walk_10_km, walked >= 10000);
		unlock(ACH.Waste_10_lifes, deaths >= 10);
		unlock(ACH.Waste_100_lifes, deaths >= 100);
		unlock(ACH.Open_an_empty_chest, emptyChests >= 1);
		unlock(ACH.Open_10_chests, chests >= 10);
		unlock(ACH.Open_50_chests, chests >= 50);
		unlock(ACH.Open_100_chests, chests >= 100);
		unlock(ACH.Make_A_Combo, combos >= 1);
		unlock(ACH.Have_More_Than_5000_Coins, VarsManager.Instance.getCoins() > 5000);
		unlock(ACH.find_A_Hidden_Wall, hiddenWalls >= 1);
		unlock(ACH.find_10_Hidden_Wall, hiddenWalls >= 10);
		save();
	}

	private void unlock(ACH ach, bool rule)
	{
		if (!rule || achs[(int)ach])
			return;
		achs[(int)ach] = true;
		Debug.Log("ACH unlocked " + ach);
		if (AndroidPlugin.GameServices.isSignedIn())
			AndroidPlugin.GameServices.Achievements.unlock(ach.ToString());
	}

	public void throwAllAchs()
	{
		for (int i = 0; i < achs.Length; i++)
			if (achs[i])
				AndroidPlugin.GameServices.Achievements.unlock(((ACH)i).ToString());
	}

	public void save()
	{
		SecurePrefs.SetInt("ach_jumps", jumps);
		SecurePrefs.SetInt("ach_hats", hats);
		SecurePrefs.SetInt("ach_hearts", hearts);
		SecurePrefs.SetInt("ach_keys", keys);
		SecurePrefs.SetInt("ach_chests", chests);
		SecurePrefs.SetInt("ach_emptyChests", emptyChests);
		SecurePrefs.SetInt("ach_combos", combos);
		SecurePrefs.SetInt("ach_hiddenWalls", hiddenWalls);
		SecurePrefs.SetInt("ach_deaths", deaths);
		SecurePrefs.SetFloat("ach_walked", walked);
		for (int i = 0; i < kills.Length; i++)
			SecurePrefs.SetInt("ach_kills" + i, kills[i]);
		SecurePrefs.SetString("ach_unlocked", getAchsForCloud());
	}

	private void load()
	{
		jumps = SecurePrefs.GetInt("ach_jumps", 0);
		hats = SecurePrefs.GetInt("ach_hats", 0);
		hearts = SecurePrefs.GetInt("ach_hearts", 0);
		keys = SecurePrefs.GetInt("ach_keys", 0);
		chests = SecurePrefs.GetInt("ach_chests", 0);
		emptyChests = SecurePrefs.GetInt("ach_emptyChests", 0);
		combos = SecurePrefs.GetInt("ach_combos", 0);
		hiddenWalls = SecurePrefs.GetInt("ach_hiddenWalls", 0);
		deaths = SecurePrefs.GetInt("ach_deaths", 0);
		walked = SecurePrefs.GetFloat("ach_walked", 0f);
		for (int i = 0; i < kills.Length; i++)
			kills[i] = SecurePrefs.GetInt("ach_kills" + i, 0);
		string unlocked = SecurePrefs.GetString("ach_unlocked", string.Empty);
		for (int i = 0; i < achs.Length && i < unlocked.Length; i++)
			achs[i] = unlocked[i] == '1';
	}

	/// <summary>
	/// One '0' or '1' per achievement, indexed by its ACH value: no '|' or '>' for the cloud stream.
	/// </summary>
	public string getAchsForCloud()
	{
		char[] res = new char[achs.Length];
		for (int i = 0; i < achs.Length; i++)
			res[i] = achs[i] ? '1' : '0';
		return new string(res);
	}

	/// <summary>
	/// Merge: an achievement set on either side stays set; none is ever locked again.
	/// </summary>
	public void parseAchFromCloud(string s)
	{
		for (int i = 0; s != null && i < s.Length && i < achs.Length; i++)
			unlock((ACH)i, s[i] == '1');
		save();
	}
}
