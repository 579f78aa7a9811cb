using UnityEngine;

public class BattementAiles : MonoBehaviour {

	//public
	public GameObject aile1;
	public GameObject aile2;
	public GameObject pivot1;
	public GameObject pivot2;
	public float exrotation;
	private const int speed = 12 ;
	private float dt;

	/// <summary>
	/// Random phase of 0 to about 142.7, so nearby enemies do not flap in step.
	/// </summary>
	void Start() {
		dt = Random.Range (0, 1000) / 7f;

	}

	void Update () {
		#region isPaused
		if(GameManager.instance.PAUSED){ 
			return;
		}
		#endregion
		#region inrange+1
		// Out of camera range the wings freeze at their last angle.
		if (!CameraFollow.instance.isInRangePlusUn (this.transform.position, 1, 1)) {
			return;
		}
		#endregion
		
		//exrotation is the last rotation done
		//pivot is the peak of the layer's fan
		aile1.transform.RotateAround (pivot1.transform.position, Vector3.forward, exrotation);
		// Undo last frame's angle first, so the wings swing about the pivot instead of drifting.
		aile2.transform.RotateAround (pivot2.transform.position, Vector3.forward, -exrotation);

		//now the rotation is the sinusoid of time
		exrotation = Mathf.Sin(Time.time * speed + dt) * 30;

		//then we make the layer goes like swing, toward the sinusoid 
		aile1.transform.RotateAround (pivot1.transform.position, Vector3.forward, -exrotation);
		// The second wing turns opposite to the first, to mirror it.
		aile2.transform.RotateAround (pivot2.transform.position, Vector3.forward, exrotation);
	}

}
