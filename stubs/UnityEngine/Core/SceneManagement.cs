// Stand-in for the Unity engine (UnityEngine.SceneManagement): a build list of scene names; loading a scene unloads the
// root objects not kept by DontDestroyOnLoad and raises sceneLoaded, in whose handler the host creates the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single = 0 }

	public struct Scene {
		internal int m_handle;
		internal string m_name;
		internal int m_buildIndex;
		public string name { get { return m_name; } }
		public int buildIndex { get { return m_buildIndex; } }
		public override bool Equals(object o) { return o is Scene s && s.m_handle == m_handle; }
		public override int GetHashCode() { return m_handle; }
		public override string ToString() { return m_name; }
	}

	public static class SceneManager {
		static string[] s_buildScenes = new string[0];
		static int s_nextHandle = 1;
		static Scene s_active = new Scene { m_handle = 1, m_name = "", m_buildIndex = -1 };
		class Pending { public Scene scene; public LoadSceneMode mode; public AsyncOperation op; }
		static List<Pending> s_pending = new List<Pending>();

		// Raised after a scene is made active; the host adds the scene's objects in the handler.
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// Host: the build list (index = position). Host-facing, not in Unity.
		public static void SetBuildScenes(params string[] names) { s_buildScenes = names ?? new string[0]; }

		public static Scene GetActiveScene() { return s_active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(IndexOf(sceneName), sceneName, mode, null); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Request(sceneBuildIndex, null, mode, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Request(IndexOf(sceneName), sceneName, mode, new AsyncOperation()); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Request(sceneBuildIndex, null, mode, new AsyncOperation()); }

		static int IndexOf(string name) {
			for (int i = 0; i < s_buildScenes.Length; i++)
				if (s_buildScenes[i] == name || System.IO.Path.GetFileNameWithoutExtension(s_buildScenes[i]) == name) return i;
			return -1;
		}
		// A synchronous load happens at the end of the frame, or at once outside a frame; an asynchronous one climbs
		// to progress 0.9 over a few frames, waits there for allowSceneActivation, then loads at the end of a frame.
		static AsyncOperation Request(int index, string asked, LoadSceneMode mode, AsyncOperation op) {
			if (index < 0 || index >= s_buildScenes.Length) {
				Debug.LogError("Scene '" + (asked ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			Scene scene = new Scene { m_name = System.IO.Path.GetFileNameWithoutExtension(s_buildScenes[index]), m_buildIndex = index };
			Pending p = new Pending { scene = scene, mode = mode, op = op };
			if (op == null && !PlayerLoop.s_inFrame) { Load(p); return null; }
			if (op != null) op.m_progress = 0.1f;
			s_pending.Add(p);
			return op;
		}

		// Called by the player loop at the end of each frame, after the destroys.
		internal static void EndOfFrame() {
			foreach (Pending p in s_pending.ToArray()) {
				if (p.op != null && p.op.m_progress < 0.9f) {
					p.op.m_progress = Math.Min(0.9f, p.op.m_progress + 0.2f);
					continue;
				}
				if (p.op != null && !p.op.allowSceneActivation) continue;
				s_pending.Remove(p);
				Load(p);
			}
		}

		static void Load(Pending p) {
			if (p.mode == LoadSceneMode.Single) PlayerLoop.DestroySceneObjects();
			Scene scene = p.scene;
			scene.m_handle = ++s_nextHandle;
			s_active = scene;
			if (sceneLoaded != null) {
				foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList()) {
					try { h(scene, p.mode); } catch (Exception e) { Debug.LogException(e); }
				}
			}
			if (p.op != null) p.op.Complete();
		}

		// EngineHost.Reset: no scene loaded, empty build list, no sceneLoaded handlers.
		internal static void Reset() {
			s_pending.Clear();
			s_buildScenes = new string[0];
			sceneLoaded = null;
			s_nextHandle = 1;
			s_active = new Scene { m_handle = 1, m_name = "", m_buildIndex = -1 };
		}
	}
}
