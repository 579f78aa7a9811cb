/*
 * Moves an enemy bullet at a fixed velocity, returning it to Spawner when it leaves the camera's
 * range or collides with anything.
 */
using UnityEngine;
using MM.Utils;

public class EnnemyBullet : MonoBehaviour {

    public Vector2 dir;
    public float speed;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// dir and speed must be set before this call, since the velocity is computed from them once
    /// here.
    /// </summary>
    public void Init() {
        GetComponent<Rigidbody2D>().velocity = dir * speed;
    }
	
	// Update is called once per frame
	void Update () {

        // Bullets are removed once their collider is outside the camera's range.
        if (!CameraFollow.instance.isInCameraRange(GetComponent<Collider2D>())) {
            destroy();
        }

	}

    public void destroy() {
        Spawner.Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D c) { destroy(); }
}
