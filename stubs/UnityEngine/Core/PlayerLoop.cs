// Stand-in for the Unity engine's player loop: keeps every live GameObject and calls the components' lifecycle methods by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class PlayerLoop {
		static List<GameObject> s_objects = new List<GameObject>();
		class PendingDestroy { public Object obj; public double due; }
		static List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool s_inFrame;

		internal static void Register(GameObject g) {
			s_objects.Add(g);
		}
		internal static List<GameObject> AllObjects() { return s_objects; }

		// The object and its descendants, depth first.
		internal static List<GameObject> Subtree(GameObject g) {
			List<GameObject> list = new List<GameObject>();
			AddSubtree(g.m_transform, list);
			return list;
		}
		static void AddSubtree(Transform t, List<GameObject> list) {
			list.Add(t.m_gameObject);
			foreach (Transform c in t.m_children) AddSubtree(c, list);
		}

		internal static IEnumerable<Object> FindObjects(Type type) {
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.m_components.ToArray())
					if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// Lifecycle methods: public or private, declared on the type or a base, with that many parameters (-1 = 0 or 1).
		internal static MethodInfo FindMethod(Type type, string name, int argc) {
			var key = (type, name, argc);
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (argc < 0 ? n <= 1 : n == argc) { found = m; break; }
				}
			s_methods[key] = found;
			return found;
		}
		internal static object Invoke(Component c, MethodInfo m, object[] args) {
			try {
				object r = m.Invoke(c, args);
				if (r is IEnumerator routine && c is MonoBehaviour mb && !mb.m_destroyed) return Coroutines.Start(mb, routine, m.Name);
				return r;
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}
		internal static void Call(Component c, string name) {
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null) Invoke(c, m, null);
		}
		// SendMessage / Invoke: a method taking no parameter, or one taking the value (a value may also go to a
		// method without parameter). A method needing a value it is not given is an error, as in Unity.
		internal static bool SendTo(Component c, string name, object value) {
			MethodInfo none = FindMethod(c.GetType(), name, 0), one = FindMethod(c.GetType(), name, 1);
			if (one != null && value != null && one.GetParameters()[0].ParameterType.IsInstanceOfType(value)) { Invoke(c, one, new object[] { value }); return true; }
			if (none != null) { Invoke(c, none, null); return true; }
			if (one == null) return false;
			Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + "\nCalling function " + name
				+ (value == null ? " with no parameters but the function requires 1." : " with a " + value.GetType().Name + " parameter but the function requires a " + one.GetParameters()[0].ParameterType.Name + "."));
			return true;
		}

		// Awake (once) and OnEnable for a component whose object is (becoming) active.
		internal static void Activate(Component c) {
			if (c.m_destroyed) return;
			if (!c.m_awoken) {
				c.m_awoken = true;
				Call(c, "Awake");
			}
			if (c.IsEnabled && !c.m_destroyed && c.m_gameObject.activeInHierarchy) Call(c, "OnEnable");
		}
		// After SetActive/SetParent: OnEnable/Awake or OnDisable for objects whose activeInHierarchy changed.
		internal static void ActiveChanged(List<GameObject> tree, List<bool> before) {
			for (int i = 0; i < tree.Count; i++) {
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) {
					foreach (Component c in g.m_components.ToArray()) if (g.activeInHierarchy) Activate(c);
				} else {
					foreach (Component c in g.m_components.ToArray())
						if (c.m_awoken && c.IsEnabled && !c.m_destroyed) Call(c, "OnDisable");
					Coroutines.StopObject(g);
				}
			}
		}

		// Components of active objects that the loop calls this phase.
		static List<Component> LoopComponents(bool started) {
			List<Component> list = new List<Component>();
			foreach (GameObject g in s_objects.ToArray()) {
				if (!g.activeInHierarchy || g.m_pendingDestroy) continue;
				foreach (Component c in g.m_components)
					if (c.m_started == started && c.m_awoken && !(c is Transform)) list.Add(c);
			}
			return list;
		}
		static bool Live(Component c) {
			return !c.m_destroyed && !c.m_pendingDestroy && c.IsEnabled && c.m_gameObject.activeInHierarchy;
		}
		static void CallAll(string name) {
			foreach (Component c in LoopComponents(true)) if (Live(c)) Call(c, name);
		}
		// Sends a message to every awoken component of every active object (OnApplicationPause, OnApplicationQuit).
		internal static void Broadcast(string name, object[] args) {
			foreach (GameObject g in s_objects.ToArray())
				foreach (Component c in g.m_components.ToArray()) {
					if (c.m_destroyed || !c.m_awoken || !g.activeInHierarchy) continue;
					MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
					if (m != null) Invoke(c, m, args);
				}
		}

		// One frame.
		internal static void Frame() {
			s_inFrame = true;
			try {
				Time.BeginFrame();
				foreach (Component c in LoopComponents(false)) {
					if (!Live(c) || c.m_started) continue;
					c.m_started = true;
					Call(c, "Start");
				}
				CallAll("Update");
				Coroutines.ResumeFrame();
				Invokes.Run();
				// Physics advances through this hook once per frame, after Update, coroutines and
				// invokes; Unity runs its fixed steps before Update, zero or more times a frame.
				Hook(Physics.Simulate);
				CallAll("LateUpdate");
				Hook(GUI.OnGUIFrameBegin);
				CallAll("OnGUI");
				Hook(GUI.OnGUIFrameEnd);
				// Coroutines waiting for WaitForEndOfFrame resume here with nothing rendered
				// before them; Unity resumes them after the frame is rendered.
				Coroutines.ResumeEndOfFrame();
				RunDestroys();
				SceneManagement.SceneManager.EndOfFrame();
				Hook(Input.OnFrameEnd);
				Time.EndFrame();
			} finally {
				s_inFrame = false;
			}
		}

		// The frame hooks of the other engine parts (physics, IMGUI, input).
		static void Hook(Action hook) {
			try { hook(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			if (t <= 0f) {
				if (obj is GameObject g) g.m_pendingDestroy = true;
				else if (obj is Component c) c.m_pendingDestroy = true;
			}
			s_destroys.Add(new PendingDestroy { obj = obj, due = Time.s_time + Math.Max(0f, t) });
		}
		static void RunDestroys() {
			foreach (PendingDestroy p in s_destroys.ToArray()) {
				if (Time.s_time + 1e-6 < p.due) continue;
				s_destroys.Remove(p);
				DestroyNow(p.obj);
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj.m_destroyed) return;
			if (obj is GameObject g) DestroyObject(g);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}
		static void DestroyComponent(Component c) {
			if (c.m_awoken && c.IsEnabled && c.m_gameObject.activeInHierarchy) Call(c, "OnDisable");
			if (c.m_awoken) Call(c, "OnDestroy");
			c.m_gameObject.m_components.Remove(c);
			Forget(c);
		}
		static void Forget(Component c) {
			c.m_destroyed = true;
			if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb); }
		}
		static void DestroyObject(GameObject root) {
			List<GameObject> tree = Subtree(root);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_awoken && c.IsEnabled && !c.m_destroyed) Call(c, "OnDisable");
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (c.m_awoken && !c.m_destroyed) Call(c, "OnDestroy");
			Transform t = root.m_transform;
			if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
			foreach (GameObject g in Subtree(root)) {
				foreach (Component c in g.m_components) Forget(c);
				g.m_destroyed = true;
				s_objects.Remove(g);
			}
		}

		// Scene change: every root object not kept by DontDestroyOnLoad.
		internal static void DestroySceneObjects() {
			foreach (GameObject g in s_objects.ToArray())
				if (!g.m_destroyed && g.m_transform.m_parent == null && !g.m_dontDestroyOnLoad) DestroyNow(g);
		}

		internal static void Reset() {
			for (int pass = 0; pass < 5 && s_objects.Count > 0; pass++)
				foreach (GameObject g in s_objects.ToArray())
					if (!g.m_destroyed && g.m_transform.m_parent == null) DestroyNow(g);
			foreach (GameObject g in s_objects) g.m_destroyed = true;
			s_objects.Clear();
			s_destroys.Clear();
			Coroutines.Reset();
			Invokes.Reset();
		}
	}
}
