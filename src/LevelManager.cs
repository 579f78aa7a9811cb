/*
 * Keeps one persistent LevelManager and turns zero-based pack and level indices into level
 * resource paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	private static LevelManager _instance;
	public static LevelManager Instance
	{
		get{return _instance;}
	}

	public List<Level> listLevels;

	[System.Serializable]
	public class Level
	{

		public string id;
	}
	
	void Awake ()
	{
		if (_instance != null && _instance != this){
			Destroy (this);
			Destroy (this.gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad (Instance);
		
	}
	

	
	public string getLevel(int pack, int level)
	{
		// Both indices become 1-based and padded to two digits, so getLevel(0, 8) gives
		// Levels/All_Levels_Final/01_09.level; an index of 99 or above yields three digits.
		string res="Levels/All_Levels_Final/"+
			((pack+1<10)?"0"+(pack+1):""+(pack+1))+"_"+
				((level+1<10)?"0"+(level+1):""+(level+1))+ ".level";
		return res;
	}
}
