using UnityEngine;

public class PuceSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Chooses the sprite for one selector dot.
	/// </summary>
	public void set(bool selected){

		gameObject.GetComponent<UISprite>().spriteName = (selected)?"icn_selector_current":"icn_selector_others";
	}
}
