/*
 * Mirrors the lava tile on a 3000 ms loop, leaving it unmirrored for the first 300 ms. Tile
 * offsets stagger this, e.g. x 3, y 2 gives 4*700 = 2800 ms. In the editor it renames itself by
 * position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LaveAnim : MonoBehaviour
{
	private const int cycle=3000;
	float exDT;
	int n;
	int dx;
	
	
	int exs=1;
	
	int size=700;
	
	void Update ()
	{
		if (GameManager.instance.PAUSED)
			return;
		if(Application.isEditor && !Application.isPlaying)
		{
			name="lave"+transform.position.x+"_"+transform.position.y;
		}
		else
		{
			n++;
			if(n==1)
				dx=(int)(transform.position.x+transform.position.y/2)*size;
			int l=(((Time.time*1000 - dx)%cycle + cycle)%cycle > 300 )? -1:1;
			if(exs!=l)
			{
				transform.localScale=new Vector3(l,1,1);
				exs=l;
				transform.localPosition-=new Vector3(l,0,0);
			}
		}

	}
}
