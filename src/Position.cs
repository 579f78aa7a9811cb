/*
 * Places a GameObject at (x, y, z/1000) and, each physics step, offsets it by the sum of up to two
 * motions, each linear back and forth or along a circle or arc. Start drops the component when
 * neither motion has a mode, precomputes the motion's extent for the camera range check and resets
 * both timers. FixedUpdate first lets each motion update its pause state, then, only when in
 * range, recomputes the position and reports the change through onMove. A switch press toggles the
 * pause request of the first motion present.
 */
using UnityEngine;
using System;

public class Position : MonoBehaviourSwitchActivable{

	private const float zscale =1000.0f;

	public float x;
	public float y;
	public float z;

	public MoveProperty movingProperty1;
	public MoveProperty movingProperty2;
	private Vector3 exp;
	public bool isPhysic;

	private Vector2 boundDownLeft;
	private Vector2 boundUpRight;
	private Vector2 boundMax;

	public event Action<Vector3> onMove = f => {};

	public override void reset(){
		MoveProperty movingProperty = movingProperty1 == null ? movingProperty2 : movingProperty1;
		movingProperty.reset ();
	}

	/// <summary>
	/// Unpausing drops any pending stop, so testPause restarts the timer instead of stopping it
	/// later.
	/// </summary>
	public override void onPushSwitchButton(){
		MoveProperty movingProperty = movingProperty1 == null ? movingProperty2 : movingProperty1;
		if (movingProperty != null) {
			movingProperty.paused = !movingProperty.paused;
			if (!movingProperty.paused) {
				movingProperty.llswapat = 0;
			}
		}
	}

	/// <summary>
	/// Maps timer time to a 0..1 share of the range: hold at 0 for timeWait, rise over
	/// |moveFrom|+|moveTo|, hold at 1, then fall back, all in units of time*speed. The start is
	/// shifted by timeWait plus |moveFrom| so time 0 lands at zero offset; with moveFrom -2, moveTo
	/// 2 and timeWait 1 the phase is 3, minus 1 gives 2, and 2/4 = 0.5 places it at 0.
	/// </summary>
	private float getFloat(MoveProperty movingProperty){
		float upTime = Mathf.Abs (movingProperty.moveTo);
		float downTime = Mathf.Abs (movingProperty.moveFrom);
		
		float totalTime = downTime + upTime + movingProperty.timeWait;
		if(totalTime == 0){
			return 0;
		}
		float time = (movingProperty.timeWait + downTime + movingProperty.time.time * movingProperty.speed) % (totalTime * 2);
		if (time < movingProperty.timeWait) {
			return 0;
		}
		time -= movingProperty.timeWait;
		if (time > upTime + downTime && time < totalTime) {
			return 1;
		}
		// In the falling half the second wait is removed too, so the share exceeds 1 and is folded
		// back by 2 - share.
		if (time > upTime + downTime) {
			time -= movingProperty.timeWait;
		}
		float yprop = time/(downTime+upTime);
		if (yprop > 1f) {
			yprop = 2f - yprop;
		}
		return yprop;
	}

	private float getFloatCircle(MoveProperty movingProperty){
		// With moveFrom 0 the motion spins endlessly; speed 90 at time 1 gives 90 degrees, a share
		// of 0.25.
		if (movingProperty.moveFrom == 0) {
			float angle = movingProperty.time.time * movingProperty.speed % 360f ;
			float prop =  angle / 360f;
			return prop;
		}
		else{
			return getFloat(movingProperty) ;
		}
	}

	private float mv(MoveProperty movingProperty){
		float prop = getFloat (movingProperty);
		return movingProperty.moveFrom + (movingProperty.moveTo - movingProperty.moveFrom) * prop;
	}

	private float mvCircleX(MoveProperty movingProperty){
		if (movingProperty.moveFrom == 0) {
			float prop = getFloatCircle (movingProperty);
			// moveTo acts here as a starting phase in radians; otherwise the angle swings in
			// degrees between moveFrom and moveTo.
			return movingProperty.radiusX * Mathf.Cos(movingProperty.moveTo + prop * Mathf.PI * 2);
		}
		else{
			float prop = getFloatCircle (movingProperty);
			return movingProperty.radiusX * Mathf.Cos((movingProperty.moveFrom + (movingProperty.moveTo - movingProperty.moveFrom) * prop) * Mathf.PI / 180f);
		}
	}

	private float mvCircleY(MoveProperty movingProperty){
		if (movingProperty.moveFrom == 0) {
			float prop = getFloatCircle (movingProperty);
			return movingProperty.radiusY * Mathf.Sin(movingProperty.moveTo + prop * Mathf.PI * 2);
		}
		else{
			float prop = getFloatCircle (movingProperty);
			return movingProperty.radiusY * Mathf.Sin((movingProperty.moveFrom + (movingProperty.moveTo - movingProperty.moveFrom) * prop) * Mathf.PI / 180f);
		}
	}

	private void Start () {
		transform.position = new Vector3 (x, y, z / zscale);
		if (movingProperty1 == null || movingProperty1.mode == ModeMove.None) {
			if (movingProperty2 == null || movingProperty2.mode == ModeMove.None) {
				// Unity destroys at the end of the frame, so the rest of Start still runs.
				Destroy(this);
			}
		}
		exp = transform.position;
		isPhysic = containsPhysic ();
		boundDownLeft = getBoundDownLeft ();
		boundUpRight = getBoundUpRight ();
		// Total span per axis; a horizontal range from -2 to 3 gives 5.
		boundMax = new Vector2 (Mathf.Abs (boundUpRight.x) + Mathf.Abs (boundDownLeft.x),
		                        Mathf.Abs (boundUpRight.y) + Mathf.Abs (boundDownLeft.y));
		if (movingProperty1 != null) {
			movingProperty1.reset();
		}
		if (movingProperty2 != null) {
			movingProperty2.reset();
		}
	}

	public static void positionne(GameObject g,float x,float y, float z){
		g.transform.position = new Vector3 (x, y, z / zscale);
	}

	private void Update () {
		if (GameManager.instance.HACK) {

			if (movingProperty1 != null) {
				movingProperty1.time.Reset (false);
			} 

			if (movingProperty2 != null) {
				movingProperty2.time.Reset (false);
			}
		}

	}

	private void FixedUpdate () {
		if(movingProperty1 != null){
			// Pause bookkeeping runs even out of camera range; only the position update is
			// skipped.
			movingProperty1.testPause();
		}if(movingProperty2 != null){
			movingProperty2.testPause();
		}
		if (InRange ()) {
			FixedUpd ();
		} 
	}

	public bool InRange(){
		return CameraFollow.instance.isInRangePlusUn (transform.position, boundMax.x, boundMax.y);
	}

	private bool containsPhysic(){
		if (gameObject.GetComponent<Collider2D>() != null || (gameObject.transform.childCount > 0 && gameObject.transform.GetChild (0) != null && gameObject.transform.GetChild (0).GetComponent<Collider2D> () != null)) {
			return true;
		} else {
			return false;
		}
	}

	private Vector2 getBoundDownLeft(){
		Vector2 res= Vector2.zero;
		if (movingProperty1 != null) {
			res += movingProperty1.getBoundDownLeft();
		}
		if (movingProperty2 != null) {
			res += movingProperty2.getBoundDownLeft();
		}
		return res;
	}

	private Vector2 getBoundUpRight(){
		Vector2 res= Vector2.zero;
		if (movingProperty1 != null) {
			res += movingProperty1.getBoundUpRight();
		}
		if (movingProperty2 != null) {
			res += movingProperty2.getBoundUpRight();
		}
		return res;
	}

	private void FixedUpd(){
		float posx = x;
		float posy = y;

		//AU PREMIER MOUVEMENT
		if (movingProperty1 != null){
			if (movingProperty1.mode == ModeMove.Vertical){
				posy = posy + mv(movingProperty1);
			}
			else if (movingProperty1.mode == ModeMove.Horizontal){
				posx = posx + mv(movingProperty1);
			}
			//TOURNENT
			else if (movingProperty1.mode == ModeMove.Circle){
				posx = posx + mvCircleX(movingProperty1);
				posy = posy + mvCircleY(movingProperty1);
			}
		}
		//AU 2E MOUVEMENT ON RAJOUTE
		if (movingProperty2 != null){
			if (movingProperty2.mode == ModeMove.Vertical){
				posy = posy + mv(movingProperty2);
			}
			else if (movingProperty2.mode == ModeMove.Horizontal){
				posx = posx + mv(movingProperty2);
			}
			//TOURNENT
			else if (movingProperty2.mode == ModeMove.Circle){
				posx = posx + mvCircleX(movingProperty2);
				posy = posy + mvCircleY(movingProperty2);
			}
		}
		Vector3 pos = new Vector3(posx, posy, z / zscale);
		// exp holds the last computed position, starting at the base set in Start, so listeners
		// get the step since then.
		onMove.Invoke(pos - exp);
		if (pos != exp) {
			transform.position = pos;
		}
		exp = pos;
	}
}
