/*
 * Drives a dropped artefact: each frame it caps the rigidbody's speed, casts a short ray downward
 * to find a wall, platform or lava surface, and switches between a kinematic rest on that surface
 * and free physics. While resting on a moving platform it subscribes to the platform's
 * Position.onMove and adds each displacement to its own position. Init must run before use: it
 * starts Blink, which flashes the model faster and faster until a delay from GameManager runs out
 * and then calls destroy. destroy and the ground-lost branch of Update both unsubscribe from every
 * stored platform, so the artefact never keeps a handler on a platform it has left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MM.Managers;
using MM.Utils;

public class Artefact : MonoBehaviour {

    /// <summary>
    /// Result of the latest downward raycast, kept between frames so the rest and platform logic
    /// can read its collider and hit point.
    /// </summary>
    RaycastHit2D downCheck;

    public bool isFromPlayer;
    /// <summary>
    /// True while the artefact sits kinematic on a surface; it makes the snap happen only on the
    /// first landing frame and lets Update go back to dynamic physics once the ground is gone.
    /// </summary>
    public bool rest;
    public GameObject model;
    public float timeStartDisappear;
    /// <summary>
    /// Platforms this artefact subscribed to, so no handler is added twice and each can later be
    /// unsubscribed.
    /// </summary>
    List<Collider2D> downCheckColliders = new List<Collider2D>();

    /// <summary>
    /// Set by Init and cleared once the artefact is more than one unit from the player or stops
    /// touching the object named "Hero".
    /// </summary>
    public bool isStillInsidePlayer;

    /// <summary>
    /// Saved by pausePhysic(true) and written back by pausePhysic(false), so motion resumes where
    /// it stopped.
    /// </summary>
    Vector2 lastVelocity;
    float lastAngularVelocity;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Skips the whole frame when there is no collider.
        if (GetComponent<Collider2D>() == null)
            return;
        float explodeRangeXMax = GameManager.instance.artefactExplodeSpeedXMax;
        float explodeRangeYMax = GameManager.instance.artefactExplodeSpeedYMax;
        float speedX = GetComponent<Rigidbody2D>().velocity.x;
        float speedY = GetComponent<Rigidbody2D>().velocity.y;

        // Each axis is clamped to plus or minus its maximum, keeping the sign; with YMax 5, a y
        // velocity of -8 becomes -5, while an x of 3 under XMax 4 stays 3.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > explodeRangeYMax) {
            if (GetComponent<Rigidbody2D>().velocity.y < 0)
                speedY = -explodeRangeYMax;
            if (GetComponent<Rigidbody2D>().velocity.y > 0)
                speedY = explodeRangeYMax;
                
        }
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > explodeRangeXMax) {
            if (GetComponent<Rigidbody2D>().velocity.x < 0)
                speedX = -explodeRangeXMax;
            if (GetComponent<Rigidbody2D>().velocity.x > 0)
                speedX = explodeRangeXMax;
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(speedX, speedY);

        // artefactUp is always true here, so the ray starts 0.25 units below the centre.
        bool artefactUp = true;
        int maskWallAndPlateforme = GameManager.layerWallAndPlateformeAndLava();
        Vector2 origin = transform.position.XY() + (artefactUp ? -1: 1) * Vector2.up * 0.25f;
        // A 0.1-unit ray limited to wall, platform and lava layers, so a surface counts only
        // within 0.35 units below the centre.
        downCheck = Physics2D.Raycast(origin, -Vector2.up, 0.1f, maskWallAndPlateforme);
        bool hasToStop = downCheck.collider != null && GameManager.isWallOrPlateformeOrLave(downCheck.collider.gameObject.layer);
        // The ground has gone from under a resting artefact, so physics is turned back on.
        if (rest && !hasToStop) {
            GetComponent<Rigidbody2D>().isKinematic = false;
            rest = false;
        }
        if (hasToStop) {
            GetComponent<Rigidbody2D>().isKinematic = true;
            // The snap happens only on the landing frame; it places the centre 0.25 units above
            // the hit point, so later frames on the same surface do not move it.
            if(!rest)
                transform.position = downCheck.point + Vector2.up * 0.25f;
            rest = true;
            // Only platform colliders not yet in the list get a handler, which keeps one
            // subscription per platform however many frames it stays underneath.
            if (downCheck.collider != null && GameManager.isPlateforme(downCheck.collider.gameObject.layer) && !downCheckColliders.Contains(downCheck.collider)) {
                downCheckColliders.Add(downCheck.collider);
                if (GameManager.isPlateforme(downCheck.collider.gameObject.layer)) {
                    Position p = downCheck.collider.gameObject.GetComponent<Position>();
                    if (p != null)
                        p.onMove += onPlateformeMove;
                }
                
            }
        }
        else if (downCheck.collider == null) {
            foreach (Collider2D col in downCheckColliders) {
                if (GameManager.isPlateforme(col.gameObject.layer)) {
                    Position p = col.gameObject.GetComponent<Position>();
                    if (p != null)
                        p.onMove -= onPlateformeMove;
                }
            }
            downCheckColliders.Clear();
        }
        // More than one unit from the player clears the flag.
        if ((transform.position - PlayerControl.instance.transform.position).magnitude > 1) {
            isStillInsidePlayer = false;
        }
	}

    /// <summary>
    /// Handler for a platform's onMove: adds the platform's displacement so a resting artefact
    /// rides along with it.
    /// </summary>
    public void onPlateformeMove(Vector3 move) {
        GetComponent<Rigidbody2D>().transform.position += move;
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider == null)
            return;
        // Touching a wall trigger reverses horizontal speed and drops vertical speed, e.g. (3, -2)
        // becomes (-3, 0).
        if (GameManager.isWall(collider.gameObject.layer)) {
            GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, 0);
        }
    }

    void OnCollisionExit2D(Collision2D collider) {
        if (collider.gameObject.name.Equals("Hero"))
            isStillInsidePlayer = false;
    }

    /// <summary>
    /// Stops any running Blink first, so a reused artefact never runs two blink loops, then resets
    /// state and restarts the disappear timer.
    /// </summary>
    public void Init() {
        StopCoroutine("Blink");
        rest = false;
        model.SetActive(true);
        isFromPlayer = true;
        timeStartDisappear = Timer.getTime();
        StartCoroutine("Blink");
        isStillInsidePlayer = true;
    }

    IEnumerator Blink() {
        // Loops until delayArtfactDisappear seconds have passed since Init; the inner loop holds
        // the blinking while the game is paused.
        while (Timer.getTime() < timeStartDisappear + GameManager.instance.delayArtfactDisappear) {
            while (GameManager.instance.PAUSED) {
                yield return null;
            }
            // Progress of the delay from 0 to 1; with a 4 s delay and 2 s elapsed, percent is 0.5
            // and the blink duration sits halfway between the start and end values, with each
            // cycle lasting twice that duration (hidden, then shown).
            float percent = (Timer.getTime() - timeStartDisappear) / GameManager.instance.delayArtfactDisappear;
            float duration = Mathf.Lerp(GameManager.instance.artefactDisappearBlinkDurationStart, GameManager.instance.artefactDisappearBlinkDurationEnd, percent);
            model.SetActive(false);
            yield return new WaitForSeconds(duration);
            model.SetActive(true);
            yield return new WaitForSeconds(duration);
        }
        destroy();
    }

    public void CaughtByPlayer() {
        destroy();
    }

    /// <summary>
    /// Removes the artefact from the player's list, turns physics back on, stops blinking,
    /// unsubscribes from every platform and destroys the parent object through Spawner, since this
    /// component sits on a child of the spawned object.
    /// </summary>
    public void destroy() {
        PlayerControl.instance.artefactsPlayer.Remove(this);
        GetComponent<Rigidbody2D>().isKinematic = false;
        StopCoroutine("Blink");
        foreach (Collider2D col in downCheckColliders) {
            if (GameManager.isPlateforme(col.gameObject.layer)) {
                Position p = col.gameObject.GetComponent<Position>();
                if (p != null)
                    p.onMove -= onPlateformeMove;
            }
        }
        downCheckColliders.Clear();
        Spawner.Destroy(transform.parent.gameObject);
        
    }

    /// <summary>
    /// Pausing stores velocity and angular velocity and goes kinematic; unpausing writes them back
    /// and restores dynamic physics.
    /// </summary>
    public void pausePhysic(bool pause) {

        if (pause) {
            lastVelocity = GetComponent<Rigidbody2D>().velocity;
            lastAngularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }

        else {
            GetComponent<Rigidbody2D>().velocity = lastVelocity;
            GetComponent<Rigidbody2D>().angularVelocity = lastAngularVelocity;
            GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }
}
