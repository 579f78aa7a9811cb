using System;
using UnityEngine;

/// <summary>
/// Hides the children of the "Graphic" object that lie outside the camera view, checking only one
/// of maxTourniquet batches per call.
/// </summary>
public class TileCullingHandler
{
	static int maxTourniquet = 8;
	
	static int _th;
	static Vector3 _v1;
	static Vector3 _v2;
	static float _vpLeft,_vpRight,_vpTop,_vpBottom;
	static Camera _cm;
	
	static GameObject _gr;
	
	static Transform[] _sp;
	static float[] _px1;
	static float[] _py1;
	static float[] _px2;
	static float[] _py2;
	static int[] _tourniquet;
	
	static bool[] _st;
	
	static bool _ld;
	
	static int actualTourniquet=0;
	
	static float px,py;
	static Transform t;
		
	public static void Initialize()
	{
		_ld=false;
		
		_cm=Camera.main;
		
		_gr=GameObject.Find("Graphic");
		if(_gr==null)
			return;
		
		Transform tr = _gr.transform;
		int cc = tr.childCount;
		_st = new bool[cc];
		_px1 = new float[cc];
		_py1 = new float[cc];
		_px2 = new float[cc];
		_py2 = new float[cc];
		_sp = new Transform[cc];
		_tourniquet = new int[cc];
		
		int tourniquet=0;
		
		for(int i=0;i<cc;i++)
		{
			// Tiles whose sprite name starts with "spr_tuto" are skipped, so their slots stay null
			// and are never culled; every child needs a SpriteRenderer with a sprite or this
			// throws.
			if(tr.GetChild(i).GetComponent<SpriteRenderer>().sprite.name.StartsWith("spr_tuto"))
				continue;
			
			_sp[i]=tr.GetChild(i);
			_sp[i].gameObject.SetActive(false);
			
			Vector3 p = _sp[i].position;
			// Bounds use localScale as a half-size; a tile at x=10 with scale 2 spans 8 to 12.
			_px1[i]=p.x-_sp[i].localScale.x;
			_px2[i]=p.x+_sp[i].localScale.x;
			_py1[i]=p.y-_sp[i].localScale.y;
			_py2[i]=p.y+_sp[i].localScale.y;
			_st[i]=false;
			// Batches are dealt round-robin, so with 8 batches tile k goes to batch k%8 among the
			// non-skipped tiles.
			_tourniquet[i]=tourniquet;
			tourniquet++;
			
			if(tourniquet>=maxTourniquet)
				tourniquet=0;
		}
		
		float near = _cm.nearClipPlane+0.1f;
		// The screen center and corner are projected just past the near plane; their difference
		// gives the half-extent of the view in world units.
		_v1 = new Vector3(Screen.width / 2f, Screen.height/2f, near);
		_v2 = new Vector3(Screen.width, Screen.height, near);
		
		_ld=true;
	}
	
	public static void LateUpd()
	{
		if(!_ld)
			return;
		
		if(_cm==null)
			return;
		
		float xr = 2;// marge minimum pour l'affichage d'une tuile, requis pour rafraichisement correct des murs vitres
		
		Vector3 center = _cm.ScreenToWorldPoint(_v1); 
		Vector3 extents = _cm.ScreenToWorldPoint(_v2)-center;
		_vpLeft = center.x - extents.x-xr;
		_vpTop = center.y - extents.y-xr; _vpTop-=3; // on rajoute une marge car la camera reste descendue un peu de temps lors du mort du personnage, et le cc a les yeux plus haut
		_vpRight = center.x + extents.x+xr;
		_vpBottom = center.y + extents.y+xr;
		
		// Each call advances to the next batch, so a tile is checked once every 8 calls and may
		// appear up to 7 calls late.
		actualTourniquet++;
		if(actualTourniquet>=maxTourniquet)
			actualTourniquet=0;
		
		for(int i=0;i<_sp.Length;i++)
		{
			if(_tourniquet[i]!=actualTourniquet)
				continue;
			
			t = _sp[i];
			if(t==null)
				continue;
			
			// A tile counts as visible if its box overlaps the widened view rectangle at all.
			if(_px2[i]<_vpLeft || _px1[i]>_vpRight || _py2[i]<_vpTop || _py1[i]>_vpBottom)
			{
				// _st remembers the last state so SetActive is only called on a change.
				if(_st[i])
				{
					_st[i]=false;
					t.gameObject.SetActive(false);
				}
			}
			else
			{
				if(!_st[i])
				{
					_st[i]=true;
					t.gameObject.SetActive(true);
				}
			}
		}
	}
}
