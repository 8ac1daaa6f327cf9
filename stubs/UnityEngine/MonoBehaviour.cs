// Stand-in for the Unity engine's MonoBehaviour: Invoke timers and coroutines, run by Engine's
// frame loop (yield null, WaitForSeconds, WaitForEndOfFrame, nested IEnumerators).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool atEndOfFrame;
		internal float resumeTime;
		internal int resumeFrame;

		/// <summary>Runs until the next wait; false once the coroutine has ended.</summary>
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				atEndOfFrame = y is WaitForEndOfFrame;
				resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
				resumeFrame = Time.frameCount + 1;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Messages.Call(this, methodName, null) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = this, methodName = methodName };
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this && co.methodName == methodName) co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}
	}
}
