/*
 * Shows only the tiles near the camera. Initialize reads each child of the object named Graphic,
 * stores a box of its position plus or minus its local scale, hides it and gives it one of eight
 * round-robin slots. Each LateUpd call then rebuilds the view rectangle, advances the slot and
 * tests only that slot's tiles. LateUpd does nothing until Initialize has succeeded.
 */
using System;
using UnityEngine;

public class TileCullingHandler
{
	/// <summary>
	/// Number of round-robin slots, so a tile entering view can wait up to this many calls before
	/// it appears.
	/// </summary>
	static int maxTourniquet = 8;
	
	static int _th;
	static Vector3 _screenCenter;
	static Vector3 _screenCorner;
	static float _vpLeft,_vpRight,_vpTop,_vpBottom;
	static Camera _camera;
	
	static GameObject _graphic;
	
	static Transform[] _tiles;
	static float[] _px1;
	static float[] _py1;
	static float[] _px2;
	static float[] _py2;
	static int[] _tourniquet;
	
	static bool[] _shown;
	
	static bool _initialized;
	
	static int actualTourniquet=0;
	
	static float px,py;
	static Transform t;
		
	public static void Initialize()
	{
		_initialized=false;
		
		_camera=Camera.main;
		
		_graphic=GameObject.Find("Graphic");
		if(_graphic==null)
			return;
		
		Transform tr = _graphic.transform;
		int cc = tr.childCount;
		_shown = new bool[cc];
		_px1 = new float[cc];
		_py1 = new float[cc];
		_px2 = new float[cc];
		_py2 = new float[cc];
		_tiles = new Transform[cc];
		_tourniquet = new int[cc];
		
		int tourniquet=0;
		
		for(int i=0;i<cc;i++)
		{
			// Children whose sprite name starts with spr_tuto take no slot and leave a null entry
			// in _tiles, so they are never hidden here and are skipped in LateUpd.
			if(tr.GetChild(i).GetComponent<SpriteRenderer>().sprite.name.StartsWith("spr_tuto"))
				continue;
			
			_tiles[i]=tr.GetChild(i);
			_tiles[i].gameObject.SetActive(false);
			
			Vector3 p = _tiles[i].position;
			_px1[i]=p.x-_tiles[i].localScale.x;
			_px2[i]=p.x+_tiles[i].localScale.x;
			_py1[i]=p.y-_tiles[i].localScale.y;
			_py2[i]=p.y+_tiles[i].localScale.y;
			_shown[i]=false;
			_tourniquet[i]=tourniquet;
			tourniquet++;
			
			// Slots wrap, so twenty tiles get 0..7, 0..7, 0..3.
			if(tourniquet>=maxTourniquet)
				tourniquet=0;
		}
		
		float near = _camera.nearClipPlane+0.1f;
		_screenCenter = new Vector3(Screen.width / 2f, Screen.height/2f, near);
		_screenCorner = new Vector3(Screen.width, Screen.height, near);
		
		_initialized=true;
	}
	
	public static void LateUpd()
	{
		if(!_initialized)
			return;
		
		if(_camera==null)
			return;
		
		float xr = 2;// marge minimum pour l'affichage d'une tuile, requis pour rafraichisement correct des murs vitres
		
		Vector3 center = _camera.ScreenToWorldPoint(_screenCenter); 
		// Corner minus center gives the world half-size of the view: with center x 10 and
		// half-width 5, left is 10 - 5 - 2 = 3 and right is 17.
		Vector3 extents = _camera.ScreenToWorldPoint(_screenCorner)-center;
		_vpLeft = center.x - extents.x-xr;
		_vpTop = center.y - extents.y-xr; _vpTop-=3; // on rajoute une marge car la camera reste descendue un peu de temps lors du mort du personnage, et le cc a les yeux plus haut
		_vpRight = center.x + extents.x+xr;
		_vpBottom = center.y + extents.y+xr;
		
		// The first call checks slot 1, not slot 0.
		actualTourniquet++;
		if(actualTourniquet>=maxTourniquet)
			actualTourniquet=0;
		
		for(int i=0;i<_tiles.Length;i++)
		{
			if(_tourniquet[i]!=actualTourniquet)
				continue;
			
			t = _tiles[i];
			if(t==null)
				continue;
			
			if(_px2[i]<_vpLeft || _px1[i]>_vpRight || _py2[i]<_vpTop || _py1[i]>_vpBottom)
			{
				// _shown remembers the last state so SetActive is only called on a change.
				if(_shown[i])
				{
					_shown[i]=false;
					t.gameObject.SetActive(false);
				}
			}
			else
			{
				if(!_shown[i])
				{
					_shown[i]=true;
					t.gameObject.SetActive(true);
				}
			}
		}
	}
}
