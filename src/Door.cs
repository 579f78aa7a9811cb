using UnityEngine;
using MM.Utils;

/// <summary>
/// A door or trapdoor driven by a switch: open it shows its open sprite and lets the hero through.
/// </summary>
public class Door : MonoBehaviourSwitchActivable
{
	public Sprite open;
	public Sprite close;

	// Game time of the last opening and closing of any door; GameManager clears them per level.
	public static float lastTimeOpenDoor;
	public static float lastTimeCloseDoor;

	bool isOpen;

	override public void onPushSwitchButton()
	{
		show(!isOpen);
	}

	override public void reset()
	{
		show(false);
	}

	void show(bool o)
	{
		isOpen = o;
		GetComponent<SpriteRenderer>().sprite = o ? open : close;
		GetComponent<Collider2D>().enabled = !o;
		if (o)
			lastTimeOpenDoor = Timer.getTime();
		else
			lastTimeCloseDoor = Timer.getTime();
	}
}
