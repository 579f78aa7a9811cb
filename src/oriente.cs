/*
 * Each physics step turns the object to face its motion and plays a fireball sound when its
 * horizontal direction flips while it rises.
 */
using UnityEngine;

public class oriente : MonoBehaviour
{
	float scaleY;
	bool lastDirection=false;
	Vector3 last=new Vector3();
	
	void Start()
	{
		last=transform.position;
	}
	
	void FixedUpdate()
	{
		if(GameManager.instance.PAUSED)
			return;
		
		Vector3 posnew=transform.position-last;
		bool newDirection = posnew.x>0;
		if(lastDirection!=newDirection)
		{
			if(posnew.y>0)// is goding upper
				SoundManager.Instance.PlaySoundPositional("sfx_ingame_fireball_3d", gameObject, GameManager.instance.soundMinDistance, GameManager.instance.soundMaxDistance);
		}
		
		// Subtracting 90 makes local up face the motion: moving straight up gives atan2 90, so the
		// rotation is 0.
		transform.localRotation=Quaternion.Euler(0,0,Mathf.Atan2(posnew.y,posnew.x)*360/(2*Mathf.PI)-90);
		last=transform.position;
		lastDirection=newDirection;
	}
}
