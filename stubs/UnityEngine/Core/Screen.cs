// Stand-in for the Unity engine (UnityEngine.Screen, SleepTimeout): a screen of fixed size (default 1280x720, set by
// the host with EngineHost.SetScreenSize).
namespace UnityEngine {
	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		internal static int s_width = 1280, s_height = 720;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		internal static void Reset() {
			s_width = 1280;
			s_height = 720;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
