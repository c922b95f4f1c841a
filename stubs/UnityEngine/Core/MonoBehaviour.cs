// Stand-in for the Unity engine (4.x): MonoBehaviour (coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield now; the frame resumes it as its yields say.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			foreach (var m in Messages.Find(GetType(), methodName))
			{
				if (m.GetParameters().Length != 0 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					continue;
				var routine = (IEnumerator)Messages.Invoke(this, m, null);
				return routine == null ? null : Coroutines.Start(this, routine, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		// Stops only the coroutines started by that name, as the engine does.
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		// Nothing here schedules an Invoke (the game calls none), so there is none to cancel.
		public void CancelInvoke() { }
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
		internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, Inner, Async }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal Wait wait;
		internal int yieldFrame;
		internal float until;
		internal AsyncOperation operation;
		internal List<Coroutine> waiters;

		internal Coroutine() { }
	}

	// The running coroutines, stepped by the frame.
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner.destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '"
					+ (owner.gameObject != null ? owner.gameObject.name : owner.GetType().Name) + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Step(co);
			return co;
		}

		// Resumes a coroutine to its next yield and records what it waits for.
		public static void Step(Coroutine co)
		{
			if (co.finished)
				return;
			co.wait = Coroutine.Wait.Running;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Messages.LogException(e);
				more = false;
			}
			if (co.finished)
				return;
			if (!more)
			{
				Finish(co);
				return;
			}
			co.yieldFrame = Time.frameCount;
			object y = co.routine.Current;
			if (y is WaitForSeconds)
			{
				co.wait = Coroutine.Wait.Seconds;
				co.until = Time.time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
				co.wait = Coroutine.Wait.EndOfFrame;
			else if (y is AsyncOperation)
			{
				co.wait = Coroutine.Wait.Async;
				co.operation = (AsyncOperation)y;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				var inner = y as Coroutine ?? Start(co.owner, (IEnumerator)y, null);
				if (inner == null || inner.finished)
					co.wait = Coroutine.Wait.NextFrame;
				else
				{
					co.wait = Coroutine.Wait.Inner;
					(inner.waiters ?? (inner.waiters = new List<Coroutine>())).Add(co);
				}
			}
			else
				co.wait = Coroutine.Wait.NextFrame;
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			if (co.waiters == null)
				return;
			foreach (var w in co.waiters)
				if (!w.finished && w.wait == Coroutine.Wait.Inner)
					Step(w);
		}

		public static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in running)
			{
				if (co.finished || !ReferenceEquals(co.owner, owner) || !match(co))
					continue;
				co.finished = true;
				if (co.waiters != null)
					foreach (var w in co.waiters)
						if (!w.finished && w.wait == Coroutine.Wait.Inner)
						{
							w.wait = Coroutine.Wait.NextFrame;
							w.yieldFrame = Time.frameCount;
						}
			}
		}

		// The frame's coroutine pass (after Update): those waiting a frame, for seconds or for a load.
		public static void RunFrame()
		{
			int frame = Time.frameCount;
			for (int i = 0, n = running.Count; i < n; i++)
			{
				var co = running[i];
				if (co.finished || co.yieldFrame >= frame)
					continue;
				switch (co.wait)
				{
					case Coroutine.Wait.NextFrame:
						Step(co);
						break;
					case Coroutine.Wait.Seconds:
						if (Time.time >= co.until)
							Step(co);
						break;
					case Coroutine.Wait.Async:
						if (co.operation.isDone)
							Step(co);
						break;
				}
			}
		}

		public static void RunEndOfFrame()
		{
			for (int i = 0, n = running.Count; i < n; i++)
			{
				var co = running[i];
				if (!co.finished && co.wait == Coroutine.Wait.EndOfFrame)
					Step(co);
			}
		}

		public static void Compact()
		{
			running.RemoveAll(c => c.finished);
		}

		public static void Clear()
		{
			foreach (var co in running)
				co.finished = true;
			running.Clear();
		}
	}
}
