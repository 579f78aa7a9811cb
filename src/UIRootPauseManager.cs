/*
 * Fills the pause screen's level label with the one-based pack and level, e.g. "2-3", and exposes
 * the latest awakened instance.
 */
using MM.Managers;
using UnityEngine;

public class UIRootPauseManager : MonoBehaviour
{
	public UILabel labelLevel;

	[SerializeField]
	private static UIRootPauseManager instance = null;

	public static UIRootPauseManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		labelLevel.text = TextManager.GetText("res_level").Replace("%1s", VarsManager.Instance.CURRENT_PACK + 1 + "-" + (VarsManager.Instance.CURRENT_LEVEL + 1));
	}
}
