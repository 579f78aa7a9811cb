/*
 * Holds an activation flag with an integer offset; saving writes the flag as an int, then the
 * offset only when the flag is set.
 */
using UnityEngine;

public class Activable {
	public bool isActivable;
	public int dx;
	public int dy;

	public Activable ()
	{
		isActivable = false;
	}

	public Activable(Activable m)
	{
		Set(m);
	}

	public void Set(Activable m)
	{
		isActivable = m.isActivable;
		dx = m.dx;
		dy = m.dy;
	}

	public void OnSave(RawWriter s)
	{
		s.WriteInt32(isActivable? 1 : 0);
		if (!isActivable) {
			return;
		}
		s.WriteInt32(dx);
		s.WriteInt32(dy);
	}
	
	
	public void OnLoad(RawReader s)
	{
		isActivable = (s.ReadInt32() != 0);
		// When false, dx and dy keep whatever values they already had.
		if (!isActivable) {
			return;
		}
		dx = s.ReadInt32();
		dy = s.ReadInt32();
	}
}
