/*
 * Builds the level-selection screen: twenty level entries in one grid and, when there are several
 * packs, one indicator dot per pack in another grid. The arrows step CURRENT_PACK left or right.
 * Each step fades every entry out, calls refresh while they are invisible, and fades them back in.
 * refresh finds entries and dots by child index, so it relies on the order Start created them in.
 */
using MM.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRootLevelSelectionManager : MonoBehaviour
{
	public MenuLevel prefabLevel;

	public UIGrid gridLevel;

	public PuceSelection puce;

	public UIGrid gridPuce;

	public UILabel labelWorld;

	public GameObject btnLeft;

	public GameObject btnRight;

	public List<MenuLevel> menuLevels;

	public bool started;

	[SerializeField]
	private static UIRootLevelSelectionManager instance = null;

	public static UIRootLevelSelectionManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		// A second instance destroys itself and its object, keeping the first one as Instance.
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

	private void Start()
	{
		// Twenty entries per pack, created once; refresh reuses the same twenty children for every
		// pack.
		for (int i = 0; i < 20; i++)
		{
			MenuLevel menuLevel = Instantiate(prefabLevel);
			menuLevel.transform.parent = gridLevel.transform;
			menuLevel.transform.localScale = Vector3.one;
			menuLevel.transform.localPosition = Vector3.zero;
			menuLevel.set(i);
			menuLevels.Add(menuLevel);
		}
		gridLevel.repositionNow = true;
		gridLevel.Reposition();
		// Dots exist only when PACKS > 1; the arrow handlers can change the pack only in that
		// case, so refresh always finds its dots.
		if (VarsManager.Instance.PACKS > 1)
		{
			for (int j = 0; j < VarsManager.Instance.PACKS; j++)
			{
				PuceSelection newPuce = Instantiate(puce);
				newPuce.transform.parent = gridPuce.transform;
				newPuce.transform.localScale = Vector3.one;
				newPuce.set(j == VarsManager.Instance.CURRENT_PACK);
			}
			gridPuce.repositionNow = true;
			gridPuce.Reposition();
		}
		labelWorld.text = TextManager.GetText("res_world").Replace("%1s", string.Empty + (VarsManager.Instance.CURRENT_PACK + 1));
		// Arrows hide at the ends, e.g. with PACKS 3, pack 0 shows only the right arrow and pack 2
		// only the left.
		btnLeft.gameObject.SetActive(VarsManager.Instance.CURRENT_PACK != 0);
		btnRight.gameObject.SetActive(VarsManager.Instance.CURRENT_PACK != VarsManager.Instance.PACKS - 1);
		started = true;
	}

	public void clickRight()
	{
		if (VarsManager.Instance.CURRENT_PACK < VarsManager.Instance.PACKS - 1)
		{
			VarsManager.Instance.CURRENT_PACK++;
			// Started by name; a click during a running fade starts a second fade alongside it.
			StartCoroutine("fadeMenulevels");
		}
	}

	public void clickLeft()
	{
		if (VarsManager.Instance.CURRENT_PACK > 0)
		{
			VarsManager.Instance.CURRENT_PACK--;
			StartCoroutine("fadeMenulevels");
		}
	}

	public IEnumerator fadeMenulevels()
	{
		float f = 1f;
		// At 5 alpha units per second each half lasts about 0.2 s; the last frame can push f
		// slightly below 0 or above 1.
		while (f > 0f)
		{
			yield return false;
			f -= Time.deltaTime * 5f;
			foreach (MenuLevel m in menuLevels)
			{
				m.label.color = new Color(1f, 1f, 1f, f);
				m.sprite.color = new Color(1f, 1f, 1f, f);
			}
		}
		// The entries are rebuilt while fully transparent, so the switch to the new pack is not
		// seen.
		refresh();
		f = 0f;
		while (f < 1f)
		{
			yield return false;
			f += Time.deltaTime * 5f;
			foreach (MenuLevel m2 in menuLevels)
			{
				m2.label.color = new Color(1f, 1f, 1f, f);
				m2.sprite.color = new Color(1f, 1f, 1f, f);
			}
		}
	}

	public void refresh()
	{
		for (int j = 0; j < VarsManager.Instance.PACKS; j++)
		{
			gridPuce.transform.GetChild(j).GetComponent<PuceSelection>().set(j == VarsManager.Instance.CURRENT_PACK);
		}
		for (int i = 0; i < 20; i++)
		{
			gridLevel.transform.GetChild(i).GetComponent<MenuLevel>().set(i);
		}
		labelWorld.text = TextManager.GetText("res_world").Replace("%1s", string.Empty + (VarsManager.Instance.CURRENT_PACK + 1));
		btnLeft.gameObject.SetActive(VarsManager.Instance.CURRENT_PACK != 0);
		btnRight.gameObject.SetActive(VarsManager.Instance.CURRENT_PACK != VarsManager.Instance.PACKS - 1);
	}
}
