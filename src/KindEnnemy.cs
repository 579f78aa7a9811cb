//enemies' natures
public enum KindEnnemy
{
	/// <summary>
	/// Square is 1 through Pierre 4; order fixes each number.
	/// </summary>
	Triangle = 0, 
	Square,
	Rectangle,
	Vollant,
	Pierre,
	Static
}
