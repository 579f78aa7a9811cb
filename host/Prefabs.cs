// The prefabs the game instantiates, blank placeholder sprites for the names it asks for, and silent
// placeholder clips for the sounds it plays. Build runs inside Engine.Assets(), so these are assets;
// what the game loads by path (the banner, the skins) is registered as a resource.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Prefabs
{
	public static GameObject coin, heart, key, artefact, heroArtefact, checkpoint, endFlag, pic, sound, simpleSprite,
		playerBullet, enemyBullet, fishScroll;
	public static GameObject[] enemies; // indexed by KindEnnemy
	public static MenuLevel level;
	public static PuceSelection dot;
	public static MenuItemShop shopItem;
	public static Sprite[] tileSprites;
	static Dictionary<string, Sprite> sprites;

	// Skins and hats of the shop (ids "bba_shop_" + these); a hat's name is the chapeauID its enemy drops.
	// Lettered, as ShopManager.getItemTitle strips "_1", "_2", "_3" from an id to make its text key.
	public static readonly string[] skins = Enumerable.Range(0, 20).Select(i => "skin_" + (char)('a' + i))
		.Concat(Enumerable.Range(0, 8).Select(i => "chapeau_" + (char)('a' + i))).ToArray();
	public static readonly string[] hats = skins.Where(s => s.StartsWith("chapeau_")).ToArray();

	// Every sound name the code plays, the numbered enemy hits built from their prefix, and the enemies' death sound.
	static readonly string[] sounds = { "jingle_goodjob", "music_endgame_loop_fadeout2_dly", "music_ingame_loop_fadeout2_dynfade",
		"music_menu_loop_fadeout2", "sfx_ingame_ambiance_loop_fadeout2", "sfx_ingame_artefact", "sfx_ingame_bubbledie",
		"sfx_ingame_bubblehurt", "sfx_ingame_bubbleshoot", "sfx_ingame_doublejump", "sfx_ingame_ennemies_cubetouched_3d",
		"sfx_ingame_ennemies_cubetouched2_3d", "sfx_ingame_ennemies_cubetouched3_3d", "sfx_ingame_ennemies_cubetouched4_3d",
		"sfx_ingame_ennemies_killed_3d", "sfx_ingame_fireball_3d", "sfx_ingame_friableplateforme_fadeout1_fadein1",
		"sfx_ingame_heart", "sfx_ingame_jump", "sfx_ingame_looseheart", "sfx_ingame_pike_3d", "sfx_ingame_switchactionned_3d",
		"sfx_ingame_timer_cloche", "sfx_ingame_timer_tac", "sfx_ingame_timer_tic", "sfx_menu_back", "sfx_menu_buy",
		"sfx_menu_click", "sfx_menu_cutsounds", "sfx_menu_discovertresor", "sfx_menu_key", "sfx_menu_letsgo",
		"sfx_menu_nextpage", "sfx_menu_notresor", "sfx_menu_opentresor", "sfx_menu_popup", "sfx_menu_start",
		"sfx_menu_time_fadeout2_loop_", "sfx_menu_tresor" };

	public static List<AudioClip> Clips()
	{
		return sounds.Select(n => AudioClip.Placeholder(n, n.Contains("loop") ? 60f : 1f)).ToList();
	}

	/// <summary>A blank 1x1 sprite, pivot bottom-left, one per name.</summary>
	public static Sprite S(string name)
	{
		if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = Sprite.Placeholder(name);
		return s;
	}

	public static void Build()
	{
		sprites = new Dictionary<string, Sprite>();
		var names = (string[])typeof(Tile).GetField("spriteNames", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		tileSprites = names.Distinct().Select(S).ToArray();
		foreach (string s in skins) Engine.RegisterResource("skins/" + s, S(s));

		coin = Pickup("Coin", KindCollectible.Coin, "coinGold");
		coin.transform.GetChild(0).gameObject.AddComponent<tourne>().y = 1;
		heart = Pickup("Heart", KindCollectible.Life, "heart");
		key = Pickup("Key", KindCollectible.Key, "keyBlue");
		artefact = Pickup("Artefact", KindCollectible.Ammo, "artefact");

		// The hero's scattered artefact: the pool holds the root, the first child does the work.
		heroArtefact = Scenes.Obj("HeroArtefact");
		GameObject a = Scenes.Obj("artefact", heroArtefact);
		a.layer = LayerMask.NameToLayer("Collectibles");
		a.AddComponent<Rigidbody2D>();
		a.AddComponent<CircleCollider2D>().isTrigger = true;
		a.GetComponent<CircleCollider2D>().radius = 0.25f;
		a.AddComponent<Artefact>().model = Look(a, "model", "artefact");

		checkpoint = Scenes.Obj("CheckPoint");
		checkpoint.AddComponent<CheckPoint>();
		Look(checkpoint, null, "checkpoint_off");
		Trigger(checkpoint, 1f);
		endFlag = Scenes.Obj("EndFlag");
		endFlag.AddComponent<DrapeauFin>();
		Look(endFlag, null, "flagGreen");
		Trigger(endFlag, 1f);
		pic = Scenes.Obj("Pic");
		sound = Scenes.Obj("PositionnalSound");
		sound.AddComponent<PositionnalSound>();
		simpleSprite = Scenes.Obj("Sprite");
		simpleSprite.AddComponent<SpriteRenderer>();

		playerBullet = Bullet("PlayerBullet");
		// An enemy's bubble hurts the hero as an enemy does; it cannot be stomped or killed.
		enemyBullet = Bullet("EnnemyBullet");
		enemyBullet.GetComponent<PlayerBullet>().ennemyBullet = true;
		KillPlayerIfTouch kb = Killer(enemyBullet, enemyBullet, "bubble_blast");
		kb.immortel = true;
		kb.changeSprite = false;
		kb.soundKilled = "";

		enemies = new GameObject[5];
		enemies[(int)KindEnnemy.Triangle] = Enemy("Triangle", 1f, false, "ennemi_triangle_fixe");
		enemies[(int)KindEnnemy.Square] = Enemy("Square", 1f, true, "ennemi_square_vert", "ennemi_square_jaune", "ennemi_square_rouge", "ennemi_square_bleue");
		enemies[(int)KindEnnemy.Rectangle] = Enemy("Rectangle", 2f, true, "ennemi_rectangle_rouge", "ennemi_rectangle_rouge");
		enemies[(int)KindEnnemy.Vollant] = Enemy("Vollant", 1f, false, "ennemi_vollant", "ennemi_vollant", "ennemi_vollant", "ennemi_vollant");
		enemies[(int)KindEnnemy.Pierre] = Enemy("Pierre", 1f, true, "crate");
		foreach (GameObject e in enemies) e.GetComponentInChildren<KillPlayerIfTouch>().sauterDessus = true;
		enemies[(int)KindEnnemy.Triangle].GetComponentInChildren<KillPlayerIfTouch>().sauterDessus = false;
		enemies[(int)KindEnnemy.Vollant].GetComponentInChildren<KillPlayerIfTouch>().lanceBubble = true;
		// The rectangle falls over when stomped and may wear one of the hats, which drops off as a collectible.
		KillPlayerIfTouch r = enemies[(int)KindEnnemy.Rectangle].GetComponentInChildren<KillPlayerIfTouch>();
		r.tombe = true;
		r.chapeauWeight = hats.Select((h, i) => hats.Length - i).ToArray();
		r.chapeauSprites = hats.Select(h =>
		{
			GameObject hat = Look(r.gameObject, h, h);
			hat.transform.localPosition = new Vector3(0.2f, 2f, 0f);
			hat.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			hat.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.3f);
			hat.GetComponent<BoxCollider2D>().enabled = false;
			hat.AddComponent<Rigidbody2D>().isKinematic = true;
			Collectible c = hat.AddComponent<Collectible>();
			c.kind = KindCollectible.Hat;
			c.chapeauID = h;
			c.enabled = false;
			return hat;
		}).ToArray();

		// The menus' pieces: a level button, a selector dot, a shop tile, and the banner.
		GameObject lv = Scenes.Button(null, "MenuLevel");
		level = lv.AddComponent<MenuLevel>();
		level.button = lv.GetComponent<UIButton>();
		level.sprite = lv.GetComponent<UISprite>();
		level.label = Scenes.Label(lv, "label");
		dot = Scenes.Obj("Puce").AddComponent<UISprite>().gameObject.AddComponent<PuceSelection>();
		GameObject item = Scenes.Obj("ItemShop");
		item.AddComponent<BoxCollider>();
		shopItem = Scenes.Fill(item.AddComponent<MenuItemShop>());
		fishScroll = Scenes.Obj("FishScroll");
		Scenes.Label(Scenes.Obj("FishScroll2", fishScroll), "label");
		Engine.RegisterResource("Prefabs/FishScroll", fishScroll);
	}

	static GameObject Look(GameObject parent, string name, string sprite)
	{
		GameObject g = name == null ? parent : Scenes.Obj(name, parent);
		g.AddComponent<SpriteRenderer>().sprite = S(sprite);
		return g;
	}

	static void Trigger(GameObject g, float size)
	{
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.isTrigger = true;
		b.size = new Vector2(size, size);
		b.offset = new Vector2(0.5f, 0.5f);
	}

	// A pickup placed at its tile's corner (the coin at the tile's centre), its look on the first child.
	static GameObject Pickup(string name, KindCollectible kind, string sprite)
	{
		GameObject g = Scenes.Obj(name);
		g.AddComponent<Collectible>().kind = kind;
		Trigger(g, 0.8f);
		GameObject look = Look(g, "visual", sprite);
		if (kind == KindCollectible.Coin)
		{
			g.GetComponent<BoxCollider2D>().offset = Vector2.zero;
			look.transform.localPosition = new Vector3(-0.5f, -0.5f, 0f);
		}
		return g;
	}

	static GameObject Bullet(string name)
	{
		GameObject g = Scenes.Obj(name);
		g.layer = LayerMask.NameToLayer("playerBullet");
		Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		rb.mass = 0.01f;
		g.AddComponent<CircleCollider2D>().radius = 0.2f;
		g.AddComponent<PlayerBullet>().visual = Look(g, "visual", "bubble_blast");
		return g;
	}

	static KillPlayerIfTouch Killer(GameObject body, GameObject root, params string[] looks)
	{
		KillPlayerIfTouch k = body.AddComponent<KillPlayerIfTouch>();
		k.kind = KindKiller.Ennemi;
		k.sprites = looks.Select(S).ToArray();
		k.spriterenderer = body.GetComponent<SpriteRenderer>();
		k.parentToKill = root;
		k.soundKilled = "sfx_ingame_ennemies_killed_3d";
		k.chapeauSprites = new GameObject[0];
		k.chapeauWeight = new int[0];
		return k;
	}

	// An enemy: the root is placed and moved by the level, the body (first child) hurts, is stomped and walks on its feet.
	static GameObject Enemy(string name, float height, bool walks, params string[] looks)
	{
		GameObject root = Scenes.Obj(name);
		GameObject body = Look(root, "body", looks[0]);
		body.layer = LayerMask.NameToLayer("Ennemies");
		BoxCollider2D box = body.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1f, height);
		box.offset = new Vector2(0.5f, height / 2f);
		Killer(body, root, looks);
		if (walks)
		{
			Transform foot = Scenes.Obj("pied1", body).transform;
			foot.localPosition = new Vector3(1f, 0f, 0f);
			body.AddComponent<Walk>().pied = new[] { Scenes.Obj("pied0", body).transform, foot };
		}
		return root;
	}
}
