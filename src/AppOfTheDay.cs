using UnityEngine;

/// <summary>
/// Home screen's app-of-the-day button: hidden until the plugin reports an offer ready.
/// </summary>
public class AppOfTheDay : MonoBehaviour
{
	public GameObject button;

	public void AppOfTheDayReady(string key)
	{
		NGUITools.SetActive(button, true);
	}
}
