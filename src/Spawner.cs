/*
 * Builds a level's scene objects from serialized description lists and keeps a static pool of
 * reusable GameObject copies. Start walks each list in a fixed order and passes every entry to its
 * Add method. Each Add method creates or fetches a GameObject, parents it under one of the
 * container objects, sets its layer, and usually attaches a Position holding coordinates, a depth
 * and a MoveProperty. addMove decides whether a placed object gets a Position at all. Inside this
 * class, Instantiate and Destroy called with a GameObject resolve to the pooled statics at the
 * end, so prefab copies made here can be recycled later.
 */
using System.Collections.Generic;
using MM.Utils;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    /// <summary>
    /// Depth offsets handed to addMove as z: tiles add tileZ to their own depth, doors use porteZ,
    /// fireballs and "D-" tiles use feuZ, and spike holders use picZ.
    /// </summary>
    const int tileZ = 5;
    const int porteZ = 5;
    const int feuZ = 15;
    const int picZ = 20;

    /// <summary>
    /// Set by the first Spawner to wake; later ones destroy themselves and leave it unchanged.
    /// </summary>
    public static Spawner _instance;
    public static Spawner instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Level descriptions, each read once by Start through the matching Add method; every list must
    /// be non-null or its foreach throws.
    /// </summary>
    public List<InfoTiles> ltiles;
    public List<InfoTerrainColliders> lcolliders;
    public List<InfoCoins> lcoins;
    public List<InfoEnnemy> lennemys;
    public List<InfoPic> lpics;
    public List<InfoCoeur> lcoeurs;
    public List<InfoArtefact> lartefacts;
    public List<InfoCle> lcle;
    public List<InfoFriable> lfriables;
    public List<InfoFireBall> lballs;
    public List<InfoPorte> lportes;

    /// <summary>
    /// Containers for spawned objects: still tiles go under parentgraphic and moving tiles under
    /// parentgraphicMobile, while enemies, fireballs and doors all share parentenemys.
    /// </summary>
    public GameObject parentgraphic;
    public GameObject parentphysic;
    public GameObject parentcollectibles;
    public GameObject parentgraphicMobile;
    public GameObject parentenemys;
    public GameObject parentpics;
    public GameObject coin;
    public GameObject artefact;
    public GameObject coeur;
    public GameObject cle;
    public GameObject checkpoint;
    public GameObject drapeauFin;
    public GameObject positionnalSound;
    public GameObject pic;
    /// <summary>
    /// Enemy prefabs indexed by the integer value of KindEnnemy, so this array's order must follow
    /// that enum.
    /// </summary>
    public GameObject[] ennemis;
    /// <summary>
    /// Last key object spawned by AddCle; in a level with several keys, only the final one is kept
    /// here.
    /// </summary>
    public GameObject levelKey;

    public PhysicsMaterial2D materialWall;
    public PhysicsMaterial2D materialPlateforme;
    public PhysicsMaterial2D materialPorte;

    int layerMur;
    int layerLave;
    int layerPlateforme;
    int layerCollectible;
    /// <summary>
    /// Counts coins created by AddCoin since Awake cleared it.
    /// </summary>
    public static int coinsNumber;
    int layerEnnemy;

    public Material spriteMaterial;
    public Sprite[] sprites;

    void Awake()
    {

        // A second Spawner removes its component and its whole GameObject, then returns before
        // touching _instance, so the first one stays. Destroy(gameObject) resolves to the pooled
        // static Destroy below, which passes an unpooled object on to Object.Destroy.
        if (_instance != null && _instance != this)
        {
            Destroy(this); //only this script
            Destroy(gameObject); //everything on the gameobject
            return;
        }
        _instance = this;

        // Layer numbers are looked up once here because the Add methods, first called from Start,
        // use them.
        layerMur = LayerMask.NameToLayer("Mur");
        layerPlateforme = LayerMask.NameToLayer("Plateformes");
        layerCollectible = LayerMask.NameToLayer("Collectibles");
        layerEnnemy = LayerMask.NameToLayer("Ennemies");
        layerLave = LayerMask.NameToLayer("Lave");
        artefact.InitPrefab();
        // Static fields outlive a scene, so counters shared with other classes are cleared for
        // each level.
        coinsNumber = 0;
        Collectible.nalive = new int[5];
        Eyes.yeux = new List<Eyes>();
        SwitchScript.nalive = 0; // si on relance un level depuis un level, besoin de réset.
    }

    void Start()
    {

        foreach (var a in ltiles)
        {
            AddTile(a);
        }
        foreach (var a in lcolliders)
        {
            AddCollider(a);
        }
        // Each AddCoin call adds one to coinsNumber, so after this loop it equals lcoins.Count
        // unless AddCoin is also called elsewhere.
        foreach (var a in lcoins)
        {
            AddCoin(a);
        }
        foreach (var a in lcoeurs)
        {
            AddCoeur(a);
        }
        foreach (var a in lartefacts)
        {
            AddArtefact(a);
        }
        foreach (var a in lcle)
        {
            AddCle(a);
        }
        foreach (var a in lennemys)
        {
            AddEnnemi(a);
        }
        foreach (var a in lpics)
        {
            AddPic(a);
        }
        foreach (var a in lfriables)
        {
            AddFriable(a);
        }
        foreach (var a in lballs)
        {
            AddFireBall(a);
        }
        foreach (var a in lportes)
        {
            AddPorte(a);
        }
    }

    /// <summary>
    /// Creates an empty object whose BoxCollider2D covers the inclusive cell range startX..endX by
    /// startY..endY; the kind picks layer, material and trigger mode. A kind not listed keeps the
    /// collider's default size, layer and trigger setting.
    /// </summary>
    public Position AddCollider(InfoTerrainColliders v)
    {
        GameObject b = new GameObject();
        Position a = b.AddComponent<Position>();
        b.name = "box_" + v.startX + ", " + v.startY + " => " + v.endX + ", " + v.endY;

        BoxCollider2D coll = b.AddComponent<BoxCollider2D>();

        b.transform.parent = parentphysic.transform;
        // Center of an inclusive range: startX 2 and endX 4 cover cells 2, 3 and 4, so x = (2 + 4
        // + 1) / 2 = 3.5, and the width below is 4 - 2 + 1 = 3, spanning 2 to 5.
        a.x = (v.startX + v.endX + 1.0f) / 2;
        a.y = (v.startY + v.endY + 1.0f) / 2;
        a.z = 0;

        a.movingProperty1 = new MoveProperty(v.movingProperty);

        switch (v.kind)
        {
            case KindCollider.Mur:
                b.layer = layerMur;
                coll.size = new Vector2(v.endX - v.startX + 1, v.endY - v.startY + 1);

                coll.sharedMaterial = materialWall;
                coll.isTrigger = false;
                break;
            case KindCollider.Lave:
                b.layer = layerLave;
                coll.size = new Vector2(v.endX - v.startX + 1, v.endY - v.startY + 1);
                coll.sharedMaterial = materialWall;
                coll.isTrigger = true;
                b.AddComponent<LavePiege>();
                break;
            case KindCollider.Plateforme:
                coll.isTrigger = true;
                coll.sharedMaterial = materialPlateforme;
                b.layer = layerPlateforme;
                // A platform becomes a 0.1-high strip along the top edge of its highest row, 0.25
                // wider than the range. With max(endY, startY) = 3, the center is 1 - 0.05 + 3 =
                // 3.95, so the strip spans 3.9 to 4.0.
                float h = 0.1f;
                coll.size = new Vector2(v.endX - v.startX + 1 + 0.25f, h);
                a.y = 1.0f - h / 2 + Mathf.Max(v.endY, v.startY);
                break;
        }
        return a;
    }

    /// <summary>
    /// Coin copies come from an extension helper; the position component, collider, child tourne
    /// component and scales are all reset, so every coin starts alike whatever state the copy had.
    /// </summary>
    public Position AddCoin(InfoCoins v)
    {
        coinsNumber++;
        GameObject c = coin.Instantiate();

        // Object.Destroy on a component takes effect at the end of the frame, so the old Position
        // still sits beside the new one until then.
        if (c.GetComponent<Position>() != null)
        {
            Destroy(c.GetComponent<Position>());
        }
        if (c.GetComponent<Collider2D>() != null)
        {
            c.GetComponent<Collider2D>().enabled = true;
        }
        c.transform.GetChild(0).GetComponent<tourne>().enabled = true;
        c.transform.localScale = new Vector3(1, 1, 1);

        c.transform.GetChild(0).localScale = new Vector3(1, 1, 1);

        Position p = c.AddComponent<Position>();
        c.transform.parent = parentcollectibles.transform;
        c.layer = layerCollectible;
        // Coins sit half a unit in from the given cell corner, at the cell's center, at depth 1.
        p.x = v.x + 0.5f;
        p.y = v.y + 0.5f;
        p.z = 1;
        p.movingProperty1 = new MoveProperty(v.movingProperty);
        return p;
    }

    public Position AddCoeur(InfoCoeur v)
    {
        // Within this class, Instantiate(GameObject) resolves to the pooled static below, so this
        // copy may be a reused one; the same applies to the key, spike, enemy and
        // instantiatePrefab copies.
        GameObject c = Instantiate(coeur);
        Position p = c.AddComponent<Position>();
        c.name = "coeur_" + v.x + ", " + v.y;
        c.transform.parent = parentcollectibles.transform;
        c.layer = layerCollectible;
        // Hearts use the given coordinates without the half-cell offset that coins get, at depth
        // -1000.
        p.x = v.x;
        p.y = v.y;
        p.z = -1000;
        p.movingProperty1 = new MoveProperty(v.movingProperty);
        return p;
    }

    public Position AddArtefact(InfoArtefact v)
    {
        GameObject c = artefact.Instantiate();

        if (c.GetComponent<Collider2D>() != null)
        {
            c.GetComponent<Collider2D>().enabled = true;
        }

        Position p = c.AddComponent<Position>();
        c.transform.parent = parentcollectibles.transform;
        c.transform.localScale = new Vector3(1, 1, 1);
        c.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        // The visual child is offset by half a cell on x and y and by -0.3 on z relative to the
        // object, while the object itself stays on the cell coordinates.
        c.transform.GetChild(0).localPosition = new Vector3(0.5f, 0.5f, -0.3f);
        c.layer = layerCollectible;
        p.x = v.x;
        p.y = v.y;
        p.z = 10.5f;
        p.movingProperty1 = new MoveProperty(v.movingProperty);
        return p;
    }

    public Position AddCle(InfoCle v)
    {
        GameObject c = Instantiate(cle);
        Position p = c.AddComponent<Position>();
        c.name = "cle_" + v.x + ", " + v.y;
        c.transform.parent = parentcollectibles.transform;
        c.layer = layerCollectible;
        p.x = v.x;
        p.y = v.y;
        p.z = 0;
        p.movingProperty1 = new MoveProperty(v.movingProperty);
        levelKey = p.gameObject;
        return p;
    }

    /// <summary>
    /// Checkpoints, the end flag and positional sounds share instantiatePrefab, which makes a
    /// pooled copy named after its cell and puts it under parentcollectibles with a Position at
    /// depth 0. Each caller then sets fields on a component that the prefab must carry.
    /// </summary>
    public Position AddCheckPoint(MoveProperty movingProperty, int x, int y, int n)
    {
        Position p = instantiatePrefab(checkpoint, "checkpoint", movingProperty, x, y);
        p.gameObject.GetComponent<CheckPoint>().number = n;
        return p;
    }
    public Position AddDrapeauFin(MoveProperty movingProperty, int x, int y)
    {
        Position p = instantiatePrefab(drapeauFin, "drapeu_fin", movingProperty, x, y);
        return p;
    }
    public Position AddPositionnalSound(MoveProperty movingProperty, int x, int y, int rayonMIN, int rayonMAX, string soundName)
    {
        Position p = instantiatePrefab(positionnalSound, "sound", movingProperty, x, y);
        p.gameObject.GetComponent<PositionnalSound>().rayonMIN = rayonMIN;
        p.gameObject.GetComponent<PositionnalSound>().rayonMAX = rayonMAX;
        p.gameObject.GetComponent<PositionnalSound>().sfx_name = soundName;
        return p;
    }
    public Position instantiatePrefab(GameObject prefab, string name, MoveProperty movingProperty, int x, int y)
    {
        GameObject c = Instantiate(prefab);
        Position p = c.AddComponent<Position>();
        c.name = name + "_" + x + ", " + y;
        c.transform.parent = parentcollectibles.transform;
        p.x = x;
        p.y = y;
        p.z = 0;
        p.movingProperty1 = new MoveProperty(movingProperty);
        return p;
    }
    /// <summary>
    /// Builds a spike from three objects: a holder c2 that takes the movement, and under it the
    /// spike copy c, carrying its sprite, PicScript and trigger collider, plus a plain object c3
    /// showing the base sprite v.s2. Passing false to addMove gives the holder a Position even when
    /// it does not move, and both children follow the holder's transform.
    /// </summary>
    public PicScript AddPic(InfoPic v)
    {
        GameObject c = Instantiate(pic);

        #region newStep
        GameObject c3 = new GameObject();
        SpriteRenderer base1 = c3.AddComponent<SpriteRenderer>();
        base1.sprite = v.s2;
        #endregion

        GameObject c2 = new GameObject();
        c2.name = "pic " + v.x + ", " + v.y + " " + v.s.name;
        SpriteRenderer b = c.AddComponent<SpriteRenderer>();
        addMove(c2, v.movingProperty, v.x, v.y, picZ, false);
        b.sprite = v.s;
        b.sortingOrder = -1;
        c2.transform.parent = parentpics.transform;
        c.transform.parent = c2.transform;
        #region newStep
        c3.transform.parent = c2.transform;
        #endregion


        c.AddComponent<tileSize>();
        PicScript p = c.AddComponent<PicScript>();


        p.tempsReplie = v.tempsReplie;
        p.tempsAnimSort = v.tempsAnimSort;
        p.tempsDangereux = v.tempsDangereux;
        p.tempsAnimRentre = v.tempsAnimRentre;
        p.tempsDecalage = v.tempsDecalage;
        p.expand = v.expand;

        #region newStep
        p.basesprite = base1;
        #endregion
        p.basesprite.sortingOrder = -1;
        p.colliderPic = c.AddComponent<BoxCollider2D>();
        p.colliderPic.isTrigger = true;

        return p;
    }

    /// <summary>
    /// The prefab is chosen by enemy kind. addMove with false always attaches a Position, which
    /// then receives a second MoveProperty.
    /// </summary>
    public Position AddEnnemi(InfoEnnemy v)
    {
        GameObject c = Instantiate(ennemis[(int)v.t]);

        c.layer = layerEnnemy;
        c.transform.parent = parentenemys.transform;

        Position p = addMove(c, v.movingProperty1, v.x, v.y, 0, false);
        p.movingProperty2 = new MoveProperty(v.movingProperty2);

        // Every enemy prefab needs a KillPlayerIfTouch on itself or on a child; without one, k is
        // null and the next assignment throws.
        KillPlayerIfTouch k = c.GetComponentInChildren<KillPlayerIfTouch>();

        // For most enemies the sub-kind is the life count; Rectangle, Pierre and Triangle override
        // its meaning below.
        k.life = v.subKindEnnemy;
        // Any non-zero chapeauID counts as a hat. A Rectangle without a hat gets sauterDessus, and
        // every Rectangle ends with one life whatever its sub-kind.
        k.has_chapeau = (v.chapeauID == 0 ? false : true);
        k.kindEnnemi = v.t;
        if (v.t == KindEnnemy.Rectangle)
        {
            k.sauterDessus = (v.chapeauID == 0 ? true : false);
            k.life = 1;
        }

        if (v.t == KindEnnemy.Pierre)
        {
            k.immortel = true;
        }

        // For a Triangle, sub-kind 1 turns it 180 degrees and shifts it 2 right and 1 up, 2 turns
        // it -90 degrees and shifts it 2 up, 3 turns it 90 degrees and shifts it 1 right; 0 and
        // any other value leave it unrotated.
        if (v.t == KindEnnemy.Triangle)
        {
            k.life = 0;

            if (v.subKindEnnemy == 1)
            {
                p.y += 1;
                p.x += 2;
                c.transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else if (v.subKindEnnemy == 2)
            {
                p.y += 2;
                c.transform.localRotation = Quaternion.Euler(0, 0, -90);
            }
            else if (v.subKindEnnemy == 3)
            {
                p.x += 1;
                c.transform.localRotation = Quaternion.Euler(0, 0, 90);
            }
        }

        return p;
    }

    /// <summary>
    /// Places one sprite tile: the texture format and name prefix pick the sorting layer, the flags
    /// pick the depth, and the scale maps the sprite's width onto v.w by v.h. With optimise true, a
    /// still tile gets no Position and this returns null, so callers that need the object must pass
    /// false, as AddFriable does.
    /// </summary>
    public Position AddTile(InfoTiles v, bool optimise)
    {
        GameObject g = SpawnerInstantitate.instance.simpleSpritePrefab.Instantiate();

        SpriteRenderer s = g.GetComponent<SpriteRenderer>();

        // Any Position on the copy is removed; addMove adds a fresh one only when the tile moves
        // or optimise is false.
        if (g.GetComponent<Position>() != null)
        {
            Destroy(g.GetComponent<Position>());
        }

        if (g.GetComponent<LaveAnim>() != null)
        {
            Destroy(g.GetComponent<LaveAnim>());
        }

        s.sharedMaterial = spriteMaterial;
        s.sprite = v.s;

        // ETC_RGB4 and RGB24 store no alpha channel, so textures in those formats sort on Default
        // and all other formats on the transp layer.
        if (s.sprite.texture.format != TextureFormat.ETC_RGB4 && s.sprite.texture.format != TextureFormat.RGB24)
        {
            s.sortingLayerID = SortingLayer.NameToID("transp");
        }
        else
        {
            s.sortingLayerID = SortingLayer.NameToID("Default");
        }

        // The "D-" name prefix overrides that choice: Default layer, order -2, and depth feuZ
        // further down.
        if (s.sprite.name.StartsWith("D-"))
        {
            s.sortingOrder = -2;
            s.sortingLayerID = SortingLayer.NameToID("Default");

        }

        // A smoke tile is pushed 1500 units forward; other tiles get a fixed depth and ignore the z
        // they were given.
        if ((v.flag & InfoTiles.VISIBLE_QUAND_PAS_JOUEUR) != 0)
        {
            v.z -= 1500;
        }
        else
        {
            if (s.sprite.name.StartsWith("D-"))
            {
                v.z = feuZ;
            }
            else
            {
                v.z = 10.005f;
            }
        }


        // Depths passed on: an ordinary tile gets 10.005 + 5 = 15.005, a "D-" tile gets 15 + 5 =
        // 20, and a smoke tile with z 0 gets -1500 + 5 = -1495.
        Position p = addMove(g, v.movingProperty, v.x, v.y, v.z + tileZ, optimise);
        // A null result means no Position was added, which happens only for an unmoving tile with
        // optimise true.
        if (p == null)
        {
            g.transform.parent = parentgraphic.transform;
        }
        else
        {
            g.transform.parent = parentgraphicMobile.transform;
        }

        Vector3 s2 = new Vector3(v.w, v.h, 1);

        // Renderer bounds are in world space, so extents.x * 2 is the sprite's current width. Both
        // axes are divided by that width: a 1-by-1 sprite with w 2 and h 3 ends at scale (2, 3,
        // 1).
        g.transform.localScale = s2 / (s.bounds.extents.x * 2);

        // Tutorial sprites ignore w and h, keep scale 1 and fade between white and yellow.
        if (s.sprite.name.StartsWith("spr_tuto"))
        {
            g.transform.localScale = new Vector3(1, 1, 1);
            ColorFadeInOutSprite ff = g.AddComponent<ColorFadeInOutSprite>();
            ff.delay = 1.5f;
            ff.colorStart = Color.white;
            ff.colorEnd = Color.yellow;
        }

        // Smoke tiles are added to TileFumee's two lists at matching indexes, object beside group,
        // and moved to the fumee sorting layer, replacing the layer chosen above.
        if ((v.flag & InfoTiles.VISIBLE_QUAND_PAS_JOUEUR) != 0)
        {
            TileFumee.all.Add(g);
            TileFumee.allGroupNumber.Add(v.group);
            s.sortingLayerID = SortingLayer.NameToID("fumee");
        }

        if ((v.flag & InfoTiles.LAVE) != 0)
        {
            // The lava flag adds the animation; the copy taken from the prefab was removed above
            // so that only flagged tiles animate.
            g.AddComponent<LaveAnim>();
        }

        return p;
    }
    public Position AddTile(InfoTiles v)
    {
        return AddTile(v, true);
    }

    /// <summary>
    /// A crumbling block is a collider from AddCollider plus a Friable holding its tiles. Passing
    /// false keeps AddTile from returning null, so every tile's GameObject reaches the list, and
    /// each tile lands under parentgraphicMobile because it has a Position.
    /// </summary>
    public void AddFriable(InfoFriable v)
    {
        GameObject g = AddCollider(v.collider).gameObject;
        var f = g.AddComponent<Friable>();
        foreach (var a in v.tiles)
        {
            f.tiles.Add(AddTile(a, false).gameObject);
        }
    }

    /// <summary>
    /// A fireball is an outer object c, carrying the movement and oriente, with an inner child c2
    /// holding the sprite, BouleDeFeu and trigger circle; the returned component lives on the
    /// child.
    /// </summary>
    public BouleDeFeu AddFireBall(InfoFireBall v)
    {
        GameObject c2 = new GameObject();
        GameObject c = new GameObject();
        c.transform.parent = parentenemys.transform;

        c2.transform.parent = c.transform;
        c2.transform.localPosition = Vector3.zero;

        c.name = "FireBall " + v.x + ", " + v.y + " " + v.s.name;

        c2.name = "FireBall " + v.x + ", " + v.y + " " + v.s.name;

        SpriteRenderer b = c2.AddComponent<SpriteRenderer>();
        b.sprite = v.s;
        b.sortingLayerID = SortingLayer.NameToID("transp");
        // The fireball is centered in its cell at depth feuZ. With no movement, the outer object
        // gets no Position and is placed once by Position.positionne.
        addMove(c, v.movingProperty, v.x + 0.5f, v.y + 0.5f, feuZ, true);

        BouleDeFeu p = c2.AddComponent<BouleDeFeu>();

        c.AddComponent<oriente>();

        CircleCollider2D bc = c2.AddComponent<CircleCollider2D>();

        bc.radius = 0.5f;
        bc.offset = new Vector2(0, 0.2f);
        bc.isTrigger = true;

        return p;
    }

    /// <summary>
    /// A door is a single object on the Mur layer holding the closed sprite, a Door with both
    /// sprites and a thin solid collider.
    /// </summary>
    public Door AddPorte(InfoPorte v)
    {
        GameObject c2 = new GameObject();
        c2.layer = layerMur;
        c2.transform.parent = parentenemys.transform;
        c2.name = "Porte " + v.is_trape + " " + v.x + ", " + v.y + " " + v.s_close.name;

        SpriteRenderer b = c2.AddComponent<SpriteRenderer>();
        b.sprite = v.s_close;
        b.sortingLayerID = SortingLayer.NameToID("transp");
        addMove(c2, v.movingProperty, (v.x), (v.y), porteZ, true);

        Door p = c2.AddComponent<Door>();


        p.close = v.s_close;
        p.open = v.s_open;

        BoxCollider2D bc = c2.AddComponent<BoxCollider2D>();
        bc.sharedMaterial = materialPorte;
        // A trapdoor's collider is a horizontal strip spanning local x 0 to 1 and y 0 to 0.3; an
        // upright door's spans x 0 to 0.3 and y 0 to 1.
        if (v.is_trape)
        {
            bc.size = new Vector2(1f, 0.3f);
            bc.offset = new Vector2(.5f, .15f);
        }
        else
        {
            bc.size = new Vector2(.3f, 1f);
            bc.offset = new Vector2(.15f, .5f);
        }

        return p;
    }

    /// <summary>
    /// With optimise true and no movement (p null or ModeMove.None), the object is placed once by
    /// Position.positionne and null is returned. In every other case, a Position holding these
    /// coordinates and a MoveProperty built from p is attached and returned, even when p is null.
    /// </summary>
    Position addMove(GameObject g, MoveProperty p, float x, float y, float z, bool optimise)
    {
        if (optimise)
        {
            if (p == null || p.mode == ModeMove.None)
            {
                Position.positionne(g, x, y, z);
                return null;
            }
        }
        Position pos = g.AddComponent<Position>();
        pos.x = x;
        pos.y = y;
        pos.z = z;

        pos.movingProperty1 = new MoveProperty(p);
        return pos;
    }

    /// <summary>
    /// Builds a switch from scratch, with a trigger spanning local x 0 to 1 and y 0.15 to 0.65, and
    /// a Position on the cell with no z set. Rotation 1 turns it 180 degrees and shifts it 1 right
    /// and 1.2 up, 2 turns it -90 degrees and shifts it 1 up, 3 turns it 90 degrees and shifts it 1
    /// right, and any other value leaves it upright.
    /// </summary>
    public SwitchScript addSwitch(int x, int y, int rotation)
    {
        GameObject c2 = new GameObject();
        c2.transform.parent = parentcollectibles.transform;
        c2.AddComponent<SpriteRenderer>();
        c2.GetComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID("transp");

        BoxCollider2D bc = c2.AddComponent<BoxCollider2D>();
        bc.isTrigger = true;
        bc.size = new Vector2(1, .5f);
        bc.offset = new Vector2(0.5f, .4f);

        Position p = c2.AddComponent<Position>();
        p.x = x;
        p.y = y;
        SwitchScript s = c2.AddComponent<SwitchScript>();

        if (rotation == 1)
        {
            p.y += 1.2f;
            p.x += 1;
            c2.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (rotation == 2)
        {
            p.y += 1;
            c2.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (rotation == 3)
        {
            p.x += 1;
            c2.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }

        return s;
    }

    /// <summary>
    /// Puts the player at the center of the given cell and registers that spot as the last
    /// checkpoint through GameManager.
    /// </summary>
    public void Spawn(float x, float y)
    {
        x += 0.5f;
        y += 0.5f;

        PlayerControl.instance.gameObject.transform.position = new Vector3(x, y, 0);

        // The holder is deactivated before the CheckPoint is added, so that component's Awake,
        // OnEnable and Start do not run here; setLastCheckPoint receives an object at the spawn
        // point with thatsAllFolks set.
        GameObject g = new GameObject();

        g.SetActive(false);
        g.transform.position = PlayerControl.instance.gameObject.transform.position;
        CheckPoint g2 = g.AddComponent<CheckPoint>();

        g2.thatsAllFolks = true;
        GameManager.instance.setLastCheckPoint(g2, true);
    }



    /// <summary>
    /// Linear search by exact name; returns the first match, or null when no sprite has that name.
    /// </summary>
    public Sprite SpriteBy(string name)
    {
        foreach (Sprite s in sprites)
        {
            if (s.name == name)
            {
                return s;
            }
        }
        return null;
    }
    #region pool
    // Free copies per pooled prefab, and the prefab each copy came from. These statics outlive a
    // scene: copies a scene change destroyed read as null and are dropped.
    static Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();
    static Dictionary<GameObject, GameObject> pooledFrom = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Makes the prefab pooled and builds count inactive copies ahead of use.
    /// </summary>
    public static void InitPrefab(GameObject prefab, int count)
    {
        // Entries for destroyed prefabs and copies are pruned before more copies are added.
        dropDead();
        if (!pool.ContainsKey(prefab))
            pool[prefab] = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // newCopy records each copy in pooledFrom, so Destroy can return it to this list
            // later.
            GameObject g = newCopy(prefab);
            g.SetActive(false);
            pool[prefab].Add(g);
        }
    }

    /// <summary>
    /// An active copy: a free one from the pool, or a new one that can go back to it.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab)
    {
        List<GameObject> free;
        // A prefab seen for the first time gets an empty list, which also makes its copies
        // returnable by Destroy. Free copies are taken from the end of the list, entries destroyed
        // elsewhere read as null and are skipped, and a new copy is made only when none is left.
        if (!pool.TryGetValue(prefab, out free))
            pool[prefab] = free = new List<GameObject>();
        while (free.Count > 0)
        {
            GameObject g = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            if (g != null)
            {
                g.SetActive(true);
                return g;
            }
        }
        return newCopy(prefab);
    }

    /// <summary>
    /// A pooled copy is deactivated and detached at once, so a loop over its old parent's children
    /// sees it gone; anything else is destroyed.
    /// </summary>
    public static void Destroy(GameObject go)
    {
        GameObject prefab;
        if (go == null)
            return;
        // Objects not made by newCopy, or whose prefab has no list, are destroyed outright.
        if (!pooledFrom.TryGetValue(go, out prefab) || !pool.ContainsKey(prefab))
        {
            Object.Destroy(go);
            return;
        }
        // Returning the same copy twice is ignored, so the list never holds it twice and
        // Instantiate cannot hand it to two callers.
        if (pool[prefab].Contains(go))
            return;
        go.SetActive(false);
        go.transform.parent = null;
        pool[prefab].Add(go);
    }

    static GameObject newCopy(GameObject prefab)
    {
        GameObject g = Object.Instantiate(prefab);
        pooledFrom[g] = prefab;
        return g;
    }

    /// <summary>
    /// Unity's overloaded == makes a destroyed object equal null while the dictionary still holds
    /// its reference. Dead keys are collected first and removed after each loop, because a
    /// dictionary cannot change while it is being enumerated.
    /// </summary>
    static void dropDead()
    {
        var dead = new List<GameObject>();
        foreach (var p in pool)
        {
            if (p.Key == null)
                dead.Add(p.Key);
            else
                p.Value.RemoveAll(g => g == null);
        }
        foreach (var g in dead)
            pool.Remove(g);
        dead.Clear();
        foreach (var g in pooledFrom.Keys)
            if (g == null)
                dead.Add(g);
        foreach (var g in dead)
            pooledFrom.Remove(g);
    }
    #endregion
}
