/*
 * Builds the playable scene from serialized level data. LoadLevel, LoadLevelFromAsset and
 * LoadLevelFromBytes are lazy enumerables chained into one another. The last one parses the bytes
 * into the static lvl, clears the Graphic and Physic objects, binds the Spawner on Terrain and
 * records the level's extents. It then turns each block into spawner objects, yielding every 100
 * blocks. Switches are spawned the first time an activable block points at them. Level, spawner,
 * switch and sprite state is static, so a second load started midway would overwrite the first's.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader
{
	public const int AlignX                          = 0;
	public const int AlignY                          = 0;
	

	/// <summary>
	/// Pairs an integer cell with the switch spawned there, so SwitchAt spawns at most one switch
	/// per cell during a load.
	/// </summary>
	private class BBA_Switch
	{
		public int x, y;
		public SwitchScript bbaSwitch;
	}

	private LevelLoader ()
	{
	}

	private static List<BBA_Switch> switches;
	/// <summary>
	/// Persists across loads; an entry is fetched again only when it reads as null.
	/// </summary>
	private static Dictionary<string, Sprite> cachedSprites;
	/// <summary>
	/// Indexed by block kind; accumulated across loads and never reset here.
	/// </summary>
	private static float[] timePerItem = new float[BBA_Bloc.NB_ITEMS];
	/// <summary>
	/// Counts calls per kind, so together with timePerItem it gives an average cost per block kind.
	/// </summary>
	private static int[] countPerItem = new int[BBA_Bloc.NB_ITEMS];

	/// <summary>
	/// Checks the cache first; when the entry is missing or null (a destroyed Unity sprite also
	/// compares equal to null), it asks the spawner and replaces the entry. A null answer is cached
	/// and retried on the next call.
	/// </summary>
	private static Sprite SpriteBy (string name)
	{
		if (cachedSprites == null) {
			cachedSprites =	new Dictionary<string, Sprite> ();
		}
		Sprite s ;
		bool alreadyInDict = cachedSprites.TryGetValue (name, out s) ;
		if (s == null) {
			s = spawner.SpriteBy (name);
			if(alreadyInDict)
				cachedSprites.Remove(name);
			cachedSprites.Add(name, s);
		}
		return s;
	}

	public void LateUpdate ()
	{


	
	}

	private static Spawner spawner;
	private static BBA_LevelData lvl;

	/// <summary>
	/// Always destroys child 0, because DestroyImmediate detaches it at once and childCount drops
	/// on each pass; a null object is ignored.
	/// </summary>
	private static void Childicide(GameObject go)
	{
		if(go == null)
			return;
		while(go.transform.childCount > 0)
			Object.DestroyImmediate(go.transform.GetChild(0).gameObject);
	}

	/// <summary>
	/// Because the method contains yield, its checks and the load run only once the caller starts
	/// enumerating, for example from a coroutine; a resource that is not a TextAsset makes the cast
	/// throw.
	/// </summary>
	public static System.Collections.IEnumerable LoadLevel (string f)
	{
		if (string.IsNullOrEmpty (f)) {
			throw new System.Exception ("The level name is empty");
		}
		TextAsset t = (TextAsset)Resources.Load (f);
		if (t == null) {
			throw new System.Exception ("Level '" + f + "' not found");
		}
		// Yields 0 for each step of the inner enumeration, so the pacing passes through unchanged.
		foreach(object o in LoadLevelFromAsset(t))
			yield return 0 ;
	}

	public static float startingTime ;
	public static float endingTime ;
	
	private static void ProcessGround(BBA_Bloc ground, int col, int row) 
	{
		MoveProperty p = MakeMove (ground.move1);;
		// TYPE_MUR
		for (int j = 0; j < ground.tiles.Length; j++) {
			InfoTiles t = MakeTile (ground.tiles [j]);
			t.movingProperty = p;
			spawner.AddTile (t);
		}
		if (ground.collidable.isCollider) {
			InfoTerrainColliders c = MakeCollider (ground.collidable);
			c.kind = KindCollider.Mur;
			c.movingProperty = p;
			spawner.AddCollider (c);
		}
	}

	/// <summary>
	/// Truncates the position to a cell, so (6.9, 7.2) gives (6, 7). It returns the cached switch
	/// for that cell, or else spawns one from the SWITCH block stored there, or returns null when
	/// the cell holds none.
	/// </summary>
	private static SwitchScript SwitchAt (Vector2 pos) {
		if (switches == null) {
			switches = new List<BBA_Switch> ();
		}
		int x = (int)pos.x ;
		int y = (int)pos.y ;
		foreach (BBA_Switch e in switches) {
			if (e.x == x && e.y == y) {
				return e.bbaSwitch ;
			}
		}
		BBA_Bloc data = lvl.GetAtXY (x, y) ;
		if (data == null || data.kind != BBA_Bloc.SWITCH)
			return null ;
		int col = (int)data.position.x;
		int row = (int)data.position.y;
		int dir = Dir(data.direction);
		SwitchScript s = spawner.addSwitch(col, row, dir);
		BBA_Switch onSwitch = new BBA_Switch{
			x 			= x,
			y 			= y,
			bbaSwitch 	= s
		};
		switches.Add (onSwitch);
		s.on = SpriteBy ("switch_on");
		s.off = SpriteBy ("switch_off");
		s.time = data.switchTimer;
		return s;
	}

	public static System.Collections.IEnumerable LoadLevelFromAsset(TextAsset t)
	{
		if(t == null)
			throw new System.Exception ("Level asset is null");
		foreach(object o in LoadLevelFromBytes(t.bytes))
			yield return 0 ;
	}

	public static System.Collections.IEnumerable LoadLevelFromBytes(byte[] t)
	{
		if(t == null || t.Length == 0)
			throw new System.Exception ("Level has no data");
		startingTime = Time.realtimeSinceStartup;
		lvl = new BBA_LevelData (); 
		using(RawReader stream = new RawReader(t)) {
			// The version must be stored in the static field before lvl.OnLoad, since both the
			// level reader and every block reader branch on it.
			BBA_LevelData.Version = stream.ReadInt32 () ;
			lvl.OnLoad (stream);
		}
		startingTime = Time.realtimeSinceStartup;
		// A missing Terrain object throws only after parsing; missing Graphic or Physic objects
		// are skipped by Childicide.
		GameObject go = GameObject.Find ("Terrain");
		if (go == null) {
			throw new System.Exception ("Terrain not found");
		}
		Childicide(GameObject.Find ("Graphic"));
		Childicide(GameObject.Find ("Physic"));
		spawner = go.GetComponent<Spawner> ();
		if (spawner == null) {
			throw new System.Exception ("Script not found");
		}
		// Colliders and the switch cache are reset so nothing from a previous level carries over.
		spawner.lcolliders.Clear ();
		switches = null;

		// calcul(cache) de la largeur (width) et de la hauteur (height) du niveau
		startingTime = Time.realtimeSinceStartup;
		int height=0;
		int width =0;
		// Clearing processed here is needed because PLATFORM_BREAK marks neighbouring blocks. The
		// extents are the largest truncated coordinates starting from 0, so x values 3.7 and 12
		// give a width of 12 and negative positions never count.
		for (int i = 0; i < lvl.blocs.Length; i++) {
			BBA_Bloc data = lvl.blocs [i];
			data.processed = false ;
			if (data.position.x > width)
				width = (int)data.position.x ;
			if (data.position.y > height)
				height = (int)data.position.y ;
		}
		GameManager.instance.LEVELWIDTH = width ;
		GameManager.instance.LEVELHEIGHT = height ;
	
		
		// et on traite les items
		startingTime = Time.realtimeSinceStartup;
		for (int i = 0; i < lvl.blocs.Length; i++) {
			var it = lvl.blocs [i];
			int col = (int)it.position.x;
			int row = (int)it.position.y;
			// Yields before building blocks 0, 100, 200 and so on, so 250 blocks yield three
			// times.
			if(i % 100 == 0) {
				startingTime = Time.realtimeSinceStartup;
				yield return 0 ;
			}

			ProcessItem(it, col, row) ;
		}
		endingTime = Time.realtimeSinceStartup;
		// Builds one line per kind index in the form name => seconds / count; indices without a
		// case, such as 6, show ???.
		string debug = string.Empty ;
		for (int i = 0; i < timePerItem.Length; i++) {
			debug += "\n" ;
			string kind = "???" ;
			switch (i) {
			case BBA_Bloc.WALL           : kind ="WALL           "; break;
			case BBA_Bloc.BACKGROUND     : kind ="BACKGROUND     "; break;
			case BBA_Bloc.BUBBLE_BLAST   : kind ="BUBBLE_BLAST   "; break;
			case BBA_Bloc.SQUARE         : kind ="SQUARE         "; break;
			case BBA_Bloc.SQUARE_ROCK    : kind ="SQUARE_ROCK    "; break;
			case BBA_Bloc.RECTANGLE_HAT  : kind ="RECTANGLE_HAT  "; break;
			case BBA_Bloc.SQUARE_FLYING  : kind ="SQUARE_FLYING  "; break;
			case BBA_Bloc.TRIANGLE       : kind ="TRIANGLE       "; break;
			case BBA_Bloc.RECTANGLE      : kind ="RECTANGLE      "; break;
			case BBA_Bloc.ARTEFACT       : kind ="ARTEFACT       "; break;
			case BBA_Bloc.COIN           : kind ="COIN           "; break;
			case BBA_Bloc.HEART          : kind ="HEART          "; break;
			case BBA_Bloc.KEY            : kind ="KEY            "; break;
			case BBA_Bloc.SPIKE_DOWN     : kind ="SPIKE_DOWN     "; break;
			case BBA_Bloc.LAVA           : kind ="LAVA           "; break;
			case BBA_Bloc.LAVA_BALL      : kind ="LAVA_BALL      "; break;
			case BBA_Bloc.PLATFORM       : kind ="PLATFORM       "; break;
			case BBA_Bloc.PLATFORM_BREAK : kind ="PLATFORM_BREAK "; break;
			case BBA_Bloc.SWITCH         : kind ="SWITCH         "; break;
			case BBA_Bloc.DOOR           : kind ="DOOR           "; break;
			case BBA_Bloc.TRAP           : kind ="TRAP           "; break;
			case BBA_Bloc.CRATE          : kind ="CRATE          "; break;
			case BBA_Bloc.BLOC_MOVE      : kind ="BLOC_MOVE      "; break;
			case BBA_Bloc.CHECKPOINT     : kind ="CHECKPOINT     "; break;
			case BBA_Bloc.THE_END        : kind ="THE_END        "; break;
			case BBA_Bloc.NB_ITEMS       : kind ="NB_ITEMS       "; break;
			}
			debug += kind + " => " + timePerItem [i] + " / " + countPerItem[i] ;
		}
	}

	/// <summary>
	/// Times DoProcessItem per kind and counts blocks even when it returns early for a processed
	/// one; a kind outside 0 to 27 makes the array access throw.
	/// </summary>
	private static void ProcessItem (BBA_Bloc data, int col, int row)
	{
		int kind = data.kind;
		float t = Time.realtimeSinceStartup;
		DoProcessItem (data, col, row);
		float u = Time.realtimeSinceStartup;
		timePerItem [kind] += u - t;
		countPerItem [kind]++;
	}

	/// <summary>
	/// Builds each block once. asList gathers the objects a switch may toggle, and move1 is
	/// converted once and shared by everything the block creates.
	/// </summary>
	private static void DoProcessItem (BBA_Bloc data, int col, int row)
	{
		if (data.processed)
			return;
		data.processed = true;
		List<MonoBehaviourSwitchActivable> asList = new List<MonoBehaviourSwitchActivable> ();
		MoveProperty move1 = MakeMove (data.move1);
		switch (data.kind) {
		case BBA_Bloc.WALL:
		case BBA_Bloc.BACKGROUND:
		case BBA_Bloc.INVISIBLE_WALL:
			// Invisible-wall tiles are flagged; lava tiles get their own flag below.
			int flag = 0 ;
			if(data.kind == BBA_Bloc.INVISIBLE_WALL)
				flag = InfoTiles.VISIBLE_QUAND_PAS_JOUEUR;
			for (int j = 0; j < data.tiles.Length; j++) {
				InfoTiles t = MakeTile (data.tiles [j]);
				t.movingProperty = move1;
				t.flag = flag;
				spawner.AddTile (t);
			}
			if (data.collidable.isCollider) {
				InfoTerrainColliders c = MakeCollider (data.collidable);
				c.kind = KindCollider.Mur;
				c.movingProperty = move1;
				spawner.AddCollider (c);
			}
			break;
		case BBA_Bloc.HEART:
			spawner.AddCoeur (new InfoCoeur{ 
				x = col,
				y = row,
			});
			break;
		case BBA_Bloc.KEY:
			spawner.AddCle (new InfoCle{
				x = col,
				y = row,
			});
			break;
		case BBA_Bloc.COIN:
			spawner.AddCoin (new InfoCoins{
				x = col,
				y = row
			});
			break;
		case BBA_Bloc.ARTEFACT:
			spawner.AddArtefact (new InfoArtefact{
				x = col,
				y = row
			});
			break;
		case BBA_Bloc.BUBBLE_BLAST:
			spawner.Spawn (col, row) ;
			break;
		case BBA_Bloc.CHECKPOINT:
			asList.Add (spawner.AddCheckPoint (move1, col, row, data.checkpointOrder));
			break;
		case BBA_Bloc.THE_END:
			asList.Add (spawner.AddDrapeauFin (move1, col, row));
			break;
		case BBA_Bloc.LAVA_BALL:
			spawner.AddFireBall(new InfoFireBall{
				x = col, 
				y = row,
				s = SpriteBy("fireball"),
				movingProperty = move1
			}) ;
			break;
		case BBA_Bloc.DOOR:
		case BBA_Bloc.TRAP:
			// Doors and traps share one path; the kind picks the sprite pair and sets is_trape for
			// traps.
			bool isDoor = data.kind == BBA_Bloc.DOOR ;
			InfoPorte p = new InfoPorte {
				x = col,
				y = row,
				is_trape = !isDoor, 
				s_open = SpriteBy (isDoor ? "door_open" : "trap_open"),
				s_close = SpriteBy (isDoor ? "door_close" : "trap_close"),
				movingProperty = move1
			};
			asList.Add (spawner.AddPorte (p));
			break;
		case BBA_Bloc.CRATE:
		case BBA_Bloc.BLOC_MOVE:
			InfoTiles tt = MakeTile (data.tile);
			tt.movingProperty = move1;
			asList.Add (spawner.AddTile (tt));
			InfoTerrainColliders c1 = MakeCollider (data.collidable);
			c1.kind = KindCollider.Mur ;
			c1.movingProperty = move1 ;
			asList.Add (spawner.AddCollider (c1));
			break;
		case BBA_Bloc.SPIKE_DOWN:
			int dx, dy;
			// For a downward spike of size 2 at (5, 10), the step is (0, -1), so the spike sits at
			// (5, 8) and expand below is (0, 2, 0), pointing back toward the block's own cell.
			BBA_Bloc.DeltaOfDir(data.direction, out dx, out dy) ;
			InfoPic pic = new InfoPic {
				x			= col + dx * data.spike.size , 
				y			= row + dy * data.spike.size ,
				tempsReplie = data.spike.tempsReplie,
				tempsAnimSort = data.spike.tempsAnimSort,
				tempsDangereux = data.spike.tempsDangereux,
				tempsAnimRentre = data.spike.tempsAnimRentre,
				tempsDecalage	= data.spike.tempsDecalage 
			};
			switch (data.direction) {
			case BBA_Bloc.DIR_DOWN:
				pic.expand		= new Vector3 (0, data.spike.size, 0);
				break ;
			case BBA_Bloc.DIR_UP:
				pic.expand		= new Vector3 (0, -data.spike.size, 0);
				break ;
			case BBA_Bloc.DIR_LEFT:
				pic.expand		= new Vector3 (data.spike.size, 0, 0);
				break ;
			case BBA_Bloc.DIR_RIGHT:
				pic.expand		= new Vector3 (-data.spike.size, 0, 0);
				break ;
			}
			pic.s = SpriteBy ("pi_1");
			pic.s2 = SpriteBy ("pi_2");
			pic.movingProperty = move1;
			asList.Add (spawner.AddPic (pic));
			break;
		case BBA_Bloc.SQUARE:
		case BBA_Bloc.SQUARE_ROCK:
		case BBA_Bloc.RECTANGLE_HAT:
		case BBA_Bloc.SQUARE_FLYING:
		case BBA_Bloc.TRIANGLE:
		case BBA_Bloc.RECTANGLE:
			InfoEnnemy info = new InfoEnnemy();
			info.x = col;
			info.y = row;
			info.life = 1;
			info.t = MakeKindEnnemy (data.kind) ;
			// For non-triangles only subKind 0 to 3 is copied, and other values leave the field as
			// InfoEnnemy sets it. Triangles take their facing from Dir instead, so DIR_UP (3)
			// becomes 1.
			if(data.kind 		!= BBA_Bloc.TRIANGLE) {
				switch (data.subKind) {
				case 0:
					info.subKindEnnemy =  0;break;
				case 1:
					info.subKindEnnemy =  1;break;
				case 2:
					info.subKindEnnemy =  2;break;
				case 3:
					info.subKindEnnemy =  3;break;
				}
			} else {
				info.subKindEnnemy = Dir(data.direction) ;
			}
			info.movingProperty1 = move1;
			info.movingProperty2 = MakeMove (data.move2);
			// The hat is carried by chapeauID, since MakeKindEnnemy gives Rectangle for both
			// rectangle kinds.
			info.chapeauID = (data.kind == BBA_Bloc.RECTANGLE_HAT ? 1 : 0);
			asList.Add (spawner.AddEnnemi (info));
			break;
		case BBA_Bloc.PLATFORM:
			InfoTiles tp = MakeTile (col, row, data.tile);
			tp.movingProperty = move1;
			asList.Add (spawner.AddTile (tp));
			if (data.collidable.isCollider) {
				InfoTerrainColliders cp = MakeCollider (data.collidable);
				cp.movingProperty = move1;
				asList.Add (spawner.AddCollider (cp));
			}
			break;
		case BBA_Bloc.PLATFORM_BREAK:
			// Without a collider nothing is spawned, and neighbours are not marked processed.
			if (!data.collidable.isCollider) {
				break;
			}
			// it.tile devient une liste de Tile, avec 1 Tile par position ET que la plateforme touche
			List<InfoTiles> lt = new List<InfoTiles> ();
			// Scans w cells rightward on the same row, starting with the block itself. For a block
			// at (10, 5) with w 3 it checks (10, 5), (11, 5) and (12, 5), marks each
			// PLATFORM_BREAK found as processed so the main loop skips it, and adds its tile to
			// this group.
			for (int x = 0; x < data.collidable.w; x++) {
				BBA_Bloc an = lvl.GetAtXY ((int)data.position.x + x, (int)data.position.y);
				if(an == null || an.kind != BBA_Bloc.PLATFORM_BREAK)
					continue;
				if (!an.processed) {
					an.processed = true;
				}
				InfoTiles tile = MakeTile (col + x, row, an.tile);
				tile.movingProperty = move1 ;
				lt.Add (tile);
			}
			InfoTerrainColliders pb1 = MakeCollider (col, row, data);
			pb1.movingProperty = move1 ;
			InfoFriable f = new InfoFriable () {
				collider = pb1,
				tiles    = lt
			};
			spawner.AddFriable (f);
			break;
		case BBA_Bloc.LAVA:
			// Lava tiles get the LAVE flag and no moving property, and the lava collider has none
			// either.
			InfoTiles tl = MakeTile (col, row, data.tile);
			tl.flag = InfoTiles.LAVE ;
			spawner.AddTile (tl);
			if (data.collidable.isCollider) {
				InfoTerrainColliders cl = MakeCollider (data.collidable);
				cl.kind = KindCollider.Lave ;
				cl.movingProperty = null ;
				spawner.AddCollider (cl);
			}
			break;
		// Kinds with no case, such as TUTO_SIGN, just place the block's single tile.
		default:
			spawner.AddTile (MakeTile (col, row, data.tile));
			break;
		// SWITCH blocks build nothing here; SwitchAt spawns them when an activable block points at
		// their cell.
		case BBA_Bloc.SWITCH:
			break;
		}
		// Links only blocks that produced something a switch can toggle. The switch cell is the
		// block's position plus its activable offset, and each object gets a Switchable carrying
		// the switch's time with retour set. The switch's list is created on first use.
		if (data.activable.isActivable && asList.Count > 0) {
			SwitchScript switchao = SwitchAt ((Vector2) data.position + new Vector2 (data.activable.dx, data.activable.dy));
			if (switchao != null) {
				foreach (MonoBehaviourSwitchActivable ol in asList) {
					Switchable switchable = new Switchable { 
						target = ol,
						time = switchao.time,
						retour = true
					};
					if (switchao.li == null)
						switchao.li = new List<Switchable> ();
					switchao.li.Add (switchable);
				}
			}
		}
	}
	
	/// <summary>
	/// Both rectangle kinds map to Rectangle, and any unlisted kind falls back to Square.
	/// </summary>
	private static KindEnnemy MakeKindEnnemy (int kind)
	{
		switch (kind) {
		case BBA_Bloc.SQUARE:        return KindEnnemy.Square ;
		case BBA_Bloc.RECTANGLE:     return KindEnnemy.Rectangle;
		case BBA_Bloc.RECTANGLE_HAT: return KindEnnemy.Rectangle ;
		case BBA_Bloc.TRIANGLE:      return KindEnnemy.Triangle ;
		case BBA_Bloc.SQUARE_FLYING: return KindEnnemy.Vollant ;
		case BBA_Bloc.SQUARE_ROCK:   return KindEnnemy.Pierre ;
		default: return KindEnnemy.Square ; // anything default ...
		}
	}

	/// <summary>
	/// Both overloads take position, depth, size and group from the Tile itself and resolve its
	/// sprite by name through the cache.
	/// </summary>
	private static InfoTiles MakeTile (Tile tile)
	{
		return MakeTile (0, 0, tile);
	}

	private static InfoTiles MakeTile (int col, int row, Tile tile)
	{
		return new InfoTiles {
			x     = tile.x,
			y     = tile.y,
			z     = tile.z,
			s     = SpriteBy (tile.spriteName),
			w     = tile.width,
			h     = tile.height,
			group = tile.group
		};
	}

	private static InfoTerrainColliders MakeCollider (int col, int row, BBA_Bloc item)
	{
		InfoTerrainColliders c = MakeCollider (item.collidable);
		switch (item.kind) {
		case BBA_Bloc.LAVA:
			c.kind = KindCollider.Lave ;
			break;
		case BBA_Bloc.PLATFORM:
		case BBA_Bloc.PLATFORM_BREAK:
			c.kind = KindCollider.Plateforme ;
			break;
		default:
			c.kind = KindCollider.Mur ;
			break;
		}
		return c;
	}

	/// <summary>
	/// The end is inclusive: x 4 with width 3 spans 4 to 6, and a width of 0 gives an end one below
	/// the start.
	/// </summary>
	private static InfoTerrainColliders MakeCollider (Collidable c)
	{
		InfoTerrainColliders tc = new InfoTerrainColliders ();
		tc.startX = c.x;
		tc.startY = c.y;
		tc.endX = tc.startX + c.w - 1f;
		tc.endY = tc.startY + c.h - 1f;
		return tc;
	}

	/// <summary>
	/// Horizontal and vertical moves negate from, so from 2 to 5 becomes moveFrom -2 and moveTo 5,
	/// while circle moves keep both raw values and add the radii. paused is inverted, and other
	/// style values keep MoveProperty's initial mode.
	/// </summary>
	private static MoveProperty MakeMove (Movable m)
	{
		// No movement gives null, which is passed through as the moving property.
		if (m.style == Movable.NOT)
			return null;
		MoveProperty p = new MoveProperty ();
		p.paused = !m.paused;
		p.moveFrom = -m.from;
		p.moveTo = m.to;
		p.speed = m.speed;
		p.timeWait = m.timeWait;
		switch (m.style) {
		case Movable.HORIZONTAL:
			p.mode = ModeMove.Horizontal;
			break;
		case Movable.VERTICAL:
			p.mode = ModeMove.Vertical;
			break;
		case Movable.CIRCLE:
			p.mode = ModeMove.Circle;
			p.moveFrom = m.from;
			p.moveTo = m.to;
			p.radiusX = m.radiusX;
			p.radiusY = m.radiusY;
			break;
		}
		return p;
	}

	/// <summary>
	/// BBA_Bloc orders directions down, left, right, up as 0 to 3, while the result uses down, up,
	/// left, right, so DIR_LEFT (1) becomes 2 and unknown codes become 0.
	/// </summary>
	private static int Dir (int dir)
	{
		switch (dir) {
		case BBA_Bloc.DIR_UP:    return 1;
		case BBA_Bloc.DIR_DOWN:  return 0;
		case BBA_Bloc.DIR_LEFT:  return 2;
		case BBA_Bloc.DIR_RIGHT: return 3;
		default: return 0;
		}
	}
}
