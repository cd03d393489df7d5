// Stand-in for the engine's coroutines: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitUntil, CustomYieldInstruction,
// Coroutine, AsyncOperation, and the scheduler that resumes them (next frame, after game time, when done, at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Yielded, it runs as a nested routine that waits a frame at a time while keepWaiting.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal int m_NotBefore;              // earliest frame it may resume
		internal double m_Until = -1;          // game time it waits for (WaitForSeconds)
		internal bool m_EndOfFrame;
		internal Func<bool> m_Ready;           // WWW / AsyncOperation
		internal Coroutine m_WaitingOn;        // nested routine or yielded Coroutine
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		internal static bool s_InEndOfFrame;

		internal static void Clear() { s_Running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy || !owner.gameObject.IsLive) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Running.ToArray()) {
				if (co.m_Owner == (object)owner && !co.m_Done && match(co)) Finish(co, false);
			}
		}

		static void Finish(Coroutine co, bool resumeWaiters)
		{
			co.m_Done = true;
			s_Running.Remove(co);
			if (!resumeWaiters) return;
			foreach (Coroutine w in s_Running.ToArray()) {
				if (w.m_WaitingOn == co && !w.m_Done) { w.m_WaitingOn = null; Advance(w); }
			}
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (true) {
				if (co.m_Done) return;
				if (!Object.Alive(co.m_Owner)) { Finish(co, false); return; }
				bool more;
				try {
					more = co.m_Routine.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Finish(co, true);
					return;
				}
				if (co.m_Done) return;
				if (!more) { Finish(co, true); return; }
				object y = co.m_Routine.Current;
				co.m_NotBefore = Time.frameCount + 1;
				co.m_Until = -1;
				co.m_EndOfFrame = false;
				co.m_Ready = null;
				co.m_WaitingOn = null;
				if (y is WaitForSeconds) co.m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				else if (y is WaitForEndOfFrame) { co.m_EndOfFrame = true; if (s_InEndOfFrame) co.m_NotBefore = Time.frameCount + 1; else co.m_NotBefore = Time.frameCount; }
				else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; co.m_Ready = () => op.isDone; }
				else if (y is WWW) { WWW www = (WWW)y; co.m_Ready = () => www.isDone; }
				else if (y is Coroutine) {
					Coroutine other = (Coroutine)y;
					if (other.m_Done) continue;
					co.m_WaitingOn = other;
				} else if (y is IEnumerator) {
					Coroutine child = Start(co.m_Owner, (IEnumerator)y, null);
					if (child == null || child.m_Done) continue;
					co.m_WaitingOn = child;
				}
				return;
			}
		}

		/// <summary>Resumes every routine whose wait is over (the phase after Update, or the end of the frame).</summary>
		internal static void Resume(bool endOfFrame)
		{
			s_InEndOfFrame = endOfFrame;
			try {
				foreach (Coroutine co in s_Running.ToArray()) {
					if (co.m_Done || co.m_EndOfFrame != endOfFrame || co.m_WaitingOn != null || co.m_NotBefore > Time.frameCount) continue;
					if (co.m_Until >= 0 && Time.s_Time + 1e-6 < co.m_Until) continue;
					if (co.m_Ready != null && !co.m_Ready()) continue;
					Advance(co);
				}
			} finally {
				s_InEndOfFrame = false;
			}
		}
	}
}
