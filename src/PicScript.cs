/*
 * Runs a spike that cycles retracted, extending, fully out and retracting, on a Timer offset by
 * tempsDecalage. Update turns the cycle time into an extension fraction t from 0 to 1 and sets the
 * position, base sprite length and collider from it. Hero contact reports a Pic kill. The switch
 * toggles paused, and testPause then stops the timer at the next cycle start but resumes at once.
 */
using UnityEngine;
using MM.Utils;

public class PicScript : MonoBehaviourSwitchActivable
{
	public SpriteRenderer basesprite;
	public float tempsReplie;
	public float tempsAnimSort;
	public float tempsDangereux;
	public float tempsAnimRentre;
	public float tempsDecalage=0;
	public float totalTime;
	
	public Vector3 expand;
	public Vector3 position;
	int playerLayer;
	public BoxCollider2D colliderPic;
	Timer time;

	public bool paused=false;

	override public void reset()
	{
		time.Reset();
	}
	override public void onPushSwitchButton()
	{
		paused=!paused;
	}
	
	public float time_move{get{return tempsReplie+tempsAnimSort+tempsDangereux+tempsAnimRentre;}}
	public float llswapat=0f;
	public void testPause()
	{
		if(!time.Paused && paused && llswapat==0)
		{
			// With time_move 4, tempsDecalage 1 and time 6.5: 6.5+4-(5.5%4) = 9, the next cycle
			// start.
			llswapat=time.time+time_move-(time.time-tempsDecalage)%time_move;
		}else if(time.Paused && !paused) { time.Unpause(); }
		else if(paused && time.time>llswapat && llswapat!=0.0f)
		{
			time.Pause();
			llswapat=0f;
		}
	}



	// Use this for initialization
	void Start ()
	{
		time=new Timer();
		playerLayer=LayerMask.NameToLayer("Hero");
		totalTime=tempsReplie+tempsDangereux+tempsAnimSort+tempsAnimRentre;
		position=transform.localPosition;
	}
	// Update is called once per frame
	void Update ()
	{
		testPause();
		if(!CameraFollow.instance.isInRangePlusUn(transform.position,Mathf.Abs(expand.x),Mathf.Abs(expand.y)))
			return;

		float t=(time.time-tempsDecalage) % (totalTime);

        // With phases 2, 0.5, 1 and 0.5, cycle time 2.25 gives t=0.5 extending, and 3.75 gives
        // t=0.5 retracting.
        if (tempsReplie == 0) t = 1; //ALLWAYS UP
        else if (time.time < tempsDecalage) t = 0; //YET TO BE START
        else if (   t < tempsReplie                             ){ t=0; runSound=true; }
        else if (   t < tempsReplie+tempsAnimSort               ){ 
			if(runSound)
			{
				runSound=false;
				SoundManager.Instance.PlaySoundPositional("sfx_ingame_pike_3d",gameObject,-1,-1);
			}
			t-=tempsReplie;        t/=tempsAnimSort;                   }
        else if (   t < tempsReplie+tempsAnimSort+tempsDangereux)       t = 1;
        else if (   t < tempsReplie+tempsAnimSort+tempsDangereux+tempsAnimRentre)                   

        {                                                               
			t-=tempsReplie+tempsAnimSort+tempsDangereux;       
			t/=tempsAnimRentre;
			t=1-t;
		}


		float finalScaleY=1f;
		Vector3 vt=Vector3.zero;
		Quaternion toP=Quaternion.identity;
		Vector2 toScale=new Vector2(1,1+expand.magnitude*t);
		Vector2 toPos=new Vector2(0.5f,0.5f-expand.magnitude*t/2);

		// Positive x rotates -90, negative y mirrors vertically, negative x rotates 90, and
		// anything else stays upward; vt shifts the pivot.
		if (expand.x>0) 
		{
			toP=Quaternion.Euler(new Vector3(0,0,-90));
			vt=new Vector3(0,1,0);
		}
		else if(expand.y<0)
		{
			finalScaleY=-1;
			transform.localScale=new Vector3(1,-1,1);
			vt=new Vector3(0,1,0);
		}
		else if(expand.x<0)
		{
			toP=Quaternion.Euler(new Vector3(0,0,90));
			vt=new Vector3(1,0,0);
		}
		else
		{
		}
		transform.localRotation=toP;
		transform.localPosition=position+vt+expand*t;
		 
		basesprite.transform.localScale=Vector3.up*t*expand.magnitude*finalScaleY+Vector3.right;
		basesprite.transform.localRotation=toP;
		basesprite.transform.localPosition=vt;
		// Magnitude 2 at t=1 gives size (0.85, 2.6) and offset (0.5, -0.5).
		toScale-=new Vector2(0.15f,0.40f);
		colliderPic.size=toScale;
		colliderPic.offset=toPos;
	}
	/// <summary>
	/// Armed while retracted and cleared when the extension sound plays, so the sound plays once
	/// per cycle.
	/// </summary>
	bool runSound;
	void OnCollisionEnter2D(Collision2D c)
	{

		if (c.gameObject.layer==playerLayer)
		{

			PlayerControl.instance.onKilled(KindKiller.Pic,c,gameObject);

			SoundManager.Instance.PlaySoundPositional("sfx_ingame_pike_3d",gameObject,-1,-1);
		}
		
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.gameObject.layer==playerLayer)
		{

			PlayerControl.instance.onKilled(KindKiller.Pic,null,gameObject);
			SoundManager.Instance.PlaySoundPositional("sfx_ingame_pike_3d",gameObject,-1,-1);
		}
		
	}
}
