//collision locations
public enum KindCollision
{
	/// <summary>
	/// Values count up from 0: Bas 1, Gauche 2, Droite 3.
	/// </summary>
	Haut = 0,
	Bas,
	Gauche,
	Droite
}
