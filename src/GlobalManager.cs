using UnityEngine;

/// <summary>
/// Persistent singleton; any later copy destroys itself and its GameObject in Awake.
/// </summary>
public class GlobalManager : MonoBehaviour
{
	public GlobalEnums.enumGameRoot currentGameRoot;
	public GlobalEnums.enumHomeRoot currentHomeRoot = GlobalEnums.enumHomeRoot.Home;
	
	private static GlobalManager instance = null;
	public static GlobalManager Instance
	{
		get {return instance;}
	}	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy (this);
			Destroy (this.gameObject);
			return;
		}
		
		instance = this;
		
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	public void Start()
	{

		// Reminders are scheduled 23 hours (82800 s) and 3 days (259200 s) ahead, and both are
		// queued before createNotifs.
		ELLEDEX.Managers.IOS.IOSLocalNotifManager.Instance.addNotif(23*60*60,"Come to play with me !");// notif 23h plus tard si il s'en souvient pas
		ELLEDEX.Managers.IOS.IOSLocalNotifManager.Instance.addNotif(3*24*60*60,"I miss you :(");// notif 3 jours plus tard si il s'en souvient pas
		ELLEDEX.Managers.IOS.IOSLocalNotifManager.Instance.createNotifs();
		
		
		// show promotion, vungle ad ad etc...
		if(!VarsManager.isAmazon())
		{
			ELLEDEX.PluginScriptBase.Instance.showPromo();
		}
		
		// permet de rate de l'app
		ELLEDEX.PluginScriptBase.Instance.startAsk4Rate();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// FishScroll is driven from here and restarted on every level load, with this persistent
		// transform passed in.
		FishScroll.Update();
	}
	
	public void OnLevelWasLoaded(int level)
	{
		FishScroll.Start(transform);
	}
	
	
}
