/*
 * Describes one level block and converts it to and from a binary stream. It holds integer codes
 * for block kinds, colours, directions and tutorial signs, plus the block's position, tiles,
 * collider, two movement settings, switch link, spike timings and sound. OnSave and OnLoad walk
 * the fields in one fixed order, so a change to one must be mirrored in the other. Both read the
 * static BBA_LevelData.Version, which must be set before either call. From VERSION_3 on, the
 * second movement, the spike data and the tile list are stored only for enemies, spikes and wall
 * or background kinds.
 */
using UnityEngine;

public class BBA_Bloc {

	public const int WALL               = 0 ;
	public const int BACKGROUND         = 1 ;
	public const int BUBBLE_BLAST       = 2 ;
	public const int SQUARE             = 3 ;
	public const int SQUARE_ROCK        = 4 ;
	public const int RECTANGLE_HAT      = 5 ;
	public const int SQUARE_FLYING      = 7 ;
	public const int TRIANGLE           = 8 ;
	public const int RECTANGLE          = 9 ;
	public const int ARTEFACT           = 10;
	public const int COIN               = 11;
	public const int HEART              = 12;
	public const int KEY                = 13;
	public const int SPIKE_DOWN         = 14;
	public const int LAVA               = 15;
	public const int LAVA_BALL          = 16;
	public const int PLATFORM           = 17;
	public const int PLATFORM_BREAK     = 18;
	public const int SWITCH             = 19;
	public const int DOOR               = 20;
	public const int TRAP               = 21;
	public const int CRATE              = 22;
	public const int BLOC_MOVE          = 23;
	public const int CHECKPOINT         = 24;
	public const int THE_END            = 25;
	public const int INVISIBLE_WALL     = 26;
	public const int TUTO_SIGN          = 27;
	public const int NB_ITEMS           = 28;


	public const int RED                = 0;
	public const int GREEN              = 1;
	public const int YELLOW             = 2;
	public const int BLUE               = 3;


	public const int DIR_DOWN           = 0;
	public const int DIR_LEFT           = 1;
	public const int DIR_RIGHT          = 2;
	public const int DIR_UP             = 3;


	public const int TUTO_HORZ_1        = 1;
	public const int TUTO_HORZ_2        = 2;
	public const int TUTO_HORZ_3        = 3;
	public const int TUTO_VERT_1        = 4;
	public const int TUTO_VERT_2        = 5;
	public const int TUTO_VERT_3        = 6;
	public const int TUTO_HORZ_4        = 7;

	/// <summary>
	/// Defaults to 10, and OnLoad turns a stored 0 back into 10, so a loaded block never ends up
	/// with 0.
	/// </summary>
	public int  switchTimer = 10 ;

	/// <summary>
	/// Neither serialized nor copied by Set; the level loader clears it before building and uses it
	/// to skip blocks already built.
	/// </summary>
	public bool processed;
	public Vector3 position ;
	public int kind ;
	public int subKind;
	public int direction;
	public int checkpointOrder;
	public Tile tile ;
	public Tile[] tiles ;
	public Collidable collidable ;
	public Movable move1;
	public Movable move2 ;
	public Activable activable ;
	public Spike spike ;
	public Soundable sound ;

	/// <summary>
	/// Gives each component a fresh instance, which OnLoad needs because it calls OnLoad on the
	/// existing components instead of creating them.
	/// </summary>
	public BBA_Bloc () {
		tile = new Tile ();
		tiles = new Tile[0] ;
		collidable = new Collidable();
		move1 = new Movable ();
		move2 = new Movable ();
		activable = new Activable ();
		spike = new Spike ();
		sound = new Soundable () ;
	}

	/// <summary>
	/// Copies through Set, so e.tiles must not be null.
	/// </summary>
	public BBA_Bloc(BBA_Bloc e) {
		Set (e);
	}

	/// <summary>
	/// From VERSION_3 on, this also decides whether move2 is part of the stream.
	/// </summary>
	public static bool IsEnnemy (int k) {
		return k == SQUARE || k == SQUARE_ROCK || k == SQUARE_FLYING || k == TRIANGLE || k == RECTANGLE || k == RECTANGLE_HAT;
	}

	public static bool IsMultiSprite (int k) {
		return k == WALL || k == BACKGROUND;
	}

	public bool IsEnnemy () {
		return IsEnnemy (kind);
	}

	public bool IsSpike () {
		return kind == SPIKE_DOWN ;
	}

	public bool IsMultiSprite () {
		return IsMultiSprite (kind);
	}

    /// <summary>
    /// Gives the one-cell step for a direction, with y growing upward: DIR_UP yields (0, 1),
    /// DIR_LEFT yields (-1, 0), and an unknown code leaves (0, 0).
    /// </summary>
    public static void DeltaOfDir(int direction, out int dx, out int dy) 
	{
        dx = dy = 0;
        switch (direction)
        {
            case BBA_Bloc.DIR_DOWN:
                dx = 0;
                dy = -1;
                break;
            case BBA_Bloc.DIR_UP:
                dx = 0;
                dy = 1;
                break;
            case BBA_Bloc.DIR_LEFT:
                dx = -1;
                dy = 0;
                break;
            case BBA_Bloc.DIR_RIGHT:
                dx = 1;
                dy = 0;
                break;
        }
    }

	/// <summary>
	/// Rebuilds each component through its copy constructor and allocates a new tiles array of the
	/// same length, so the two blocks hold separate component objects; processed is left untouched.
	/// </summary>
	public void Set (BBA_Bloc e) 
	{
		this.position = e.position ;
		this.kind = e.kind ;
		this.subKind = e.subKind ;
		this.direction = e.direction ;
		this.checkpointOrder = e.checkpointOrder ;
		this.switchTimer = e.switchTimer ;
		this.collidable = new Collidable(e.collidable);
		this.tile = new Tile (e.tile);
		this.move1 = new Movable (e.move1);
		this.move2 = new Movable (e.move2);
		this.activable = new Activable (e.activable);
		this.spike = new Spike (e.spike);
		this.sound = new Soundable (e.sound);
		this.tiles = new Tile[e.tiles.Length] ;
		for (int i = 0; i < this.tiles.Length; i++) {
			this.tiles [i] = new Tile( e.tiles [i]);
		}
	}

	public void OnSave (RawWriter  s) {
		// Taken from the static version rather than from this block, so BBA_LevelData.Version must
		// already hold the target version.
		bool bPost3 = BBA_LevelData.Version >= BBA_LevelData.VERSION_3;
		s.WriteInt32 (kind);
		s.WriteVector3 (position);
		s.WriteInt32 (subKind);
		s.WriteInt32 (direction);
		s.WriteInt32 (checkpointOrder);
		tile.OnSave (s);
		collidable.OnSave (s);
		move1.OnSave (s);
		if (!bPost3 || this.IsEnnemy ())
			move2.OnSave (s);
		activable.OnSave (s);
		if (!bPost3 || IsSpike ())
			spike.OnSave (s);
		sound.OnSave (s);
		if (!bPost3 || this.IsMultiSprite ()) {
			// The counting pass skips exactly what the writing pass skips, so the stored count
			// matches the tiles that follow; for tiles of 2x1, 0x3 and null, it writes 1 and then
			// one tile.
			int nbTiles = 0;
			for (int i = 0; i < tiles.Length; i++) {
				Tile tile = tiles [i];
				if (tile == null)
					continue;
				if (tile.width == 0 || tile.height == 0)
					continue;
				nbTiles++;
			}
			s.WriteInt32 (nbTiles);
			for (int i = 0; i < tiles.Length; i++) {
				Tile tile = tiles [i];
				if (tile == null)
					continue;
				if (tile.width == 0 || tile.height == 0)
					continue;
				tiles [i].OnSave (s);
			}
		}
		// This switch timer is written for every kind, and OnLoad reads it for every kind too.
		if(BBA_LevelData.Version >= BBA_LevelData.VERSION_1)
			s.WriteInt32 (switchTimer);
	}

	/// <summary>
	/// Reads in exactly OnSave's order; the component objects must already exist, as the default
	/// constructor ensures.
	/// </summary>
	public void OnLoad (RawReader s) {
		bool bPost3 = BBA_LevelData.Version >= BBA_LevelData.VERSION_3;
		kind = s.ReadInt32 ();
		position = s.ReadVector3 ();
		subKind = s.ReadInt32 ();
		direction = s.ReadInt32 ();
		checkpointOrder = s.ReadInt32 ();
		tile.OnLoad (s);
		collidable.OnLoad (s);
		move1.OnLoad (s);
		if (!bPost3 || this.IsEnnemy())
			move2.OnLoad (s);
		activable.OnLoad (s);
		if (!bPost3 || IsSpike ())
			spike.OnLoad (s);
		sound.OnLoad (s);
		if (!bPost3 || this.IsMultiSprite ()) {
			int nb = s.ReadInt32 ();
			// The array is replaced and sized by the stored count, so a count of 0 leaves an empty
			// array.
			tiles = new Tile[nb] ;
			for (int i = 0; i < tiles.Length; i++) {
				tiles [i] = new Tile ();
				tiles [i].OnLoad (s);
			}
		}
		if(BBA_LevelData.Version >= BBA_LevelData.VERSION_1)
		{
			switchTimer = s.ReadInt32 () ;
			if(switchTimer == 0)
				switchTimer = 10 ;
		}
	}
}
