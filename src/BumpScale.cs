/*
 * Pulses the object's local scale from its starting scale to finalScale and back once every
 * DURATION seconds on Timer time, eased with easeOutCirc and frozen while the game is paused.
 */
using UnityEngine;
using MM.Utils;

public class BumpScale : MonoBehaviour {

    Vector3 initScale;
    public Vector3 finalScale;

    float timeStart;
    public float DURATION;

	// Use this for initialization
	void Start () {
        initScale = transform.localScale;
        timeStart = Timer.getTime();
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManager.instance.PAUSED) return;
        float percent = (Timer.getTime() - timeStart) / DURATION;
        // Past the end of a cycle the start time is reset and that frame keeps the previous scale.
        if (percent > 1) { timeStart = Timer.getTime(); return; }
        // Triangle wave: percent 0.25 gives 0.5, 0.5 gives 1 (full finalScale), 0.75 gives 0.5.
        float p = percent < 0.5f ? percent * 2 : 1 - (percent - 0.5f) * 2;
        transform.localScale = Vector3.Lerp(initScale, finalScale, Easing.easeOutCirc(p));
	}
}
