// Stand-in for the Unity engine's Instantiate: deep copy of a GameObject, its children and their components.
// Every instance field (public or private, base classes too) is copied; references to objects inside the copied tree
// point to the copies, lists, arrays and dictionaries are copied (elements remapped the same way), delegates are left empty
// (as Unity does not serialize them), an NGUI EventDelegate is copied with its callback bound to the copy of its target
// when that target is inside the copied tree (as Unity remaps its serialized target), other references are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Clone {
		static Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Copy(Object original, Transform parent) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component oc) src = oc.gameObject;
			if (src == null) {
				Object o = (Object)s_memberwise.Invoke(original, null);
				o.NewInstanceId();
				o.m_name = original.name + "(Clone)";
				return o;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = PlayerLoop.Subtree(src);
			foreach (GameObject g in tree) {
				map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
				foreach (Component c in g.m_components) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
			}
			foreach (KeyValuePair<object, object> kv in map) CopyFields(kv.Key, kv.Value, map);

			List<GameObject> copies = new List<GameObject>();
			foreach (GameObject g in tree) {
				GameObject ng = (GameObject)map[g];
				copies.Add(ng);
				ng.NewInstanceId();
				ng.m_destroyed = ng.m_pendingDestroy = ng.m_dontDestroyOnLoad = false;
				ng.m_isPrefab = false;
				foreach (Component c in ng.m_components) {
					c.NewInstanceId();
					c.m_destroyed = c.m_pendingDestroy = c.m_awoken = c.m_started = false;
				}
			}
			GameObject root = copies[0];
			root.m_name = src.m_name + "(Clone)";
			// Placed before it is live, so no lifecycle call happens before all is in place.
			Transform rt = root.m_transform, st = src.m_transform;
			rt.m_parent = null;
			if (parent == null) {
				rt.m_localPosition = st.position;
				rt.m_localRotation = st.rotation;
				rt.m_localScale = st.lossyScale;
			} else rt.SetParentRaw(parent, false);

			foreach (GameObject g in copies) PlayerLoop.Register(g);
			foreach (GameObject g in copies)
				foreach (Component c in g.m_components.ToArray())
					if (g.activeInHierarchy) PlayerLoop.Activate(c);
			return original is Component ? (Object)map[original] : root;
		}

		static FieldInfo[] Fields(Type type) {
			if (s_fields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					list.Add(f);
			return s_fields[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) {
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Array arr) {
				Array copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType && arr.Rank == 1)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (v is EventDelegate) {
				object copy = s_memberwise.Invoke(v, null);
				foreach (FieldInfo f in Fields(t))
					if (f.GetValue(v) is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target))
						f.SetValue(copy, Delegate.CreateDelegate(d.GetType(), target, d.Method));
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(Remap(item, map));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) dict[Remap(e.Key, map)] = Remap(e.Value, map);
				return dict;
			}
			return v;
		}
	}
}
