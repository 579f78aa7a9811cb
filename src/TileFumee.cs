/*
 * Hides secret smoke walls while the player stands in them. reset creates the parallel lists all
 * and allGroupNumber, where the i-th number is the group of the i-th wall. managerGroups then
 * builds the groups and their visibility flags, and groupsContainsPlayer must run after it,
 * testing each group against the player every call. With the smoke detector bonus, walls only get
 * a new material and no groups are built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MM.Utils;

public class TileFumee : MonoBehaviour
{
	public static List<GameObject> all;// liste de tous les murs fumee, visibles ou non
	public static List<int> allGroupNumber;
	public static Dictionary<int,List<SpriteRenderer>> groups;// group of walls that need to be shown together if one of them is in sight
	public static Dictionary<int,bool> visibleGroups;
	public static Dictionary<int,bool> visibleGroupsOld;
	public static Dictionary<int,bool> alreadyFoundGroups;
	
	void Awake()
	{
		
	}
	
	public static void reset()
	{
		all = new List<GameObject>();
		allGroupNumber = new List<int>();
	}
	
	public static void managerGroups()
	{
		groups = new Dictionary<int, List<SpriteRenderer>>();
		
		if(VarsManager.Instance.hasDetecteurSmokeWalls())
		{
			foreach(GameObject g in all)
			{
				// désactive le plugin complexe, remplace par un shader
				g.GetComponent<SpriteRenderer>().material=GameManager.instance.tileFumeeHasBonus;
			}
		}
		else
		{
			// group walls by group number
			int i = 0;
			foreach(GameObject s in all)
			{
				// Walls sharing a number go into one list, so walls numbered 3, 3, 7 give two
				// groups.
				if(groups.ContainsKey(allGroupNumber[i]))
				{
					groups[allGroupNumber[i]].Add( s.GetComponent<SpriteRenderer>() );
				}
				else
				{
					groups.Add(allGroupNumber[i], new List<SpriteRenderer>());
					groups[allGroupNumber[i]].Add( s.GetComponent<SpriteRenderer>() );
				}
				++i;
			}
		}
		
		// groups visibility
		Debug.Log("keys="+groups.Keys.Count);
		visibleGroups = new Dictionary<int,bool>();
		alreadyFoundGroups = new Dictionary<int,bool>();
		visibleGroupsOld = new Dictionary<int,bool>();
		// All three flag tables start false, so nothing changes until the player first enters a
		// group.
		foreach (int group in groups.Keys) 
		{
			visibleGroups.Add(group,false);
			alreadyFoundGroups.Add(group,false);
			visibleGroupsOld.Add(group,false);
		}
	}
	
	// Use this for initialization
	public void Start()
	{
		
	}
	
	public static void groupsContainsPlayer()
	{
		Vector3 pos = PlayerControl.instance.transform.position;
		if(groups != null && groups.Keys!=null)
		{
			foreach (int group in groups.Keys) 
			{
				visibleGroups[group]=false;
				foreach(SpriteRenderer tile in groups[group])
				{
					// The box starts at the tile position and extends right and up by the sprite's
					// full size times its scale, so it assumes the tile's origin is its lower-left
					// corner.
					if(pos.x>tile.transform.position.x)
					if(pos.y>tile.transform.position.y)
					if(pos.x<tile.transform.position.x+tile.sprite.bounds.extents.x*tile.transform.localScale.x*2)
					if(pos.y<tile.transform.position.y+tile.sprite.bounds.extents.y*tile.transform.localScale.y*2)
					{
						visibleGroups[group]=true;
						// The achievement fires once per group per managerGroups call, because
						// alreadyFoundGroups is rebuilt there.
						if(alreadyFoundGroups[group]==false)
						{
							ManagerAch.instance.foundAHiddenWall();
							alreadyFoundGroups[group]=true;
						}
						break;
					}
				}
				if(visibleGroupsOld[group]!=visibleGroups[group])
				{
					foreach(SpriteRenderer tile in groups[group])
					{
						// Renderers are switched only when a group's state changes: off while the
						// player is inside and back on when they leave.
						tile.enabled = !visibleGroups[group];
					}
					visibleGroupsOld[group]=visibleGroups[group];
				}
			}
		}
	}
	
}
