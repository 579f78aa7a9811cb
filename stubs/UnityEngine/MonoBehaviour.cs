// Stand-in for Unity's MonoBehaviour and coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame):
// messages found by name, coroutines resumed by the frame loop of Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Begin(routine, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// This stub stops coroutines only by method name or all at once, while Unity can also stop
		/// one given its IEnumerator or its Coroutine.
		/// </summary>
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready(bool atEndOfFrame)
		{
			if (done || endOfFrame != atEndOfFrame) return false;
			if (waitFor != null) return waitFor.done;
			return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
		}

		/// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
		internal void Step()
		{
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Engine.Report(e); Stop(); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				waitFor = null;
				endOfFrame = false;
				resumeTime = 0f;
				resumeFrame = Time.frameCount + 1;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) { resumeTime = Time.time + w.seconds; resumeFrame = Time.frameCount; }
				else if (y is WaitForEndOfFrame) { endOfFrame = true; resumeFrame = Time.frameCount; }
				else if (y is Coroutine c) waitFor = c;
				else if (y is AsyncOperation op) waitFor = op.isDone ? null : op.waiter;
				return;
			}
		}
	}
}
