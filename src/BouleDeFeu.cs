/*
 * Drives a fireball that kills the hero on trigger contact and leaves a fading trail behind it. At
 * Start, the main fireball builds four helper copies of itself flagged isSmall, which share its
 * Position and sprite. Its FixedUpdate flips its sprite left and right on a timed cycle and
 * recycles those copies in turn as trail particles. Each copy's Update then drifts it along the
 * direction it was given, shrinking and fading it every frame. Both kinds stop while the game is
 * paused or while the shared Position reports out of range.
 */
using UnityEngine;

public class BouleDeFeu : MonoBehaviour
{

    /// <summary>
    /// Size of the particle ring: with at most one emission per 0.02 s, a copy is pulled back for
    /// reuse after four emissions, so each lives at least about 0.08 s.
    /// </summary>
    const int NPARTICULES = 4;
    BouleDeFeu[] small;
    /// <summary>
    /// Period in milliseconds of the facing flip: the sprite faces one way for 200 ms, then the
    /// other way for 200 ms.
    /// </summary>
    private const int cycle = 400;
    public float scaleY;
    public float baseScale = 1;
    SpriteRenderer sr;
    public int playerLayer;
    public Position pos;
    public bool lastDirection = true;
    /// <summary>
    /// Last facing written to the scale; it starts at 0, so the first FixedUpdate always writes the
    /// scale.
    /// </summary>
    public int exs;
    public Vector3 last;
    public bool isSmall = false;
    public int smallIndex;
    public Vector3 direction;
    public float lasttimeparticule;
    //The caching System
    Transform cachedTransform;
    Vector3 previousPos;
    float previousAlpha;
    // Use this for initialization
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        // Copies have isSmall set right after AddComponent, before their own Start runs, so they
        // only fetch their SpriteRenderer and never build copies of their own.
        if (isSmall)
        {
            return;
        }
        // Needs a parent that carries a Position; copies receive this same reference, so they
        // pause and resume with the main fireball.
        this.pos = transform.parent.gameObject.GetComponent<Position>();
        playerLayer = LayerMask.NameToLayer("Hero");
        small = new BouleDeFeu[NPARTICULES];
        for (int i = 0; i < NPARTICULES; i++)
        {
            GameObject smallBouleDeFeu = new GameObject();
            smallBouleDeFeu.name = name + " small " + i;
            BouleDeFeu smallBouleDeFeuScript = smallBouleDeFeu.AddComponent<BouleDeFeu>();
            SpriteRenderer smallSR = smallBouleDeFeu.AddComponent<SpriteRenderer>();
            smallSR.sprite = GetComponent<SpriteRenderer>().sprite;
            smallBouleDeFeuScript.isSmall = true;
            smallBouleDeFeuScript.pos = pos;
            small[i] = smallBouleDeFeuScript;
            // Copies sit under the shared fire-ball parent rather than under this object, so once
            // emitted they keep their world position instead of following the fireball.
            smallBouleDeFeu.transform.parent = GameManager.instance.fireBallParent;
        }
    }



    // Update is called once per frame
    void FixedUpdate()
    {
        #region isPaused
        if (GameManager.instance.PAUSED)
        {
            return;
        }
        #endregion
        if (!pos.InRange())
        {
            return;
        }

        if (!isSmall)
        {
            float actualTime = Time.time;

            Vector3 actualD = this.transform.position - last;
            // Example with actualD.x at 0: at 1.25 s, 1250 % 400 = 50, which is not above 200, so
            // dir is 1; at 1.45 s, 1450 % 400 = 250, so dir is -1.
            int dir = (((actualTime * 1000 - actualD.x) % cycle) > (cycle / 2)) ? (-1) : (1);

            if (exs != dir)
            {
                // Mirrors the sprite on X only when the facing changes, with baseScale as the
                // magnitude.
                this.transform.localScale = new Vector3(dir, 1, 1) * baseScale;

                exs = dir;
            }


            //BOUCLE
            if (actualTime > lasttimeparticule + 0.02f)
            {
                lasttimeparticule = actualTime;
                BouleDeFeu newParticule = small[smallIndex];
                // Setting cachedTransform is what switches on the copy's Update; before its first
                // emission a copy does nothing.
                newParticule.cachedTransform = newParticule.transform;
                newParticule.transform.localRotation = this.transform.parent.localRotation;
                // Places the copy half a unit below the fireball's centre in its local frame; with
                // the direction set below, it then moves 2.5 units per second along the fireball's
                // local up, so the trail follows the fireball's rotation.
                newParticule.transform.position = this.transform.TransformPoint(Vector3.down / 2);
                newParticule.previousPos = newParticule.transform.position;
                // Zero scale hides the copy until its next Update scales it from baseScale: 0.8 ×
                // 0.97 ≈ 0.78.
                newParticule.transform.localScale = Vector3.zero;
                newParticule.direction = this.transform.TransformDirection(Vector3.up * 2.5f);
                newParticule.baseScale = 0.8f;
                // sr is set only in the copy's own Start, so on an emission before that Start has
                // run, the colour reset is skipped.
                if (newParticule.sr != null)
                {
                    newParticule.sr.color = Color.white;
                    newParticule.previousAlpha = 1;
                }

                // Cycles through 0, 1, 2, 3 and back to 0, reusing the oldest copy each time.
                smallIndex = (smallIndex + 1) % small.Length;
            }
        }
    }


    void Update()
    {
        #region isPaused
        if (GameManager.instance.PAUSED)
        {
            return;
        }
        #endregion
        if (!pos.InRange())
        {
            return;
        }


        // cachedTransform stays null until the main fireball first emits this copy.
        if (isSmall && cachedTransform != null)
        {
            float deltaTime = Time.deltaTime;
            //Position
            Vector3 expo = previousPos;
            // Only x and y advance; z stays where the emission put it.
            expo.x += deltaTime * direction.x;
            expo.y += deltaTime * direction.y;
            cachedTransform.position = expo;
            previousPos = expo;
            //Scale
            baseScale *= 0.97f;
            cachedTransform.localScale = new Vector3(baseScale, baseScale, baseScale);

            //Color
            previousAlpha *= 0.95f;
            sr.color = new Color(1, 1, 1, previousAlpha);
        }
    }

    /// <summary>
    /// Performs the same position, scale and alpha step as the copy branch of Update; it needs
    /// cachedTransform and sr to be set already.
    /// </summary>
    void ChangeSmall()
    {
        float deltaTime = Time.deltaTime;
        //Position
        Vector3 expo = previousPos;
        expo.x += deltaTime * direction.x;
        expo.y += deltaTime * direction.y;
        cachedTransform.position = expo;
        previousPos = expo;
        //Scale
        baseScale *= 0.97f;
        cachedTransform.localScale = new Vector3(baseScale, baseScale, baseScale);

        //Color
        previousAlpha *= 0.95f;
        sr.color = new Color(1, 1, 1, previousAlpha);
    }

    /// <summary>
    /// Holds only the position part of that step; ChangeColor and ChangeScale hold the alpha and
    /// scale parts.
    /// </summary>
    void ChangePosition()
    {
        float deltaTime = Time.deltaTime;
        //Position
        Vector3 expo = previousPos;
        expo.x += deltaTime * direction.x;
        expo.y += deltaTime * direction.y;
        cachedTransform.position = expo;
        previousPos = expo;
    }

    void ChangeColor()
    {
        //Color

        previousAlpha *= 0.95f;
        sr.color = new Color(1, 1, 1, previousAlpha);
    }
    void ChangeScale()
    {
        //Scale
        baseScale *= 0.97f;
        cachedTransform.localScale = new Vector3(baseScale, baseScale, baseScale);
    }


    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.layer == playerLayer)
        {
        	KillPlayer(null); // no pushed from colision
        }
    }

    void KillPlayer(Collision2D c)
    {
        // Passes this fireball as the killer, together with KindKiller.FireBall; the null
        // collision from the trigger path is handed on unchanged.
        PlayerControl.instance.onKilled(KindKiller.FireBall, c, gameObject);
    }
}
