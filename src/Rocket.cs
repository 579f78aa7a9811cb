/*
 * A projectile that removes itself after two seconds unless a trigger ends it sooner. Enemies and
 * unmatched colliders get an explosion with a random spin; a bomb pickup is destroyed whole
 * without one; the player is passed through.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public GameObject explosion;

    void Start()
    {
        Destroy(gameObject, 2);

    }

    void OnExplode()
    {
        Quaternion targetRot = Quaternion.Euler(0, 0, Random.Range(0f, 360.0f));
        Instantiate(explosion, transform.position, targetRot);

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Enemy"){ 
            OnExplode();
            Destroy(gameObject);
        }else if (col.tag == "BombPickup")
        {
			Destroy(col.transform.root.gameObject);
            Destroy(gameObject);
        }
        else if (col.gameObject.tag == "Player")
        {
            return;
    	}
        else
        {
            OnExplode();
            Destroy(gameObject);
        }
    }

}
