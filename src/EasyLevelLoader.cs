/*
 * Unity component that keeps a serialized level resource path and a load-on-start flag, exposed
 * through properties whose setters write only when the value changes.
 */
using UnityEngine;
using System.Collections;

public class EasyLevelLoader : MonoBehaviour {
	
	[SerializeField] private string _levelName = "Levels/Default.level";
	public string LevelName {
		get{return _levelName;}
		set{ if(value != _levelName) {_levelName = value;}}
	}

	[SerializeField] private bool _loadOnStart = true;
	public bool LoadOnStart {
		get { return _loadOnStart; }
		set { if(value != _loadOnStart) _loadOnStart = value; }
	}

	public void Start(){
		if(_loadOnStart){
		}
	}

	private void LoadLevelNow()
	{
		StartCoroutine(LoadLevelNowAsync());
	}
	
	IEnumerator LoadLevelNowAsync()
	{
		Debug.Log("easy load level");
		yield return null;
	}
	
}
