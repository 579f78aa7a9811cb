/*
 * Holds a sound ID with a min and max radius; saving writes the ID, then the two radii as floats
 * unless the ID is NO_SOUND.
 */
using UnityEngine;

public class Soundable
{
	public const int NO_SOUND = 0;
	public const int LAVA = 1;
	public const int SECRET = 2;

	public int soundID;
	public float minRadius;
	public float maxRadius;

	public Soundable ()
	{
		soundID = NO_SOUND;
	}

	public Soundable(Soundable s)
	{
		Set(s);
	}

	public void Set(Soundable s)
	{
		soundID = s.soundID;
		minRadius = s.minRadius;
		maxRadius = s.maxRadius;
	}
	
	public void OnSave(RawWriter s)
	{
		s.WriteInt32(soundID);
		if (soundID == NO_SOUND) {
			return;
		}
		s.WriteSingle(minRadius);
		s.WriteSingle(maxRadius);
	}
	
	
	public void OnLoad(RawReader s)
	{
		soundID = s.ReadInt32();
		// When NO_SOUND is read, both radii keep their earlier values.
		if (soundID == NO_SOUND) {
			return;
		}
		minRadius = s.ReadSingle();
		maxRadius = s.ReadSingle();
	}	
}
