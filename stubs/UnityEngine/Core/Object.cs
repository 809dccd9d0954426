// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int s_nextId;
		internal int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		internal string m_name = "";

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value; }

		public int GetInstanceID() { return m_instanceId; }
		internal void NewInstanceId() { m_instanceId = ++s_nextId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) {
			if (o == null) return IsNull(this);
			return ReferenceEquals(this, o) && !m_destroyed;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Instantiate: deep copy of a GameObject tree (or of the GameObject of a component); other objects are cloned shallowly.
		public static Object Instantiate(Object original) { return Clone.Copy(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone.Copy(original, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		// Destroy takes effect at the end of the frame (or t seconds later).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored here; Unity refuses to destroy an asset when
		/// the flag is false.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) {
			if (IsNull(obj)) return;
			PlayerLoop.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (go == null && target is Component c) go = c.gameObject;
			if (go == null) return;
			// Here a child marks its root object as kept; Unity warns that DontDestroyOnLoad only
			// works for root objects or for components on them.
			go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> list = new List<T>();
			foreach (Object o in PlayerLoop.FindObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		public static Object FindObjectOfType(Type type) {
			foreach (Object o in PlayerLoop.FindObjects(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) {
			// The array's element type is the asked type, so `FindObjectsOfType(typeof(X)) as X[]` works.
			List<Object> found = new List<Object>(PlayerLoop.FindObjects(type));
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}
}
