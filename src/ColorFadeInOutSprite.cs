/*
 * Cycles a SpriteRenderer's color from colorStart to colorEnd and back once every delay seconds,
 * measured on Timer time and restarted after each cycle.
 */
using UnityEngine;
using MM.Utils;

public class ColorFadeInOutSprite : MonoBehaviour {

    public Color colorStart, colorEnd;
    public float delay;
    float timeStart;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // A zero start time marks an effect not yet started; the first frame only stamps the time.
        if (timeStart == 0) {
            timeStart = Timer.getTime();
            return;
        }
        float percent = (Timer.getTime() - timeStart) / delay;
        // Triangle wave: percent 0.5 gives 1 (colorEnd), 0 and 1 give 0 (colorStart).
        float p = percent < 0.5f ? percent * 2 : 1 - (percent - 0.5f) * 2;
        if (percent > 1) { timeStart = Timer.getTime(); return; }
        GetComponent<SpriteRenderer>().color = Color.Lerp(colorStart, colorEnd, p);
	}
}
