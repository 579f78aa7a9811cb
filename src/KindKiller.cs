//objects that may hurt the player

public enum  KindKiller{

	/// <summary>
	/// Pic is 1, Lave 2, FireBall 3; order sets each value.
	/// </summary>
	Ennemi = 0,
	Pic,
	Lave,
	FireBall
}
