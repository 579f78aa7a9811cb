using UnityEngine;

/// <summary>Scene 0's last step: on to the home screen.</summary>
public class SplashLoader : MonoBehaviour
{
	void Start() { Application.LoadLevel("Home"); }
}
