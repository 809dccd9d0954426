// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data object outside any scene.
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.m_name = "";
			return o;
		}
	}
}
