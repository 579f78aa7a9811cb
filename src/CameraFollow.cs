using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the main camera on the hero inside the level and publishes the visible area, which the
/// level objects read to skip their work off screen.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instance;

	public float rangeMinX;
	public float rangeMaxX;
	public float rangeMinY;
	public float rangeMaxY;

	// Full-screen overlay darkened on a lost heart, and the fireworks of a newly unlocked pack.
	public SpriteRenderer fadeOverlay;
	public float fadeDuration = 0.5f;
	public ParticleSystem fireworks;

	Camera cam;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
		updateRange();
	}

	void LateUpdate()
	{
		if (PlayerControl.instance != null && GameManager.instance != null)
		{
			// The view stays inside the level, 0 to LEVELWIDTH+1 by 0 to LEVELHEIGHT+1.
			float hh = cam.orthographicSize, hw = hh * cam.aspect;
			Vector3 hero = PlayerControl.instance.transform.position;
			transform.position = new Vector3(
				Mathf.Clamp(hero.x, hw, Mathf.Max(hw, GameManager.instance.LEVELWIDTH + 1 - hw)),
				Mathf.Clamp(hero.y, hh, Mathf.Max(hh, GameManager.instance.LEVELHEIGHT + 1 - hh)),
				transform.position.z);
		}
		updateRange();
	}

	void updateRange()
	{
		float hh = cam.orthographicSize, hw = hh * cam.aspect;
		Vector3 p = transform.position;
		rangeMinX = p.x - hw;
		rangeMaxX = p.x + hw;
		rangeMinY = p.y - hh;
		rangeMaxY = p.y + hh;
	}

	/// <summary>
	/// Whether the point lies in the visible area widened by one unit plus dx and dy.
	/// </summary>
	public bool isInRangePlusUn(Vector3 position, float dx, float dy)
	{
		return position.x >= rangeMinX - 1 - dx && position.x <= rangeMaxX + 1 + dx
			&& position.y >= rangeMinY - 1 - dy && position.y <= rangeMaxY + 1 + dy;
	}

	public bool isInCameraRange(Collider2D c)
	{
		Bounds b = c.bounds;
		return b.max.x >= rangeMinX && b.min.x <= rangeMaxX && b.max.y >= rangeMinY && b.min.y <= rangeMaxY;
	}

	public void fade()
	{
		if (fadeOverlay == null)
			return;
		StopCoroutine("fadeAnim");
		StartCoroutine("fadeAnim");
	}

	IEnumerator fadeAnim()
	{
		// The overlay's alpha rises to 1 over the first half and falls back to 0 over the second.
		fadeOverlay.enabled = true;
		for (float t = 0; t < fadeDuration; t += Time.deltaTime)
		{
			setFadeAlpha(1 - Mathf.Abs(2 * t / fadeDuration - 1));
			yield return null;
		}
		setFadeAlpha(0);
		fadeOverlay.enabled = false;
	}

	void setFadeAlpha(float a)
	{
		Color c = fadeOverlay.color;
		c.a = a;
		fadeOverlay.color = c;
	}

	public void showFireWorks()
	{
		if (fireworks == null)
			return;
		fireworks.gameObject.SetActive(true);
		fireworks.Play();
	}
}
