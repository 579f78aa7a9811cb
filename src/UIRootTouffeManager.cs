/*
 * Lines up three textures side by side in Start; Awake records the instance and sets the position
 * tween to slide by the left texture's width.
 */
using UnityEngine;
using MM.Managers;

public class UIRootTouffeManager : MonoBehaviour {

	public GameObject touffeLeft;
	public GameObject touffeMid;
	public GameObject touffeRight;
	
	public TweenPosition tween;

	
	/**
	 * Singleton
	 */
	private static UIRootTouffeManager instance = null;
	public static UIRootTouffeManager Instance {
		get { return instance; }
	}
	
	void Awake() {
		instance = this;
		tween.from.x = 0;
		tween.to.x = - touffeLeft.GetComponent<UITexture>().localSize.x;
	}
	
	// Use this for initialization
	void Start () {
		touffeLeft.transform.localPosition = new Vector3(- touffeLeft.GetComponent<UITexture>().localSize.x/2, 0, 0);
		touffeMid.transform.localPosition = new Vector3(touffeMid.GetComponent<UITexture>().localSize.x/2, 0, 0);
		// Example with widths of 200 each: left centered at -100, mid at 100 and right at 300, so
		// the edges meet at 0 and 200.
		touffeRight.transform.localPosition = new Vector3(touffeRight.GetComponent<UITexture>().localSize.x + touffeRight.GetComponent<UITexture>().localSize.x/2, 0, 0);
	}
}
