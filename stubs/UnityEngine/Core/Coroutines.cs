// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitFor*, AsyncOperation): coroutines resumed by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_owner;
		internal string m_methodName;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal int m_yieldFrame;
		internal double m_resumeTime;
		internal bool m_endOfFrame;
		internal Coroutine m_waitCoroutine;
		internal AsyncOperation m_waitOperation;
	}

	// A scene load in progress (SceneManager.LoadSceneAsync) or another asynchronous request.
	public class AsyncOperation : YieldInstruction {
		internal float m_progress;
		internal bool m_isDone;
		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// A handler added after Complete is never called in this stub; Unity calls it at once when
		/// the operation is already done.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Complete() {
			m_progress = 1f;
			m_isDone = true;
			if (completed != null) {
				try { completed(this); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	internal static class Coroutines {
		static List<Coroutine> s_running = new List<Coroutine>();

		internal static void Reset() { s_running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (owner == null || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_methodName = methodName };
			co.m_stack.Push(routine);
			s_running.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine until its next yield and records what it waits for.
		static void Advance(Coroutine co) {
			co.m_waitCoroutine = null;
			co.m_waitOperation = null;
			co.m_endOfFrame = false;
			co.m_resumeTime = 0;
			while (!co.m_done) {
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_done) return;
				if (!moved) {
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				co.m_yieldFrame = Time.frameCount;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.m_resumeTime = Time.s_time + w.m_seconds;
				else if (y is WaitForEndOfFrame) co.m_endOfFrame = true;
				else if (y is Coroutine c) co.m_waitCoroutine = c;
				else if (y is AsyncOperation op) co.m_waitOperation = op;
				return;
			}
		}

		static void Finish(Coroutine co) {
			co.m_done = true;
			s_running.Remove(co);
		}

		static bool Ready(Coroutine co) {
			if (co.m_done || co.m_endOfFrame || Time.frameCount <= co.m_yieldFrame) return false;
			if (Object.IsNull(co.m_owner) || !co.m_owner.gameObject.activeInHierarchy) return false;
			if (co.m_waitCoroutine != null) return co.m_waitCoroutine.m_done;
			if (co.m_waitOperation != null) return co.m_waitOperation.isDone;
			return Time.s_time + 1e-6 >= co.m_resumeTime;
		}

		// Called by the player loop after Update: coroutines waiting for a frame, seconds, another coroutine or an operation.
		internal static void ResumeFrame() {
			foreach (Coroutine co in s_running.ToArray()) if (Ready(co)) Advance(co);
		}

		// Called by the player loop after OnGUI: coroutines waiting for the end of the frame.
		internal static void ResumeEndOfFrame() {
			foreach (Coroutine co in s_running.ToArray())
				if (!co.m_done && co.m_endOfFrame && !Object.IsNull(co.m_owner)) Advance(co);
		}

		internal static void Stop(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in s_running.ToArray())
				if (ReferenceEquals(co.m_owner, owner) && methodName != null && co.m_methodName == methodName) Finish(co);
		}
		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine co in s_running.ToArray()) if (ReferenceEquals(co.m_owner, owner)) Finish(co);
		}
		internal static void StopObject(GameObject go) {
			foreach (Coroutine co in s_running.ToArray()) if (ReferenceEquals(co.m_owner.m_gameObject, go)) Finish(co);
		}
	}

	// MonoBehaviour.Invoke: a method called by name after a delay of simulated time.
	internal static class Invokes {
		class Entry { public MonoBehaviour owner; public string method; public double due; }
		static List<Entry> s_entries = new List<Entry>();

		internal static void Reset() { s_entries.Clear(); }
		internal static void Add(MonoBehaviour owner, string method, float time) {
			s_entries.Add(new Entry { owner = owner, method = method, due = Time.s_time + time });
		}
		internal static void Cancel(MonoBehaviour owner) {
			s_entries.RemoveAll(e => ReferenceEquals(e.owner, owner));
		}
		internal static bool IsInvoking(MonoBehaviour owner) {
			foreach (Entry e in s_entries) if (ReferenceEquals(e.owner, owner)) return true;
			return false;
		}
		// Called by the player loop after the coroutines.
		internal static void Run() {
			foreach (Entry e in s_entries.ToArray()) {
				if (!s_entries.Contains(e) || Time.s_time + 1e-6 < e.due) continue;
				if (Object.IsNull(e.owner)) { s_entries.Remove(e); continue; }
				s_entries.Remove(e);
				if (!PlayerLoop.SendTo(e.owner, e.method, null))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}
	}
}
