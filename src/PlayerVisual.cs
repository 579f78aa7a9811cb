/*
 * Draws the player: spins the bubble sprite with horizontal speed, blinks it while the player is
 * untouchable, applies the chosen skin and pulses the body when firing. Start registers this
 * component on PlayerControl and records the body's resting scale, which every firing pulse
 * returns to. The blink loop reads PlayerHealth's untouchable timestamp and delay, so it ends when
 * PlayerHealth's window does.
 */
using UnityEngine;
using System.Collections;
using MM.Utils;

public class PlayerVisual : MonoBehaviour {
	public GameObject bbVisual;
	public GameObject skin;
    private PlayerControl playerControl;
    private PlayerHealth playerHealth;
    
    //blink when intouchable
    public SpriteRenderer heroSpriteRenderer;
    
    public float visualRotateSpeed = 10;
    public GameObject shadowR, shadowL, shadowC, fireBullet;
    
    public float distanceRatio = 0.5f;
    
    public GameObject body, reflet;
    
    public TrailRenderer trail;
    
    
    //TRAIL
    public Vector2 lastPosPlayer = Vector2.zero;
    
    /// <summary>
    /// Grows by half the horizontal distance travelled, counted only while
    /// playerControl.lastMovePlateforme is zero.
    /// </summary>
    public float distanceFromStart = 0;
    
    
    public float blinkIntouchableDuration = 0.1f;
    
    void Start () {
	    bbVisual = transform.FindChild("BubbleBlast").gameObject;
	    playerControl =  GetComponent<PlayerControl>();
	    playerHealth = GetComponent<PlayerHealth> ();
	    playerControl.playerVisual = this;
	    trail = GetComponent<TrailRenderer>();
	    trail.GetComponent<Renderer>().sortingLayerName = "transp";
	    trail = GetComponent<TrailRenderer>();
	    // A trail time of 0 gives the trail no visible length until something raises it.
	    trail.time = 0;
	    bodyScale = body.transform.localScale;
	    setSkin();
	    
	}
	
	// Update is called once per frame
	void Update () {
					
		if(playerControl.lastMovePlateforme == Vector2.zero)
		{
			
			// Degrees per frame are −vx × visualRotateSpeed × deltaTime: at vx 4 and a 0.02 s
			// frame, that is −0.8°, so moving right spins the bubble clockwise.
			bbVisual.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), Time.deltaTime * -GetComponent<Rigidbody2D>().velocity.x * visualRotateSpeed , Space.World);	
			
			// The same example adds 0.5 × 0.02 × 4 = 0.04.
			distanceFromStart += distanceRatio * Time.deltaTime * Mathf.Abs(-GetComponent<Rigidbody2D>().velocity.x);
			
			
			
		}
		
	}

	public void startBlink()
	{
		StartCoroutine(Blink ());
	}
	
	
	public void setSkin(){
		// The "none" skin only hides the skin renderer; any other name loads the sprite from
		// Resources under skins/ and switches the skin object on.
		if(VarsManager.Instance.getSelectedSkin().Equals("none")){
			skin.GetComponent<SpriteRenderer>().enabled = false;
		}else{
			Sprite sprite = (Sprite)Resources.Load("skins/" + VarsManager.Instance.getSelectedSkin(), typeof(Sprite));
			skin.SetActive(true);
			skin.GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}

	IEnumerator Blink()
	{
		// The trail stays off for the whole blink and comes back on after it.
		trail.enabled = false;
		while(Timer.getTime() < playerHealth.timeStartIntouchable + playerHealth.delayIntouchable)
		{
			// Pause holds the blink between cycles, but the untouchable window keeps counting on
			// Timer.
			while(GameManager.instance.PAUSED){ 
				yield return null;
			}
			// Each cycle hides the bubble and the reflection for blinkIntouchableDuration, then
			// shows them for the same time, so the default of 0.1 gives five blinks per second.
			reflet.SetActive(false);
			bbVisual.SetActive(false);
			yield return new WaitForSeconds(blinkIntouchableDuration);
			bbVisual.SetActive(true);
			reflet.SetActive(true);
			yield return new WaitForSeconds(blinkIntouchableDuration);
		}
			
			// Leaves both visible, whatever phase the loop ended in.
			bbVisual.SetActive(true);
			reflet.SetActive(true);
		trail.enabled = true;
			
	}
	
	private float timeStart;
	private Vector3 bodyScale;
	public int fireBubbleStrechNumber = 3;
	public float fireBubbleStrechDuration = 0.2f;
	public float fireBubbleStrechSizeRatio = 1.2f;
	public void fireBubbleStretch()
	{
		// Each call starts its own run of pulses, alongside any run still going.
		StartCoroutine("fireBubbleStretchC");
	}
	
	IEnumerator fireBubbleStretchC()
	{
		for(int n = 0; n < fireBubbleStrechNumber; n++){
			timeStart = Timer.getTime();	
			// Every pulse starts from the body's resting scale, taken in Start, and ends on it.
			Vector3 baseScale = bodyScale;
			Vector3 otherScale = bodyScale * fireBubbleStrechSizeRatio;
			while(Timer.getTime() < timeStart + fireBubbleStrechDuration)
			{
				while(GameManager.instance.PAUSED){ 
					yield return null;
				}
				float percent = (Timer.getTime() - timeStart)/fireBubbleStrechDuration;
				// Turns 0→1 progress into a rise and fall: 0.25 gives 0.5, 0.5 gives 1, and 0.75
				// gives 0.5, so the peak scale (bodyScale × 1.2 by default) comes at mid-pulse.
				float percent2 = percent < 0.5f ? percent*2 : 1-(percent-0.5f)*2;
				body.transform.localScale = Vector3.Lerp(baseScale, otherScale, Easing.easeInOutCubic(percent2));				
				// Yielding a value that is not a wait object resumes the coroutine on the next
				// frame.
				yield return false;
			}	
			body.transform.localScale = baseScale;
		}
	}
}
