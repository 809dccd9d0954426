// Stand-in for the Unity engine (UnityEngine.Time): simulated time, advanced by the player loop one frame at a time.
namespace UnityEngine {
	public static class Time {
		internal static double s_time, s_unscaledTime;
		internal static int s_frameCount;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get; set; } = 1f;
		// Simulated too (unscaled time since the last EngineHost.Reset), so runs are repeatable.
		public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }

		internal static void Reset() {
			s_time = s_unscaledTime = 0;
			s_frameCount = 0;
			timeScale = 1f;
			s_unscaledDeltaTime = EngineHost.FrameSeconds;
			s_deltaTime = s_unscaledDeltaTime;
		}
		internal static void BeginFrame() {
			s_frameCount++;
			s_unscaledDeltaTime = EngineHost.FrameSeconds;
			s_deltaTime = s_unscaledDeltaTime * timeScale;
		}
		internal static void EndFrame() {
			s_time += s_deltaTime;
			s_unscaledTime += s_unscaledDeltaTime;
		}
	}
}
