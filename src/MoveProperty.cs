/*
 * Describes how a level element moves and tracks its timing: a mode, a range from moveFrom to
 * moveTo, a wait at each end, circle radii and a speed, plus a timer. The copy constructor takes
 * the settings with a fresh timer. Each physics step, testPause turns the paused request into
 * timer state, deferring a stop to the end of the current cycle through llswapat. The bound
 * methods give the extent of the motion for each mode. The Info classes are serializable level
 * records, each carrying its own motion settings.
 */
using System;
using UnityEngine;
using MM.Utils;

[Serializable]
public class MoveProperty{
	
	//Mode de mouvement
	public ModeMove mode;
	
	//Hauteur Mini du mouvement
	public float moveFrom;
	
	//Hauteur Maxi du mouvement
	public float moveTo;
	
	//Temps d'attente en haut ou en bas
	public int timeWait;
	
	//Rayon du mouvement circulaire
	public float radiusX;
	public float radiusY;
	
	//Vitesse du mouvement
	public float speed;

	public ELLEDEX.Utils.Timer time;
	public bool paused;
	/// <summary>
	/// Timer time at which a requested pause takes effect; 0 means none is scheduled, and reset
	/// sets -1 so the next testPause clears it.
	/// </summary>
	public float llswapat;
	public float totalTime;
	public float debug_time;
	public float debug_gtime;

	public MoveProperty() {
		time = new ELLEDEX.Utils.Timer ();
		llswapat = 0;
	}

	/// <summary>
	/// Copies settings only, so the timer and stop marker start fresh, and a paused source gives a
	/// paused timer. A null source leaves every setting at its default.
	/// </summary>
	public MoveProperty(MoveProperty m) {
		time =  new ELLEDEX.Utils.Timer ();
		llswapat = 0f;
		if (m != null) {
			mode = m.mode;
			moveFrom = m.moveFrom;
			moveTo = m.moveTo;
			timeWait = m.timeWait;
			radiusX = m.radiusX;
			radiusY = m.radiusY;
			speed = m.speed;
			paused = m.paused;
			if (paused) {
				time.Pause ();
			}
		}
	}

	/// <summary>
	/// Length of one out-and-back cycle in timer seconds; moveFrom 0, moveTo 4, timeWait 2 and
	/// speed 2 give 2*(4+2)/2 = 6.
	/// </summary>
	public float time_move{
		get {
			return 2 * (Mathf.Abs(moveFrom-moveTo)+timeWait)/speed;
		}
	}

	public float time_pause{
		get {
			return timeWait/speed;
		}
	}

	public void reset(){
		time.Reset ();
		// Pausing at once here, with llswapat -1, lets the next testPause pass its third branch
		// and reset the marker to 0.
		if (!time.Paused && paused) {
			llswapat = -1;
			time.Pause ();
		}
	}

	public void testPause(){
		debug_time = time.time;
		debug_gtime = Timer.getTime ();
		totalTime = time_move;
		// A pause requested while running is scheduled for the next multiple of time_move; at time
		// 7 with time_move 6 that is 7+6-1 = 12, or 12 minus time_pause when moveFrom is 0.
		if (!time.Paused && paused && llswapat == 0) {
			if (moveFrom == 0) {
				llswapat = time.time + time_move - time_pause - time.time % time_move;
			} else {
				llswapat = time.time + time_move - time.time % time_move;
			}
		} else if (time.Paused && !paused && !Timer.paused) {
			time.Reset();
			time.Unpause ();
			if (moveTo == 0) {
				time.time = time_pause;
			}
		} else if (paused && time.time > llswapat && llswapat!=0) {
			time.Pause ();
			llswapat = 0;
		}
	}

	/// <summary>
	/// Each axis is set only by the mode that moves along it; any other mode leaves zero.
	/// </summary>
	public Vector2 getBoundDownLeft(){
		Vector2 res = Vector2.zero;
		if (mode == ModeMove.Horizontal) {
			res.x = Mathf.Min (moveFrom, moveTo);
		}
		if (mode == ModeMove.Vertical) {
			res.y = Mathf.Min (moveFrom, moveTo);
		}
		if (mode == ModeMove.Circle) {
			res.x = - radiusX;
		}
		if (mode == ModeMove.Circle) {
			res.y = - radiusY;
		}
		return res;
	}
	
	public Vector2 getBoundUpRight(){
		Vector2 res= Vector2.zero;
		if (mode == ModeMove.Horizontal) {
			res.x = Mathf.Max (moveFrom, moveTo);
		}
		if (mode == ModeMove.Vertical) {
			res.y = Mathf.Max (moveFrom, moveTo);
		}
		if (mode == ModeMove.Circle) {
			res.x = radiusX;
		}
		if (mode == ModeMove.Circle) {
			res.y = radiusY;
		}
		return res;
	}
}



[Serializable]
public class InfoTiles {

	public Sprite s;
	
	public float x;
	public float y;
	public float z;
	public float w=1;
	public float h=1;
	
	public int group;
	public const int VISIBLE_QUAND_PAS_JOUEUR = 2;
	public const int LAVE = 1;

	public int flag;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoTerrainColliders {
	
	public float startX;
	public float startY;
	public float endX;
	public float endY;
	
	public MoveProperty movingProperty;

	public KindCollider kind;
}

[Serializable]
public class InfoCoins {

	public float x;
	public float y;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoCoeur {

	public float x;
	public float y;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoCle{
	
	public float x;
	public float y;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoArtefact{
	
	public float x;
	public float y;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoFireBall{
	public float x;
	public float y;
	public Sprite s;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoPorte{
	
	public float x;
	public float y;
	public Sprite s_open;
	public Sprite s_close;

	public MoveProperty movingProperty;

	public bool is_trape = false;
}

public abstract class MurPosition{
	public const int AU_SOL = 0;
	public const int AU_PLAFOND = 1;
	public const int SUR_MUR_GAUCHE = 2;
	public const int SUR_MUR_DROIT = 3;
} 

[Serializable]
public class InfoEnnemy{

	public const int SQUARE_RED = 0;
	public const int SQUARE_GREEN = 1;
	public const int SQUARE_YELLOW = 2;
	public const int SQUARE_BLUE = 3;
	public KindEnnemy t;
	public int subKindEnnemy;

	public float x;
	public float y;
	
	public MoveProperty movingProperty1;
	public MoveProperty movingProperty2;
	public int life;
	public int chapeauID;
	
}

[Serializable]
public class InfoPic{

	public float x;
	public float y;
	
	public float tempsReplie;
	public float tempsAnimSort;
	public float tempsDangereux;
	public float tempsAnimRentre;
	public float tempsDecalage;

	public Vector3 expand;

	public Sprite s;
	public Sprite s2;

	public MoveProperty movingProperty;
}

[Serializable]
public class InfoFriable {
	public InfoTerrainColliders collider;
	public System.Collections.Generic.List<InfoTiles> tiles;
}
