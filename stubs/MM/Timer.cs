// Stand-in for the maker's MM.Utils.Timer (and ELLEDEX.Utils.Timer): the game clock over Time.time that pauses, and timers on it.
using System;
using UnityEngine;

namespace MM.Utils
{
	[Serializable]
	public class Timer
	{
		// Game clock: Time.time minus the time spent paused; frozen while paused.
		static float offset, pausedAt;
		public static bool paused { get; private set; }

		public static float getTime() => (paused ? pausedAt : Time.time) - offset;
		public static void pause() { if (!paused) { pausedAt = Time.time; paused = true; } }
		public static void unpause() { if (paused) { offset += Time.time - pausedAt; paused = false; } }
		internal static void EngineReset() { offset = pausedAt = 0f; paused = false; }

		// Instance: game-clock time since Reset, not counting the time this timer was paused.
		[SerializeField] float start, frozen;
		[SerializeField] bool isPaused;

		public Timer() { start = getTime(); }

		public bool Paused => isPaused;
		public float time
		{
			get => isPaused ? frozen : getTime() - start;
			set { if (isPaused) frozen = value; else start = getTime() - value; }
		}
		public void Pause() { if (!isPaused) { frozen = time; isPaused = true; } }
		public void Unpause() { if (isPaused) { float t = frozen; isPaused = false; time = t; } }
		public void Reset() => time = 0f;
		public void Reset(bool paused) { isPaused = paused; time = 0f; }
	}

	public static class Easing
	{
		public static float easeOutCirc(float t) { t -= 1f; return Mathf.Sqrt(1f - t * t); }
		public static float easeInOutCubic(float t) => t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
	}

	public static class VectorExtensions
	{
		public static Vector2 XY(this Vector3 v) => new Vector2(v.x, v.y);
	}
}

namespace ELLEDEX.Utils
{
	[Serializable]
	public class Timer : MM.Utils.Timer { }
}
