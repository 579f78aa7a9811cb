// Stand-in for NGUI's UITweener, TweenPosition, TweenScale and TweenAlpha: linear tweens advanced in Update by game time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float delay, duration = 1f;
	float factor, direction = 1f, startTime;
	bool started;

	// Applies the value at f (0 = from, 1 = to).
	protected abstract void Sample(float f);

	void Update()
	{
		if (!started) { started = true; startTime = Time.time + delay; }
		if (Time.time < startTime) return;
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
		if (style == Style.Loop && (factor > 1f || factor < 0f)) factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		bool done = style == Style.Once && (factor >= 1f && direction > 0f || factor <= 0f && direction < 0f);
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (done) enabled = false; // a finished Once tween switches itself off
	}

	// Back to the start of the current direction, with the delay to wait again.
	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor);
	}

	public void Play(bool forward) { direction = forward ? 1f : -1f; enabled = true; }
	public void PlayForward() { Play(true); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

// Sets the alpha of the object's widget, or else of its panel.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		float a = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}
