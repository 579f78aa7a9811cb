//type of colliders
public enum KindCollider
{
	/// <summary>
	/// Mur is 1 and Lave 2; inserting a member shifts later values.
	/// </summary>
	Plateforme = 0,
	Mur,
	Lave
}
