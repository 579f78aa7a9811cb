using UnityEngine;

public class ScreenShot : MonoBehaviour {

	//count screenshot number, saved in png
	private int screenShotNumber = 0;

	//to use, press la touche 'S'
	public void Update(){

		// Debug capture: each press writes a numbered PNG, and the count starts again from zero on
		// every run.
		if(Input.GetKeyDown(KeyCode.S)){
			Debug.Log("screenshot");
			Application.CaptureScreenshot ("Screenshot" + screenShotNumber + ".png") ;
			screenShotNumber++;
		}
	}
	
	
}
