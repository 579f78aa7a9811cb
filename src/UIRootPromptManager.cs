/*
 * Holds a prompt object behind a single static instance; any duplicate created later destroys
 * itself and its GameObject on Awake.
 */
using UnityEngine;

public class UIRootPromptManager : MonoBehaviour
{
	public GameObject prompt;

	[SerializeField]
	private static UIRootPromptManager instance = null;

	public static UIRootPromptManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
	}

	public void show(string message)
	{
	}
}
