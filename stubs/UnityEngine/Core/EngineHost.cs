// Host side of the Unity engine stand-in (not in Unity): the program or a test drives the player loop with it.
using System;

namespace UnityEngine {
	public static class EngineHost {
		// Length of a simulated frame in seconds (Time.unscaledDeltaTime), default 1/60.
		public static float FrameSeconds { get; set; } = 1f / 60f;
		// Set by Application.Quit().
		public static bool QuitRequested { get; set; }
		// True: Debug messages are not printed (Application.logMessageReceived is still raised).
		public static bool Quiet { get; set; }

		// Destroys every object (OnDisable/OnDestroy), clears coroutines, invokes, pending destroys and scene loads,
		// the scene build list, the sceneLoaded and logMessageReceived handlers and the Resources/PlayerPrefs caches;
		// time and frame count back to 0, timeScale 1, FrameSeconds 1/60, the sleep timeout, QuitRequested false.
		public static void Reset() {
			PlayerLoop.Reset();
			SceneManagement.SceneManager.Reset();
			Application.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Screen.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			FrameSeconds = 1f / 60f;
			Time.Reset();
			QuitRequested = false;
		}

		// Runs that many frames.
		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) PlayerLoop.Frame();
		}

		// Runs frames until that much simulated (unscaled) time has passed; at least one frame.
		public static void RunFor(float seconds) {
			double end = Time.s_unscaledTime + seconds - 1e-6;
			do PlayerLoop.Frame(); while (Time.s_unscaledTime < end);
		}

		// OnApplicationPause(paused) to every component of every object.
		public static void Pause(bool paused) { PlayerLoop.Broadcast("OnApplicationPause", new object[] { paused }); }

		// OnApplicationQuit to every component of every object.
		public static void Quit() { PlayerLoop.Broadcast("OnApplicationQuit", null); }

	}
}
