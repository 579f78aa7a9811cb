/*
 * When update is ticked, copies c's points into this object's PolygonCollider2D, mapped through
 * world space into local space, then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PolygonColliderCopyValues : MonoBehaviour
{
	public PolygonCollider2D c;
	public bool update;
	
	// Update is called once per frame
	void Update ()
	{
		if(update)
		{
			update=false;
			var p=GetComponent<PolygonCollider2D>();

			Vector2[] pts=new Vector2[c.points.Length];
			for(int i=0;i<c.points.Length;++i)
			{
				pts[i]=transform.InverseTransformPoint(c.transform.TransformPoint(c.points[i]));
			}
			p.points=pts;
		}
	}
}
