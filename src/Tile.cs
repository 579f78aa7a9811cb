/*
 * Describes one placed sprite in a level: a sprite index, a position with depth, a size and a
 * group number, plus a flag that marks when any of these changed. A static table maps each sprite
 * name to its position in the table, and that position is the id kept in spriteID and written to
 * level files. The property setters raise hasChanged only when the new value differs, so a reader
 * of the flag can rebuild just the tiles that moved or changed sprite. OnSave and OnLoad both read
 * the shared BBA_LevelData.Version to decide whether the group number is part of the record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tile {
    /// <summary>
    /// Corner indices 0 to 3; nothing in this class reads them.
    /// </summary>
    public const int TOP_LEFT = 0;
    public const int TOP_RIGHT = 1;
    public const int BOT_LEFT = 2;
    public const int BOT_RIGHT = 3;

    public int _spriteID;
    public float _x;
    public float _y;
    public float _z;
    public float _width;
    public float _height;
    /// <summary>
    /// Starts true so a new tile counts as changed; this class only ever sets it and never clears
    /// it.
    /// </summary>
    public bool hasChanged = true;

    /// <summary>
    /// Written to the stream only from VERSION_2 on; unlike the other fields it has no change
    /// tracking.
    /// </summary>
    public int group = 0;

    public Tile() {}

    public Tile(Tile m) {
        Set(m);
    }

    public int spriteID {
        get { return _spriteID; }
        set {
            // Assigning the current value does nothing, so repeated writes of the same id do not
            // mark the tile changed.
            if(value == _spriteID) return;
            _spriteID = value;
            hasChanged = true;
        }
    }

    public float x {
        get { return _x; }
        set {
            // Exact float comparison: a value that differs by any amount, however tiny, counts as
            // a change.
            if(value == _x) return;
            _x = value;
            hasChanged = true;
        }
    }

    public float y {
        get { return _y; }
        set {
            if(value == _y) return;
            _y = value;
            hasChanged = true;
        }
    }

    public float z {
        get { return _z; }
        set {
            if(value == _z) return;
            _z = value;
            hasChanged = true;
        }
    }

    public float width {
        get { return _width; }
        set {
            if(value == _width) return;
            _width = value;
            hasChanged = true;
        }
    }

    public float height {
        get { return _height; }
        set {
            if(value == _height) return;
            _height = value;
            hasChanged = true;
        }
    }

    /// <summary>
    /// Name to index lookup, filled once by the static constructor from spriteNames.
    /// </summary>
    static Dictionary<string, int> spriteCache;

    /// <summary>
    /// The position of each name in this array is its sprite id, so inserting or reordering entries
    /// changes the meaning of ids already saved in level files; new names belong at the end.
    /// </summary>
    static string[] spriteNames = {
        "A11", "B11", "C11", "D-A11", "D-B11", "D-C11", "D-D11", "D-E11", "D11", "E11",
        "A12", "B12", "C12", "D-A12", "D-B12", "D-C12", "D-D12", "D-E12", "D12", "E12",
        "A21", "B21", "C21", "D-A21", "D-B21", "D-C21", "D-D21", "D-E21", "D21", "E21",
        "A22", "B22", "C22", "D-A22", "D-B22", "D-C22", "D-D22", "D-E22", "D22", "E22",
        "artefact", "crate", "ennemi_vollant", "liquidLavaTop_mid", "pi_1", "block_down", "door_close", "finish",
        "p_1", "pi_2", "block_left", "door_open", "fireball", "p_2", "pi_3", "block_right", "ennemi_rectangle_rouge",
        "flagGreen", "p_3", "spikes", "block_up", "ennemi_square_bleue", "heart", "p_4", "springboardDown",
        "bubble_blast", "ennemi_square_jaune", "keyBlue", "pf_1", "switch_off", "checkpoint", "ennemi_square_rouge",
        "lava_1", "pf_2", "switch_on", "checkpoint_off", "ennemi_square_vert", "lava_2", "pf_3", "trap_close",
        "coinGold", "ennemi_triangle_fixe", "liquidLava", "pf_4", "trap_open", "ennemi_triangle_left",
        "ennemi_triangle_right", "ennemi_triangle_top", "ennemi_rectangle_rouge_hat", "pi_2_horz", "--cheat2--",
        "pi_1_left", "pi_1_right", "pi_1_top", "switch_off_left", "switch_off_right", "switch_off_top", "spr_tuto01",
        "spr_tuto02", "spr_tuto03", "spr_tuto04", "spr_tuto05", "spr_tuto06",

        "BGround", "D-BGround", "T1_BGround", "T1_A11", "T1_B11", "T1_C11", "T1_D11", "T1_E11", "T1_A12", "T1_B12",
        "T1_C12", "T1_D12", "T1_E12", "T1_A21", "T1_B21", "T1_C21", "T1_D21", "T1_E21", "T1_A22", "T1_B22", "T1_C22",
        "T1_D22", "T1_E22",

		"T2_BGround", "T2_A11", "T2_B11", "T2_C11", "T2_D11", "T2_E11", "T2_A12", "T2_B12", "T2_C12",
        "T2_D12", "T2_E12", "T2_A21", "T2_B21", "T2_C21", "T2_D21", "T2_E21", "T2_A22", "T2_B22", "T2_C22", "T2_D22",
        "T2_E22",

		"T3_BGround", "T3_A11", "T3_B11", "T3_C11", "T3_D11", "T3_E11", "T3_A12", "T3_B12", "T3_C12",
        "T3_D12", "T3_E12", "T3_A21", "T3_B21", "T3_C21", "T3_D21", "T3_E21", "T3_A22", "T3_B22", "T3_C22", "T3_D22",
        "T3_E22",

		"T4_BGround", "T4_A11", "T4_B11", "T4_C11", "T4_D11", "T4_E11", "T4_A12", "T4_B12", "T4_C12",
        "T4_D12", "T4_E12", "T4_A21", "T4_B21", "T4_C21", "T4_D21", "T4_E21", "T4_A22", "T4_B22", "T4_C22", "T4_D22",
        "T4_E22",

		"T5_BGround", "T5_A11", "T5_B11", "T5_C11", "T5_D11", "T5_E11", "T5_A12", "T5_B12", "T5_C12",
        "T5_D12", "T5_E12", "T5_A21", "T5_B21", "T5_C21", "T5_D21", "T5_E21", "T5_A22", "T5_B22", "T5_C22", "T5_D22",
        "T5_E22",
		
		"T6_BGround", "T6_A11", "T6_B11", "T6_C11", "T6_D11", "T6_E11", "T6_A12", "T6_B12", "T6_C12",
        "T6_D12", "T6_E12", "T6_A21", "T6_B21", "T6_C21", "T6_D21", "T6_E21", "T6_A22", "T6_B22", "T6_C22", "T6_D22",
        "T6_E22",
		
		"T7_BGround", "T7_A11", "T7_B11", "T7_C11", "T7_D11", "T7_E11", "T7_A12", "T7_B12", "T7_C12",
        "T7_D12", "T7_E12", "T7_A21", "T7_B21", "T7_C21", "T7_D21", "T7_E21", "T7_A22", "T7_B22", "T7_C22", "T7_D22",
        "T7_E22",

        "spr_tuto07"
	};

	/// <summary>
	/// Runs once before Tile is first used, building spriteCache so that spriteName lookups are
	/// dictionary hits rather than array scans.
	/// </summary>
	static Tile() {
		spriteCache = new Dictionary<string, int>();
		for (int i = 0; i < spriteNames.Length; i++) {
			var name = spriteNames[i];
			// On a duplicate name the first index wins and an error is logged; the later entry
			// stays reachable by id but not by name.
			if (spriteCache.ContainsKey(name)) {
				Debug.LogError("duplicate sprite " + name);
				continue;
			}
			spriteCache.Add(name, i);
		}
	}

    public string spriteName {
        get {
            // spriteID must lie within the array, otherwise the indexing throws.
            return spriteNames[spriteID];
        }
        set {
            // A null or empty name is ignored and spriteID stays as it was.
            if (value == null || value == string.Empty) {
                return;
            }

            int id;
            bool isValueSet = spriteCache.TryGetValue(value, out id);
            // An unknown name is likewise ignored without notice, leaving the previous sprite.
            if (!isValueSet) {
                return;
            }
            // Goes through the spriteID setter, so hasChanged is raised only if the id actually
            // differs.
            spriteID = id;
        }
    }

    public void Set(Tile m) {
        // A null source leaves this tile unchanged.
        if (m == null) {
            return;
        }

        // Each assignment goes through a property setter, so copying an identical tile does not
        // mark this one changed.
        this.spriteID = m.spriteID;
        this.x = m.x;
        this.y = m.y;
        this.z = m.z;
        this.width = m.width;
        this.height = m.height;
    }

    public void OnSave(RawWriter s) {
        s.WriteInt32(spriteID);
        s.WriteSingle(x);
        s.WriteSingle(y);
        s.WriteSingle(z);
        s.WriteSingle(width);
        s.WriteSingle(height);
        // Records written under an older version carry no group field, so writer and reader must
        // run under the same BBA_LevelData.Version or every later value in the stream shifts.
        if (BBA_LevelData.Version >= BBA_LevelData.VERSION_2) {
            s.WriteInt32(group);
        }
    }

    public void OnLoad(RawReader s) {
        // Reads in the exact order OnSave writes: id, x, y, z, width, height, then group.
        spriteID = s.ReadInt32();
        x = s.ReadSingle();
        y = s.ReadSingle();
        z = s.ReadSingle();
        width = s.ReadSingle();
        height = s.ReadSingle();
        if (BBA_LevelData.Version >= BBA_LevelData.VERSION_2) {
            group = s.ReadInt32();
        }
    }
}
