using UnityEngine;
using MM.Utils;

/// <summary>
/// Spins using 100 precomputed rotations and turns the parent's collider, Collectible and renderer
/// on or off by camera range.
/// </summary>
public class tourne : MonoBehaviour
{
	public int x;// angles to turn with
	public int y;
	public int z;
	
	static int maxTourniquet = 5;
	
	static int actualTourniquet=0;
	static int[] _tourniquet;
	int myTourniquet;
	
	static int tourniquetNumber=0;
	
	Quaternion[] framesRot;
	
	bool on = true;
	
	float speed = 20.0f;
	
	Collectible col;
	
	void Start()
	{
		// bonus crees a la volee par le petit esprit, on fait choper l'etoile a la parenté par ex (bonus)
		col = transform.parent.GetComponent<Collectible>();
		
		//start rotation might have been changed by the level asset, so the whole framesrotation is saved here
		Quaternion startrot = transform.rotation;
		int nframes = 100;
		framesRot = new Quaternion[nframes];
		for(int k=0;k<nframes;k++)
		{
			// Step k turns by x*k*360/100 degrees around X, and likewise for y and z; integer math
			// truncates, so with x=1 and k=1 the step is 3 degrees.
			framesRot[k]=startrot*Quaternion.Euler(x*k*360/nframes,y*k*360/nframes,z*k*360/nframes);
		}
		
		// tourniquet can be used to do updates on different frames between n differents bunches of n objecy in this array
		_tourniquet[tourniquetNumber]=actualTourniquet;
		myTourniquet=tourniquetNumber;
		tourniquetNumber++;
		
				
		// Advancing here spreads consecutive instances over the 5 batches; UpdateTourniquet
		// advances the same counter every frame.
		actualTourniquet++;
		if(actualTourniquet>=maxTourniquet)
			actualTourniquet=0;
	}

	public static void Init()
	{
		// le tourniquet permet d'avoir 1 update par frame au lieu de 10 pour 10 elements de scene pareils, en alternant
		_tourniquet = new int[1000];//max 1000 tourne en meme temps
		tourniquetNumber=0;
	}
	
	public static void UpdateTourniquet()
	{
		actualTourniquet++;
		if(actualTourniquet>=maxTourniquet)
			actualTourniquet=0;
	}
	
	public void Update()
	{
		if(GameManager.instance.PAUSED)
			return;
		
		// Only the instance's batch updates on a given frame, so each one updates about every 5th
		// frame.
		if(_tourniquet[myTourniquet]!=actualTourniquet)
		{
			return;
		}
		
		// rotation fake en plusieurs rotations, mais tres rapides, plus lisse
		if(on && GetComponent <Renderer>()!=null && GetComponent <Renderer>().enabled)
		{
			// The frame comes from time, not from a counter, so skipped frames don't slow the
			// spin; 20 steps per second give a full turn every 5 seconds.
			int frame = (int)(Timer.getTime()*speed);
			frame = frame%framesRot.Length;

			transform.rotation=framesRot[frame];
		}
		
		// on lui donne une rota en plus que la range camera
		bool inRange = CameraFollow.instance.isInRangePlusUn( transform.position, 0,0 );
		
		// Work is done only when the range state changes, so the parts are not toggled every
		// frame.
		if(inRange)
		{
			if(!on)
			{
				// on reactive la physique
				Collider2D col = transform.parent.GetComponent <Collider2D>();
				if(col!=null && col.enabled==false)
				{
					col.enabled = true;
				}
				
				// on reactive son script
				if(this.col!=null && this.col.enabled==false)
				{
					this.col.enabled = true;
				}
				
				// on reactive sa vue
				if(GetComponent <Renderer>()!=null && GetComponent <Renderer>().enabled==false)
				{
					GetComponent <Renderer>().enabled = true;
				}
				
				on=true;
			}
		}
		else
		{
			if(on)
			{
				// on deactive sa physique
				Collider2D col = transform.parent.GetComponent <Collider2D>();
				if(col!=null && col.enabled==true)
				{
					col.enabled = false;
				}
				
				// on deactive son script
				if(this.col!=null && this.col.enabled==true)
				{
					this.col.enabled = false;
				}
				
				// on deactive sa vue
				if(GetComponent <Renderer>()!=null && GetComponent <Renderer>().enabled==true)
				{
					GetComponent <Renderer>().enabled = false;
				}
				
				on=false;
			}
		}
		
	}
}
