//type of movement
public enum ModeMove
{
	/// <summary>
	/// None is 0, so an unassigned ModeMove field reads None.
	/// </summary>
	None = 0, 
	Horizontal, 
	Vertical, 
	Circle
}
