// Stand-in for the Unity engine (UnityEngine.GameObject): a named, tagged node holding components, found by name, path or tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isPrefab;
		internal bool m_dontDestroyOnLoad;
		internal bool m_pendingDestroy;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (Type t in components) AddComponent(t);
		}
		// A prefab (loaded by Resources) is in no scene and never updated until it is instantiated.
		internal GameObject(string name, bool prefab) {
			m_name = name;
			m_isPrefab = prefab;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!prefab) PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is accepted here, and null becomes Untagged; Unity throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// A plain number with no range check here; Unity logs an error for a layer outside 0 to
		/// 31.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy {
			get {
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null ? !m_isPrefab : p.m_gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value) {
			if (m_activeSelf == value) return;
			List<GameObject> tree = PlayerLoop.Subtree(this);
			List<bool> before = new List<bool>();
			foreach (GameObject g in tree) before.Add(g.activeInHierarchy);
			m_activeSelf = value;
			PlayerLoop.ActiveChanged(tree, before);
		}

		// Find by name, or by path "a/b/c" ("/a/b" = from a root object); only active objects.
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0) {
				foreach (GameObject g in PlayerLoop.AllObjects())
					if (g.m_name == name && g.activeInHierarchy) return g;
				return null;
			}
			bool fromRoot = name[0] == '/';
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject g in PlayerLoop.AllObjects()) {
				if (g.m_name != first || (fromRoot && g.m_transform.m_parent != null)) continue;
				Transform t = rest == null ? g.m_transform : g.m_transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in PlayerLoop.AllObjects())
				if (g.m_tag == tag && g.activeInHierarchy) return g;
			return null;
		}

		// Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (m_destroyed || type == null) return null;
			if (type == typeof(Transform)) return m_transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) {
				Debug.LogError("AddComponent: cannot add " + type.Name + " to " + m_name);
				return null;
			}
			// Only the first type of each RequireComponent is handled here; Unity's attribute can
			// name up to three types, and it adds each one that is missing.
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				Type req = rc.m_Type0;
				if (req != null && GetComponent(req) == null) {
					if (req.IsAbstract) Debug.LogWarning(type.Name + " requires " + req.Name + " on " + m_name);
					else AddComponent(req);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (activeInHierarchy) PlayerLoop.Activate(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type) {
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			foreach (Component c in Collect(typeof(T), true, includeInactive)) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			foreach (Component c in Collect(typeof(T), true, includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() {
			foreach (Component c in Collect(typeof(T), false, false)) return (T)(object)c;
			return default(T);
		}

		// Components of the type on this object, then (depth first) its children or its parents.
		List<Component> Collect(Type type, bool children, bool includeInactive) {
			List<Component> list = new List<Component>();
			List<GameObject> objs;
			if (children) objs = PlayerLoop.Subtree(this);
			else {
				objs = new List<GameObject> { this };
				for (Transform p = m_transform.m_parent; p != null; p = p.m_parent) objs.Add(p.m_gameObject);
			}
			foreach (GameObject g in objs) {
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
			}
			return list;
		}

		// Messages: every component of an active object with a method of that name (any visibility, inherited).
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in m_components.ToArray())
					if (!c.m_destroyed && PlayerLoop.SendTo(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
