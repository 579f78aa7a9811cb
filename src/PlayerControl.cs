/*
 * Drives a 2D player body under Unity physics. FixedUpd runs one physics step: it probes the
 * ground with downward raycasts and resolves ground, double, wall and lava jumps from the toJump
 * flag that doJump sets. It then applies horizontal speed from move, attaches the player to moving
 * plateformes and fires bullets. Update handles falling out of the level, a deferred checkpoint
 * reset and the drop shadows. Collision and trigger callbacks feed state into that step: a
 * coroutine opens a timed wall-grip window through onWall, and lava contact sets isInLava and
 * zeroes gravity until the trigger is left. A sliding window of ground history lets a jump pressed
 * just after leaving the ground still count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MM.Utils;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Length of the ground-history window in physics steps; index WAZSIZE-1 holds the newest step.
    /// </summary>
    public const int WAZSIZE = 50;
	public PlayerVisual playerVisual;
	public bool USEWALLJUMP;
	public Transform artefactsPlayerTransform;
	public Transform playerBulletsTransform;
    public bool activated;
	public List<Artefact> artefactsPlayer;
	public List<PlayerBullet> bulletsPlayer;

	/// <summary>
	/// Set by the first Awake to run; later copies destroy themselves, so instance keeps pointing
	/// at the first one.
	/// </summary>
	private static PlayerControl _instance;  // this is the static instance of this class

	[HideInInspector]
	public bool jump;
	public bool jump2;
	public bool fire;
	public int move;
	public Vector2 jumpForceOnWall;
	public event System.Action<float> lifeChanged = delegate { };
	public event System.Action<Vector3> onMove = delegate { };

	[HideInInspector]
    public bool facingRight = true;			// For determining which way the player is currently facing.
	public float jumpForce = 50f;
	public float jumpForce2 = 50f;
	public float jumpForce3 = 50f;
	public float jumpForceRepousseUp = 50f;
	public float jumpForceRepousseLeftRight = 50f;

	private Transform groundCheck;			// A position marking where to check if the player is grounded.
	private bool grounded = false;			// Whether or not the player is grounded.
	private RaycastHit2D downCheck;
	private RaycastHit2D downCheckPlateformes;

	public PlayerHealth playerHealth;
	public float bulletSpeed;
	public PlayerBullet playerBulletInstance;

	public static PlayerControl instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// if another instance has already been initialized
		if (_instance != null && _instance != this)
		{
			// Destroy the editor script instance. 
			Destroy(this);
			// we destroy the gameobject that should be a singleton, so that other scripts stop referencing it. 
			Destroy(gameObject);
			return;
		}

		// groundCheck must be a child named "groundCheck"; every raycast in shadow and FixedUpd
		// starts from its position.
		_instance = this;
		groundCheck = transform.Find("groundCheck");
		playerHealth = GetComponent<PlayerHealth>();

	}

	// Use this for initialization
	void Start()
	{
		// Pools 30 bullet copies; each shot draws four from the pool through Spawner.Instantiate.
		Spawner.InitPrefab(playerBulletInstance.gameObject, 30);
		artefactsPlayerTransform = GameObject.Find("artefactsPlayer").transform;
        playerBulletsTransform = GameObject.Find("PlayerBullets").transform;

        // Kept so resetPhysic and lava exit can restore gravity after lava entry sets it to 0.
        baseGravityScale = GetComponent<Rigidbody2D>().gravityScale;

		for (int i = 0; i < 10; i++)
		{
			wasGroundedArray[i] = false;
		}
	}

	public void doJump()
	{
		// Only records the request; FixedUpd consumes it on its next step and clears it whether or
		// not a jump happened.
		toJump = true;
	}

	bool toJump = false;
	/// <summary>
	/// 1 while one air jump is still available after a ground jump, lava exit or knockback, 0
	/// otherwise.
	/// </summary>
	int jumpNumber = 0;
	public float clampVelocityX;
	public float clampVelocityY;
	public float speedLateral;
	public float speedLateralNotGrounded;
	public float factorReduceSpeedX;
	bool inAWallJump = false;
	public float onPlateformeSpeedFactor;
	public bool wasGrounded = false;

	float tempMaxY;

	/// <summary>
	/// The first value is how many extra past steps wasGroundedInLast inspects; the second bounds
	/// the downward speed at which such a late ground jump is still allowed.
	/// </summary>
	public int jumpHackIterationToleranceNumber;
	public int jumpHackIterationToleranceMaxSpeed;

	void Update()
	{
		if (GameManager.instance.PAUSED)
			return;

		// Checked every unpaused frame, so death() is called each frame while the player stays
		// below world y -4.
		if (transform.position.y < -4)
		{
			playerHealth.death();
		}

		// Set by returnToCheckPoint, so the reset runs a second time one frame after the teleport.
		if(returnToCheckPointNextFrame)
		{
			resetPhysic();
			returnToCheckPointNextFrame = false;
		}


		shadow();

	}

	public void shadow()
	{
		int mask = GameManager.layerWallAndPlateformeAndLavaAndEnnemies();
		// Two 3-unit rays, 0.25 left and right of groundCheck. Fraction is the hit distance
		// divided by 3, so a hit 1.5 units down gives fraction 0.5 and an x-scale of 0.6 * 0.5 =
		// 0.3.
		var downCheckL = Physics2D.Raycast(groundCheck.position + new Vector3(1, 0, 0) * -0.25f, -Vector2.up, 3f, mask);
		var downCheckR = Physics2D.Raycast(groundCheck.position + new Vector3(1, 0, 0) * 0.25f, -Vector2.up, 3f, mask);

		if (downCheckR.collider != null && !GameManager.isEnnemy(downCheckR.collider.gameObject.layer))
		{
			playerVisual.shadowR.SetActive(true);
			playerVisual.shadowR.transform.position = downCheckR.point;
			playerVisual.shadowR.transform.localScale = new Vector3(0.6f * (1f - downCheckR.fraction), 1f, 1f);
		}
		else
		{
			playerVisual.shadowR.SetActive(false);
		}

		if (downCheckL.collider != null && !GameManager.isEnnemy(downCheckL.collider.gameObject.layer))
		{
			playerVisual.shadowL.SetActive(true);
			playerVisual.shadowL.transform.position = downCheckL.point;
			playerVisual.shadowL.transform.localScale = new Vector3(0.6f * (1f - downCheckL.fraction), 1f, 1f);
		}
		else
		{
			playerVisual.shadowL.SetActive(false);
		}

		// When both rays hit the same non-enemy collider, the side shadows are replaced by one
		// centred shadow, scaled by the mean fraction on a base of 1 instead of 0.6.
		if (downCheckL.collider != null && downCheckL.collider == downCheckR.collider && !GameManager.isEnnemy(downCheckL.collider.gameObject.layer))
		{
			playerVisual.shadowR.SetActive(false);
			playerVisual.shadowL.SetActive(false);

			playerVisual.shadowC.SetActive(true);
			playerVisual.shadowC.transform.position = (downCheckL.point + downCheckR.point) / 2f;
			playerVisual.shadowC.transform.localScale = new Vector3(1f * (1f - (downCheckL.fraction + downCheckR.fraction) / 2f), 1f, 1f);
		}
		else
		{
			playerVisual.shadowC.SetActive(false);
			if (downCheckL.collider != null && downCheckR.collider != null && downCheckL.collider == downCheckR.collider)
			{
				bool rightX = downCheckL.point.y > downCheckR.point.y;
				if (rightX)
				{
					playerVisual.shadowR.transform.position = new Vector3(0.2f + downCheckR.point.x, downCheckR.point.y, 0);
				}
				else
				{
					playerVisual.shadowL.transform.position = new Vector3(-0.2f + downCheckL.point.x, downCheckL.point.y, 0);

				}
			}
		}
	}


	/// <summary>
	/// NOINPUT drops jump requests and forces h to 0; it does not block firing.
	/// </summary>
	public bool NOINPUT = false;
	/// <summary>
	/// A plateforme object the player must neither stand on nor make solid again; set by
	/// forceNoParent and cleared by resetPhysic.
	/// </summary>
	public GameObject notThisFriable;
	/// <summary>
	/// The last non-negligible horizontal speed; onKilled pushes opposite to its sign.
	/// </summary>
	float lastVelocityX = 0f;
	GameObject colliderPlateform;
	public Vector3 lastPos;
	public Vector2 lastMovePlateforme;
	float oOnRebondEnnemyDelay;
	/// <summary>
	/// Plateforme colliders switched from trigger to solid while the long ray hits them. All are
	/// switched back and the list is cleared once the ray stops hitting a plateforme.
	/// </summary>
	List<Collider2D> downCheckColliders = new List<Collider2D>();

	/// <summary>
	/// Ground probes and the grounded flag come first because the jump logic reads them. The
	/// successful ground jump and double jump return early, which skips movement, plateforme
	/// parenting, firing, the wasGrounded update and the history shift for that step.
	/// </summary>
	public void FixedUpd()
	{

		if (GameManager.instance.PAUSED)
			return;

		if (NOINPUT)
		{
			toJump = false;
		}

		if (tempMaxY < transform.localPosition.y)
		{
			tempMaxY = transform.localPosition.y;
		}

		int mask = GameManager.layerWallAndPlateformeAndLavaAndEnnemies();
		// The 0.1-unit ray decides grounded; the 0.9-unit ray catches plateformes and static
		// enemies before contact.
		downCheck = Physics2D.Raycast(groundCheck.position, -Vector2.up, 0.1f, mask);
		downCheckPlateformes = Physics2D.Raycast(groundCheck.position, -Vector2.up, 0.9f, mask);
		// While in lava, velocity is zeroed, onKilled(Lave) is called again and a small force
		// scaled by speedFallLava is added on every step.
		if (isInLava==1)
		{
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().angularVelocity = 0;
			playerHealth.onKilled (KindKiller.Lave);
			GetComponent<Rigidbody2D>().AddForce(new Vector3(0, speedFallLava, 0) * Time.deltaTime);
		}

        // Grounded if the short ray hits a wall or plateforme layer or a Static enemy, and the
        // object isn't notThisFriable. Objects on enemy layers must carry KillPlayerIfTouch, since
        // its kindEnnemi is read directly.
        grounded = (downCheck.collider != null && (GameManager.isWallOrPlateforme(downCheck.collider.gameObject.layer) 
            ||(GameManager.isEnnemy(downCheck.collider.gameObject.layer)&& downCheck.collider.gameObject.GetComponent<KillPlayerIfTouch>().kindEnnemi==KindEnnemy.Static)) && downCheck.collider.gameObject != notThisFriable);

        if (grounded == false)
        {
            // Fallback: a Static enemy hit by the long ray at fraction below 0.4 (closer than 0.36
            // units) also counts, and downCheck is replaced by that hit so the history shift reads
            // it.
            if (downCheckPlateformes.collider != null)
            {
                if (GameManager.isEnnemy(downCheckPlateformes.collider.gameObject.layer)
                    && downCheckPlateformes.collider.gameObject.GetComponent<KillPlayerIfTouch>().kindEnnemi == KindEnnemy.Static
                    && downCheckPlateformes.fraction < 0.4f)
                {
                    grounded = true;
                    downCheck = downCheckPlateformes;
                }
            }
        }

        // Standing on a Static enemy lets the ground jump skip its velocity test and start from
        // zero vertical speed.
        bool footStomp = false;
        if (downCheck.collider != null && GameManager.isEnnemy(downCheck.collider.gameObject.layer) && downCheck.collider.gameObject.GetComponent<KillPlayerIfTouch>().kindEnnemi == KindEnnemy.Static)
        {
            footStomp = true;
        }
        // If the jump button is pressed and the player is grounded then the player should jump.
        if (grounded)
		{
			inAWallJump = false;
		}

		// In lava only the lava jump is possible; it adds speedJumpInLava and leaves no air jump.
		if (isInLava == 1)
		{
			if (toJump)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector3(0, speedJumpInLava, 0));
				toJump = false;
				jumpNumber = 0;
			}
		}
		else
		{
			// While the button is held, jumpWall runs on every step that onWall is true, not only
			// on the press step.
			if (USEWALLJUMP && (toJump || PlayerInputs.instance.buttonJumpedStillPressed) && onWall)
			{

				// A fresh press during a wall jump ends it and gives back horizontal control.
				// Otherwise the wall jump starts or continues, and h is forced to 0 below.
				if (toJump && inAWallJump)
				{
					inAWallJump = false;
				}
				else
				{
					inAWallJump = true;
				}

				jumpWall();
			}
			else
			{
				// Allowed if grounded now or in any of the last jumpHackIterationToleranceNumber +
				// 1 recorded steps; with tolerance 3, slots 49 down to 46 are checked. If this
				// test passes but the velocity test fails, nothing happens and toJump is cleared,
				// because the double jump sits in the else branch.
				if (toJump && (wasGroundedInLast(jumpHackIterationToleranceNumber) || grounded))
				{
					// A rising body can't ground-jump; a falling one only while slower than the
					// limit. With a limit of 5, a body at -4 may jump and one at -6 may not.
					if ((GetComponent<Rigidbody2D>().velocity.y <= 0 && Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) < jumpHackIterationToleranceMaxSpeed) || footStomp)
					{
						ManagerAch.instance.jump(1);
						var velY = GetComponent<Rigidbody2D>().velocity.y;
						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						GetComponent<Rigidbody2D>().angularVelocity = 0;
						// The small downward velY is kept under the jump force, except on a stomp
						// where vertical speed starts from zero.
						if (!footStomp)
							GetComponent<Rigidbody2D>().velocity = new Vector2(0, velY);

						GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));

						jump = false;
						SoundManager.Instance.PlaySound("sfx_ingame_jump");
						toJump = false;
						jumpNumber = 1;
						return;
					}
				}


				else if (toJump && jumpNumber == 1)
				{
					// Reached only when the ground test fails; zeroes all motion before applying
					// jumpForce2 and spends the air jump.
					ManagerAch.instance.jump(1);
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					GetComponent<Rigidbody2D>().angularVelocity = 0;
					GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce2));
					jump2 = false;
					jump = false;
					SoundManager.Instance.PlaySound("sfx_ingame_doublejump");
					toJump = false;
					jumpNumber = 0;
					return;
				}
			}
		}

		// The air jump is cleared only on the step the player lands while not rising, so a jump
		// that is still going up keeps it.
		if (!wasGrounded && grounded)
		{
			if (GetComponent<Rigidbody2D>().velocity.y <= 0)
			{
				jumpNumber = 0;
			}
		}

        // A request left unused is dropped here, so a mid-air press with no jump left is not
        // buffered.
        toJump = false;

		// Cache the horizontal input.
		float h = Input.GetAxis("Horizontal");
		if (Input.GetKey(KeyCode.RightArrow))
		{
			h = 1;
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			h = -1;
		}
		else
		{
			h = 0;
		}


		// The value applied is move; NOINPUT, lava and an active wall jump then force it to 0.
		h = move;
		if (NOINPUT)
			h = 0;

		if (isInLava == 1)
		{
			h = 0;
		}
		if (USEWALLJUMP && inAWallJump)
		{
			h = 0;
		}

		if (h != 0)
		{
			if (grounded)
			{
				// On a moving plateforme the bonus always points along h: with the same sign
				// lastMovePlateforme.x * factor is added, with opposite signs it is subtracted.
				// Example: h = 1, speedLateral 5, x = -2, factor 0.5 gives 5 + 1 = 6.
				bool dirSpeedPlateforme = Mathf.Sign(h) == Mathf.Sign(lastMovePlateforme.x);
				if (lastMovePlateforme != Vector2.zero)
				{
					GetComponent<Rigidbody2D>().velocity = new Vector2(h * speedLateral + (dirSpeedPlateforme ? lastMovePlateforme.x * onPlateformeSpeedFactor : -lastMovePlateforme.x * onPlateformeSpeedFactor), GetComponent<Rigidbody2D>().velocity.y);
				}
				else
				{
					GetComponent<Rigidbody2D>().velocity = new Vector2(h * speedLateral, GetComponent<Rigidbody2D>().velocity.y);
				}
			}
			else
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(h * speedLateralNotGrounded, GetComponent<Rigidbody2D>().velocity.y);
			}
		}

		// With no input on the ground and no upward motion, vx is multiplied by factorReduceSpeedX
		// each step, so 0.8 takes 10 to 8, then 6.4.
		if (h == 0 && grounded)
		{
			if (GetComponent<Rigidbody2D>().velocity.y <= 0)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x * factorReduceSpeedX, GetComponent<Rigidbody2D>().velocity.y);
			}
		}


		// Caps vertical speed at clampVelocityY in either direction, keeping its sign.
		if (Mathf.Abs (GetComponent<Rigidbody2D> ().velocity.y) > clampVelocityY) {
			Debug.Log ("clamp" + GetComponent<Rigidbody2D> ().velocity.y);
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (GetComponent<Rigidbody2D> ().velocity.x, Mathf.Sign (GetComponent<Rigidbody2D> ().velocity.y) * clampVelocityY);
		}



		// A plateforme under the long ray that isn't tracked yet is made solid and tracked. The
		// player is parented to it if it has Position and no Friable, so the transform follows it.
		if (downCheckPlateformes.collider != null
			&& GameManager.isPlateforme (downCheckPlateformes.collider.gameObject.layer) && !downCheckColliders.Contains (downCheckPlateformes.collider)) {
			if (notThisFriable == null || (downCheckPlateformes.collider != null && downCheckPlateformes.collider.gameObject != notThisFriable)) {
				downCheckPlateformes.collider.isTrigger = false;
				downCheckColliders.Add (downCheckPlateformes.collider);

				if (GameManager.isPlateforme (downCheckPlateformes.collider.gameObject.layer)) {
					var pos = downCheckPlateformes.collider.gameObject.GetComponent<Position> ();
                    if (pos != null && downCheckPlateformes.collider.gameObject.GetComponent<Friable> () == null)
                    {
						transform.parent = pos.gameObject.transform;
					}
				}
			}
		} else if (downCheckPlateformes.collider == null || !GameManager.isPlateforme (downCheckPlateformes.collider.gameObject.layer)) {
			foreach (var c in downCheckColliders) {
				c.isTrigger = true;
				if (GameManager.isPlateforme (c.gameObject.layer)) {
					var pos = c.gameObject.GetComponent<Position> ();
					if (pos != null) {
						lastMovePlateforme = Vector2.zero;
					}


				}
			}

			transform.parent = null;
			downCheckColliders.Clear ();
		}


		// Firing needs at least one artefact and spends exactly one, spawning four pooled bullets
		// along +x, -x, -y and +y at the body's position. Each bullet goes into bulletsPlayer,
		// which returnToCheckPoint empties.
		if (fire)
        {
            if (playerHealth.artefacts > 0)
            {

				playerHealth.removeAnArtefact();

				fire = false;
				ManagerAch.instance.shotABullet();
				SoundManager.Instance.PlaySound("sfx_ingame_bubbleshoot");
				for (int i = 0; i < 4; ++i)
				{
					var build = Spawner.Instantiate(playerBulletInstance.gameObject);
					var bullet = build.GetComponent<PlayerBullet>();
					switch (i)
					{
						case 0:
							bullet.dir = Vector2.right;
							break;
						case 1:
							bullet.dir = -Vector2.right;
							break;
						case 2:
							bullet.dir = -Vector2.up;
							break;
						case 3:
							bullet.dir = Vector2.up;
							break;
					}

					bullet.speed = bulletSpeed;
					bullet.transform.parent = playerBulletsTransform;
					bullet.transform.position = GetComponent<Rigidbody2D>().transform.position;

					bullet.Init(false, null);
					bulletsPlayer.Add(bullet);
				}

				playerVisual.fireBullet.GetComponent<ParticleSystem>().Play();
				playerVisual.fireBubbleStretch();
			}
		}
		fire = false;

		lastPos = transform.position;

		// Once the player has moved more than 0.2 units horizontally from the last grip point,
		// walls can be gripped again.
		if (onWallLastGripSamePos)
		{
			if (Mathf.Abs(transform.position.x - onWallLastGripPos.x) > 0.2f)
			{
				onWallLastGripSamePos = false;
			}
		}

        // Near-zero speeds are skipped so stopping doesn't erase the last direction.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 0.0001f)
        {
            lastVelocityX = GetComponent<Rigidbody2D>().velocity.x;
        }
        // Must be set before moveWasGroundedArray, which records it.
        wasGrounded = grounded;

		moveWasGroundedArray();


	}

	/// <summary>
	/// Detaches from the plateforme and sets the given object as notThisFriable so later steps
	/// neither stand on it nor make it solid again. All tracked colliders go back to triggers and
	/// motion stops.
	/// </summary>
	public void forceNoParent(GameObject friable) {
		transform.parent = null;
		notThisFriable = friable;
		lastMovePlateforme = Vector2.zero;
		foreach (Collider2D c in downCheckColliders) {
			c.isTrigger = true;
		}
		GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity=0;
		downCheckColliders.Clear();
	}

	private  bool[] wasGroundedArray = new bool[WAZSIZE];  
	/// <summary>
	/// Checks slots WAZSIZE-1 down to WAZSIZE-1-j, which is j + 1 steps. j must stay below WAZSIZE
	/// or the index goes negative.
	/// </summary>
	private bool wasGroundedInLast(int j)
	{
		for(int i = WAZSIZE - 1; i >= WAZSIZE - 1 - j; --i)
		{
			if (wasGroundedArray[i])
				return true;
		}
		return false;
	}
	/// <summary>
	/// Shifts the window one slot toward index 0, dropping the oldest entry, and stores this step
	/// at the end. A step counts only if it was grounded on a wall or plateforme layer; the
	/// &amp;&amp; keeps downCheck.collider from being read when not grounded.
	/// </summary>
	private void moveWasGroundedArray()
	{
		for (int i = 1; i <= (WAZSIZE -1); ++i)
		{
			wasGroundedArray[i-1] = wasGroundedArray[i]; 
		}
		wasGroundedArray[WAZSIZE -1] = (wasGrounded && GameManager.isWallOrPlateforme(downCheck.collider.gameObject.layer) );
	}

	/// <summary>
	/// A vertical boost from rest that doesn't touch jumpNumber or the wall state.
	/// </summary>
	public void doJump3()
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce3));
        SoundManager.Instance.PlaySound("sfx_ingame_doublejump");
    }

    /// <summary>
    /// Stops the body and pushes with jumpForceOnWall, with x multiplied by onWallRight (-1 or 1,
    /// from the contact normal of the last grip).
    /// </summary>
    public void jumpWall()
	{
		Debug.Log("wallJump");
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
		Vector2 j = jumpForceOnWall;
		j = new Vector2(onWallRight * j.x, j.y);
		GetComponent<Rigidbody2D>().AddForce(j);
        SoundManager.Instance.PlaySound("sfx_ingame_jump");
    }

	public void onPlateformeMove(Vector3 move)
	{
	}

	/// <summary>
	/// Hats are collected; every other kind only bounces the player. Always returns true.
	/// </summary>
	public bool OnCollision(KindCollectible kind, Collectible c)
	{
		if (kind == KindCollectible.Hat) {
			onCollect (kind, c);
		}
		
		if (kind != KindCollectible.Hat) {
			repousse ();
		}
		return true;
	}

	/// <summary>
	/// Returns false when a pickup is refused: ammo once artefacts exceed 3, and life when hearts
	/// are full. Ammo objects that carry an Artefact component are accepted without calling
	/// playerHealth.onCollect.
	/// </summary>
	public bool onCollect(KindCollectible kind, Collectible c)
	{
		if (kind == KindCollectible.Ammo)
		{
			if (playerHealth.artefacts > 3)
			{
				return false;
			}
			if (c.GetComponent<Artefact>() == null)
			{
				playerHealth.onCollect(kind, c);
			}
			return true;
		}
		else if (kind == KindCollectible.Life)
		{
			if (playerHealth.heart >= playerHealth.maxHeart)
			{
				return false;
			}
			playerHealth.onCollect(kind, c);
			return true;
		}
		else
		{
			playerHealth.onCollect(kind, c);
			return true;
		}
	}

	/// <summary>
	/// Ignored while intouchable. Mathf.Sign(0) is 1, so with no recorded motion the push goes to
	/// the left.
	/// </summary>
	public void onKilled(KindKiller kind, Collision2D c, GameObject g)
	{
		if (playerHealth.intouchable)
			return;

		Debug.Log("onKilled letsgo");
		playerHealth.onKilled(kind);
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;

		GetComponent<Rigidbody2D>().AddForce(new Vector2( -1 * Mathf.Sign(lastVelocityX) * jumpForceRepousseLeftRight, 0));

	}

	public void onKillEnnemy(KindEnnemy en){
		ManagerAch.instance.kill (en, 1);
	}

	/// <summary>
	/// Ends with doSmallJump's upward jumpForceRepousseUp force; jumpNumber = 1 leaves one air jump
	/// after the bounce.
	/// </summary>
	public void repousse()
	{
		GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y));
		GetComponent<Rigidbody2D>().angularVelocity = -GetComponent<Rigidbody2D>().angularVelocity;

		doSmallJump(KindCollision.Droite);
		jumpNumber = 1;
	}


	public void doSmallJump(KindCollision kind)
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForceRepousseUp));
        SoundManager.Instance.PlaySound("sfx_ingame_doublejump");
    }



	public void onRebondEnnemy(Collision2D c, GameObject go)
	{
		repousse();
	}

	public void removeAllArtefacts()
	{
		// Spawner.Destroy detaches a pooled child at once, so this counts down.
		for (int i = artefactsPlayerTransform.childCount - 1; i >= 0; --i)
		{
			Spawner.Destroy(artefactsPlayerTransform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Probes 1 unit on each side for walls to choose each artefact's launch side. Both sides free
	/// gives a random side and one free side is used as is. With neither free, the WhenUpOnly
	/// ranges apply with a random sign.
	/// </summary>
	public void eparpilleArtefacts(int number)
	{
		int maskWallPlateform = GameManager.layerWallAndPlateformeAndLava();
		var rayRight = Physics2D.Raycast(transform.position, Vector2.right, 1f, maskWallPlateform);
		var rayLeft = Physics2D.Raycast(transform.position, -Vector2.right, 1f, maskWallPlateform);
		bool freeR = rayRight.collider == null || !GameManager.isWall(rayRight.collider.gameObject.layer);
		bool freeL = rayLeft.collider == null || !GameManager.isWall(rayLeft.collider.gameObject.layer);
		Debug.Log("right=" + freeR + " left=" + freeL);

		for (int i = 0; i < number; ++i)
		{
			// The Artefact script sits on child 0 of the pooled object, whose scale and offset are
			// reset before use.
			var artefactNew = Spawner.Instantiate(GameManager.instance.artefactPrefab);
			artefactNew.transform.parent = artefactsPlayerTransform;
			artefactNew.transform.position = transform.position;
			artefactNew.transform.localScale = new Vector3(1, 1, 1);
			artefactNew.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
			artefactNew.transform.GetChild(0).localPosition = Vector3.zero;
			var artefactScript = artefactNew.transform.GetChild(0).GetComponent<Artefact>();

			artefactScript.Init();
			int dir = 0;

			if (!freeR && !freeL)
			{
				dir = 0;
			}
			else if (freeR && freeL)
			{
				dir = Random.value > 0.5f ? 1 : -1;
			}
			else if (!freeR && freeL)
			{
				dir = -1;
			}
			else if (freeR && !freeL)
			{
				dir = 1;
			}

			Vector2 velo = Vector2.zero;
			if (dir != 0)
			{
				// Each axis is min + Random.value * (max - min). With XMin 2, XMax 4 and
				// Random.value 0.5, the x speed is 3, times dir.
				velo = new Vector2(dir * (
					GameManager.instance.artefactExplodeRangeXMin + Random.value * (GameManager.instance.artefactExplodeRangeXMax - GameManager.instance.artefactExplodeRangeXMin))

					, GameManager.instance.artefactExplodeRangeYMin + Random.value * (GameManager.instance.artefactExplodeRangeYMax - GameManager.instance.artefactExplodeRangeYMin));
			}
			else
			{
				velo = new Vector2(

					 (Random.value > 0.5f ? 1 : -1) * (GameManager.instance.artefactExplodeRangeXMinWhenUpOnly + Random.value * (GameManager.instance.artefactExplodeRangeXMaxWhenUpOnly - GameManager.instance.artefactExplodeRangeXMinWhenUpOnly))

					, GameManager.instance.artefactExplodeRangeYMinWhenUpOnly + Random.value * (GameManager.instance.artefactExplodeRangeYMaxWhenUpOnly - GameManager.instance.artefactExplodeRangeYMinWhenUpOnly));
			}

			artefactScript.GetComponent<Rigidbody2D>().velocity = velo;
			artefactScript.GetComponent<Rigidbody2D>().angularVelocity = 0;
			artefactsPlayer.Add(artefactScript);
		}

	}

	/// <summary>
	/// Waits two frames before restoring trail time to 0.4 after resetPhysic set it to -1.
	/// </summary>
	public IEnumerator trailReset()
	{
		yield return null;
		yield return null;
		playerVisual.trail.time = 0.4f;
	}

	public void resetPhysic()
	{
		// lastCheckPoint must be set; returnToCheckPoint checks it before calling here.
		transform.position = GameManager.instance.lastCheckPoint.transform.position;
		playerVisual.trail.time = -1f;
		playerVisual.trail.enabled = true;
		StartCoroutine("trailReset");

		// The body's motion is cleared after the teleport, so no speed carries over to the
		// checkpoint.
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;

		toJump = false;
		PlayerInputs.instance.buttonJumpedStillPressed = false;

		// Restores the gravity that lava entry set to 0, together with clearing isInLava below.
		GetComponent<Rigidbody2D>().gravityScale = baseGravityScale;

		isInLava = 0;
		jumpNumber = 0;
		notThisFriable = null;
	
	}

	public bool returnToCheckPointNextFrame = false;



	/// <summary>
	/// Does nothing without a checkpoint. Otherwise it resets now and again on the next Update
	/// through returnToCheckPointNextFrame.
	/// </summary>
	public void returnToCheckPoint()
	{
		Debug.Log("playerControl.returnToCheckPoint () IN");
		if (GameManager.instance.lastCheckPoint == null)
			return;

		resetPhysic();
		returnToCheckPointNextFrame = true;

		Debug.Log("playerControl.returnToCheckPoint ();" + GameManager.instance.lastCheckPoint.transform.position);
		
		// Each destroy() call must remove its item from the list, or these loops never end.
		while (artefactsPlayer.Count != 0)
		{
			artefactsPlayer[0].destroy();
		}

		while (bulletsPlayer.Count != 0)
		{
			bulletsPlayer[0].destroy();
		}

		transform.parent = null;
		move = 0;
	}

	/// <summary>
	/// onWall is true while the grip window is open. onWallRight is the side of the last gripped
	/// wall, and onWallLastRight is the side whose grip is running, 0 when none is.
	/// </summary>
	bool onWall = false;
	public float onWallDelayGrip;
	int onWallRight = 0;
	int onWallLastRight = 0;
	Vector2 onWallLastGripPos;
	bool onWallLastGripSamePos = false;

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (USEWALLJUMP && GameManager.isWall(collision.gameObject.layer))
		{
			// Only near-vertical contacts count: the normal's x must be within 0.3 of -1 or 1.
			if (Mathf.Abs(collision.contacts[0].normal.x - (-1)) < 0.3f || Mathf.Abs(collision.contacts[0].normal.x - (1)) < 0.3f)
			{
				if (onWallLastGripSamePos)
				{
					return;
				}
				if (Mathf.Abs(collision.contacts[0].normal.x - (-1)) < 0.3f)
				{
					onWallRight = -1;

				}
				if (Mathf.Abs(collision.contacts[0].normal.x - (1)) < 0.3f)
				{
					onWallRight = 1;
				}

				// A new grip starts only for a side other than the one already running, so
				// repeated contacts with the same wall don't extend it.
				if (onWallRight != onWallLastRight)
				{
					StopCoroutine("onWallGrip");
					onWallLastRight = onWallRight;
					StartCoroutine("onWallGrip");
				}
			}
		}

		if (GameManager.isLava(collision.gameObject.layer))
		{
			Debug.Log("onCollisisonenter lave"); 
		}
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		if (GameManager.isLava(collision.gameObject.layer))
		{
			Debug.Log("onCollisisonstay lave");
		}
	}


	void OnCollisionExit2D(Collision2D collision)
	{
		// Leaving a wall closes the grip window early.
		if (USEWALLJUMP && GameManager.isWall(collision.gameObject.layer))
		{
			if (onWall)
			{
				StopCoroutine("onWallGrip");
				onWall = false;
				onWallLastRight = 0;
			}
		}

		if (GameManager.isLava(collision.gameObject.layer))
		{
			Debug.Log("onCollisisonexit lave");
		}
	}

	/// <summary>
	/// Freezes the body on the wall, records where, and closes the window after onWallDelayGrip
	/// seconds. It is started by name so that StopCoroutine("onWallGrip") can end it.
	/// </summary>
	IEnumerator onWallGrip()
	{
		onWallLastGripPos = transform.position.XY();
		onWallLastGripSamePos = true;
		onWall = true;
		GetComponent<Rigidbody2D>().angularVelocity = 0;

		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		yield return new WaitForSeconds(onWallDelayGrip);
		onWallLastRight = 0;
		onWall = false;
		Debug.Log("on wall grip stop!!");
	}

	private float baseGravityScale;
	public int isInLava = 0;
	public float speedFallLava;
	public float speedJumpFromLava;
	public float speedJumpInLava;

	void OnTriggerEnter2D(Collider2D col)
	{
		// Artefacts never reach the lava check. One is caught only if isFromPlayer is set, it no
		// longer overlaps the player and artefacts don't exceed 3.
		if (col.GetComponent<Artefact>() != null)
		{
            if (col.GetComponent<Artefact>().isStillInsidePlayer)
                return;

            if (playerHealth.artefacts > 3)
            {

                return;
            }


			if (col.GetComponent<Artefact> ().isFromPlayer) {
					playerHealth.onCollect (KindCollectible.Ammo, null);
				col.GetComponent<Artefact> ().CaughtByPlayer ();
			}
			return;
		}

		// Entering lava counts as one kill here, zeroes gravity and sets isInLava, which FixedUpd
		// reads on every step.
		if (isInLava == 0)
		{
			if (GameManager.isLava(col.gameObject.layer))
			{
				playerHealth.onKilled(KindKiller.Lave);
				GetComponent<Rigidbody2D>().gravityScale = 0f;
				isInLava = 1;
			}
		}
	}

	void OnTriggerStay2D(Collider2D col)
	{
	}

	/// <summary>
	/// Leaving lava restores gravity, launches the player upward with speedJumpFromLava and grants
	/// one air jump.
	/// </summary>
	void OnTriggerExit2D(Collider2D col)
	{
		if (GameManager.isLava(col.gameObject.layer) && isInLava==1)
		{
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().angularVelocity = 0;
			GetComponent<Rigidbody2D>().gravityScale = baseGravityScale;
			GetComponent<Rigidbody2D>().AddForce(new Vector3(0, speedJumpFromLava, 0));
			Debug.Log("onExitLava");
			isInLava = 0;
            jumpNumber = 1;
		}
	}

	private Vector2 lastVelocity;
	private float lastAngularVelocity;

	/// <summary>
	/// Pausing saves the velocities and makes the body kinematic; unpausing restores them. A
	/// pause(false) without an earlier pause(true) applies zero velocities.
	/// </summary>
	public void pausePhysic(bool pause)
	{
		if(pause)
		{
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
