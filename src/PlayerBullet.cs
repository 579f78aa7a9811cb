/*
 * Moves a 2D physics bullet and removes it when its deadline passes, when it leaves range, or when
 * it touches anything not on a hero layer. Set dir and speed before calling Init, because Init
 * builds the velocity from them and also records the start position and deadline. Update, both
 * contact handlers and destroy all work on that state. destroy also removes the bullet from
 * PlayerControl's bullet list.
 */
using UnityEngine;
using MM.Utils;

public class PlayerBullet : MonoBehaviour
{
    public Vector2 dir;
    public float speed;
    public GameObject visual;
    public bool ennemyBullet = false;
    public GameObject ownerIfEnnemy;

    float tokill;
    Vector3 startPosition;
    Vector2 lastVelocity;
    float lastAngularVelocity;

    // Use this for initialization
    void Start ()
    {

    }


    public void Init(bool ennemyBullet, GameObject owner)
    {
        this.ennemyBullet = ennemyBullet;

        if (ennemyBullet)
            ownerIfEnnemy = owner;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = dir * speed;
        startPosition = transform.position;
        // Deadline in Timer.getTime() units. If a player bullet is initialised at time 10, it
        // expires once the time passes 25.
        tokill = Timer.getTime() + (ennemyBullet ? 2 : 15);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The sine divided by 4 stays within -0.25 to 0.25, so the visual's scale pulses between
        // 0.75 and 1.25 as the bullet moves.
        float scale = Mathf.Sin((transform.position.x+ transform.position.y)*3f) /4f;
        visual.transform.localScale = new Vector3(1+scale, 1 + scale);

        if (tokill < Timer.getTime())
            destroy();

        // Player bullets die when their collider leaves the camera range, while enemy bullets die
        // after travelling more than 5 units from where they started.
        if (!ennemyBullet && !CameraFollow.instance.isInCameraRange(GetComponent<Collider2D>()))
            destroy();

        if(ennemyBullet)
        {
            if ((transform.position - startPosition).magnitude > 5)
                destroy();
        }
    }

    public void destroy()
    {
        PlayerControl.instance.bulletsPlayer.Remove(this);
        Spawner.Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (this == null) return;
        if (c == null) return;
        if (c.collider == null) return;
        if (c.collider.gameObject == null) return;

        // Hero-layer contacts leave the bullet alive, and any other contact destroys it.
        if (GameManager.isHero(c.collider.gameObject.layer))
            return;

        destroy();

    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if (this == null) return;
        if (c == null) return;
        if (c.GetComponent<Collider2D>() == null) return;
        if (c.GetComponent<Collider2D>().gameObject == null) return;

        if (GameManager.isHero(c.GetComponent<Collider2D>().gameObject.layer))
            return;

        destroy();

    }

    public void pausePhysic(bool pause)
    {
        if(pause)
        {
            // Pausing saves both velocities so that unpausing restores the motion. Unpausing
            // without an earlier pause applies zero velocities.
            lastVelocity = GetComponent<Rigidbody2D>().velocity;
            lastAngularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = lastVelocity;
            GetComponent<Rigidbody2D>().angularVelocity = lastAngularVelocity;
            GetComponent<Rigidbody2D>().isKinematic = false;
        }

    }

}
