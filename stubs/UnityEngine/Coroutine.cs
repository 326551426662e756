// Stand-in for Unity's Coroutine: a running IEnumerator of a MonoBehaviour, stepped by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float resumeAt;
		Coroutine waitFor;
		internal bool endOfFrame, done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		/// <summary>True when the coroutine can go on now (its wait is over).</summary>
		internal bool Ready(bool atEndOfFrame) =>
			!done && endOfFrame == atEndOfFrame && Time.time >= resumeAt - 1e-4f && (waitFor == null || waitFor.done);

		/// <summary>Runs the coroutine up to its next yield; nested IEnumerators run inside it.</summary>
		internal void Advance()
		{
			endOfFrame = false;
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				switch (top.Current)
				{
					case IEnumerator nested: stack.Push(nested); continue;
					case WaitForSeconds w: resumeAt = Time.time + w.seconds; return;
					case WaitForEndOfFrame _: endOfFrame = true; return;
					case Coroutine c: waitFor = c; return;
					default: resumeAt = Time.time + Engine.FrameTime / 2; return;
				}
			}
			done = true;
		}
	}
}
