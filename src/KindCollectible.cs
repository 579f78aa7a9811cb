/// <summary>
/// Enumeration that contains all the possible collectibles kinds.
/// </summary>
public enum KindCollectible
{
	/// <summary>
	/// Only Life is numbered; the rest count up, Ammo 1 to Hat 4.
	/// </summary>
	Life = 0,
	Ammo,
	Coin,
	Key,
	Hat
}
