/*
 * Holds the player's hearts, artefacts, coins, key and hats, and keeps the HUD in step with each
 * change. Collectibles arrive through onCollect, and hits arrive through onKilled. A hit first
 * spends all carried artefacts, and only when none are left does it call death. Death either ends
 * the game or costs a heart and sends the player back to the checkpoint. Both paths make the
 * player untouchable for delayIntouchable seconds; Update closes that window, and PlayerVisual's
 * blink reads the same timestamp.
 */
using UnityEngine;
using System.Collections.Generic;

using MM.Managers;
using MM.Utils;


public class PlayerHealth : MonoBehaviour {
	
	public int coins = 0;
	public int artefacts = 0;
	public int heart = 0;
	public int maxHeart = 0;
	public bool key = false;
	public int hats = 0;
	public List<string> hatsList = new List<string>();
	private bool doubleCoins = false;
	
	/// <summary>
	/// Artefact count set before Start; it is restored on every heart loss and on reset.
	/// </summary>
	private int artefactsStart = 0;
	
	private PlayerControl playerControl;
	private PlayerVisual playerVisual;
	public float time = 0;
	
	//intouchable
	public float delayIntouchable = 3;
	public float timeStartIntouchable = 0;
	public bool intouchable = false;
		
	public event System.Action onDeath = delegate{};
	
	void Awake()
	{
	
	}
	

	void Start () {
		
		this.playerControl = GetComponent<PlayerControl>();
		this.playerVisual = GetComponent<PlayerVisual>();
		
		this.heart = VarsManager.Instance.getHearthCount();
		// Hearts start full, so maxHeart equals the saved heart count.
		this.maxHeart = this.heart;
		
		HUDDisplayManager.Instance.setHearth(heart);
		HUDDisplayManager.Instance.setMaxHearth(maxHeart);
		
		this.doubleCoins = VarsManager.Instance.getDoubleCoins();
		
		this.artefactsStart = artefacts;
		
		for(int j=0; j<artefacts; j++) 
			HUDDisplayManager.Instance.addOneArtefact();
		
		HUDDisplayManager.Instance.findKey(key);	
		
	}
   
    public void onCollect(KindCollectible kind, Collectible c)
    {
        switch(kind)
        {	
		case KindCollectible.Ammo:
			
			// Pickups are accepted while holding 0 to 3, so the count tops out at 4: at 3, one
			// more is taken; at 4, it is ignored.
			if(artefacts > 3)
				return;
			
			SoundManager.Instance.PlaySound("sfx_ingame_artefact");
			
			this.artefacts++;
			
			HUDDisplayManager.Instance.addOneArtefact();		
									
       		break;
       	
       	case KindCollectible.Life:
       		
			ManagerAch.instance.foundAHeart();
       		
			heart++;
			
			// Clamped to maxHeart; the HUD call below still runs when the hearts were already
			// full.
			if(heart > this.maxHeart)
				heart = this.maxHeart;
				
			SoundManager.Instance.PlaySound("sfx_ingame_heart");
				
			HUDDisplayManager.Instance.addHearth();
       		
       		break;
          
       	case KindCollectible.Coin:				
				
			if(doubleCoins)
				coins+=2;
			else
				coins++;
			
			HUDDisplayManager.Instance.setCoins(coins);
				
       		break;   	
       	
		case KindCollectible.Key:
			
			HUDDisplayManager.Instance.findKey(true);
			
			ManagerAch.instance.foundKey();
			
			key = true;

       		break;
		
		case KindCollectible.Hat:
			
			Debug.Log("collected hat !!" + c.chapeauID);
			
			// The "now available" popup shows only the first time a hat is unlocked; the hat is
			// still listed and counted on every pickup.
			if (!VarsManager.Instance.isChapeauDispo(c.chapeauID)){
				// Puts the hat's shop title into the "%1s" slot of the localized message.
				FishScroll.Popup(TextManager.GetText("res_nowavailable").Replace("%1s", TextManager.GetText("bba_shop_" + c.chapeauID + "_title")));
			}
			hatsList.Add(c.chapeauID);

			VarsManager.Instance.setChapeauDispo(c.chapeauID);
			ManagerAch.instance.hat(1);
			hats ++;
		   break;
        }
        
    }

    public void onKilled(KindKiller kind)
    {
		// Reported on every hit, even during the untouchable window that the next line uses to
		// ignore the hit.
		ManagerAch.instance.wasHit ();

		if(intouchable) return;

		// A hit while carrying artefacts costs all of them instead of a heart, and PlayerControl
		// scatters them.
		if(artefacts > 0){
			intouchableF();
			playerControl.eparpilleArtefacts(artefacts);
			Debug.Log("removeAllArtefact =" + artefacts);
			SoundManager.Instance.PlaySound("sfx_ingame_bubblehurt");
			artefacts = 0;
			HUDDisplayManager.Instance.removeAllArtefact();
		}else
		{
			death();
			
		}
        
    }
    
	public void death()
	{
		
		// With hearts at 0, the next death ends the game: starting from 3 hearts, the player
		// respawns three times and the fourth death calls playerDeath.
		if(heart <= 0)
		{
			onDeath();
			GameManager.instance.playerDeath();
			return;
		}
		
		onDeath();
		
		heart--;
		HUDDisplayManager.Instance.removeHearth();
		intouchableF();
		
		CameraFollow.instance.fade();
		playerControl.returnToCheckPoint();
		SoundManager.Instance.PlaySound("sfx_ingame_looseheart");
		
		
		ManagerAch.instance.death ();
		// The player respawns with the starting artefacts, and the HUD gets one entry per starting
		// artefact.
		artefacts = artefactsStart;
        playerControl.removeAllArtefacts();
        for(int j=0; j<artefactsStart; j++)
			HUDDisplayManager.Instance.addOneArtefact();
		
	}
	
	public void removeAnArtefact()
	{
		artefacts--;
		HUDDisplayManager.Instance.removeOneArtefact();
	}
	
    public void intouchableF()
	{
		this.intouchable = true;
		// Timer.getTime, not Time.time, is the clock that Update and PlayerVisual.Blink compare
		// against.
		timeStartIntouchable = Timer.getTime();
		this.playerVisual.startBlink();
		
	}
    /// <summary>
    /// Restores hearts and artefacts as Start does; coins, key and hats are left as they are.
    /// </summary>
    public void reset(){
		this.heart = VarsManager.Instance.getHearthCount();
		this.maxHeart = this.heart;
		HUDDisplayManager.Instance.setHearth(heart);
		HUDDisplayManager.Instance.setMaxHearth(maxHeart);

		artefacts = artefactsStart;
		playerControl.removeAllArtefacts();
		for(int j=0; j<artefactsStart; j++)
			HUDDisplayManager.Instance.addOneArtefact();
			
	}
	public void Update()
	{
		time = Timer.getTime();
		
		// Example with the default delay of 3: untouchable from 10.0 s, the flag clears on the
		// first Update after 13.0 s.
		if(Timer.getTime() - timeStartIntouchable > delayIntouchable )
		{
			if(intouchable)
				intouchable = false;
		}

	}
}
