using UnityEngine;

public class tileSize : MonoBehaviour
{
	public Vector3 s=Vector3.one;// on force les valeurs pour lesquels on a  optimiser
	
	void Start ()
	{
		// Scales so the sprite's world width equals s.x; a 4-unit-wide sprite at scale 1 with s=1
		// gets scale 0.25.
		transform.localScale=s/(GetComponent <SpriteRenderer>().bounds.extents.x*2);// les murs font 2 metres de large au forcage
		Destroy(this);// on n'en a plus besoin
	}
}
