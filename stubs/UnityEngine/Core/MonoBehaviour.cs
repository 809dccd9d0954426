// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): a script component with coroutines and delayed invokes.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value == null ? -1 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			return Coroutines.Start(this, routine, methodName);
		}
		/// <summary>
		/// Only the by-name overload exists here; Unity can also stop a coroutine given its
		/// Coroutine or IEnumerator.
		/// </summary>
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
		public bool IsInvoking() { return Invokes.IsInvoking(this); }

		public static void print(object message) { Debug.Log(message); }
	}
}
