/*
 * Fakes a waddling walk by rocking the object around one foot, then the other. Rocking runs only
 * while unpaused and inside the camera range, with a 2-unit margin. Past the tilt limit the
 * direction reverses, and crossing back to level restores the start pose and swaps the foot.
 */
using System;
using UnityEngine;

public class Walk : MonoBehaviour
{
	public Transform[] pied;
	public int ipied=0;
	/// <summary>
	/// Compared against the quaternion's z component, not against an angle.
	/// </summary>
	public float maxangle=(float)Math.PI/22.5f;
	public int sens=1;
	public float speedwalk=180;
	CameraFollow cam;
	
	public Vector3 originPosition;
	public Quaternion originRotation;
	
	// Use this for initialization
	void Start ()
	{
		cam=CameraFollow.instance;
		originPosition=transform.localPosition;
		originRotation=transform.localRotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(GameManager.instance.PAUSED)
			return;
		
		Vector3 myPosition = transform.position;
		if(cam.rangeMinX>myPosition.x+2 || cam.rangeMaxX<myPosition.x)
			return;

		if(cam.rangeMinY>myPosition.y+2 || cam.rangeMaxY<myPosition.y)
			return;
		
		// ipied % 2 picks the pivot foot, so pied needs at least two entries.
		transform.RotateAround(pied[ipied%2].position,Vector3.forward,speedwalk*Time.deltaTime*sens);
		if(transform.localRotation.z>maxangle && ipied==0)
			sens=-1;
		if(ipied==1)
		{
			if(transform.localRotation.z<-maxangle)
				sens=1;
		}
		if(transform.localRotation.z<0 && sens==-1 && ipied==0)
		{
			transform.localPosition=originPosition;
			transform.localRotation=originRotation;
			ipied=1;
		}
		if(transform.localRotation.z>0 && sens==1 && ipied==1)
		{
			transform.localPosition=originPosition;
			transform.localRotation=originRotation;
			ipied=0;
		}
	}
	
	// needed to avoid dumb error
	public void Pause(){}
	public void UnPause(){}
}
