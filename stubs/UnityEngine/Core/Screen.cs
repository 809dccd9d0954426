// Stand-in for the Unity engine (UnityEngine.Screen, SleepTimeout): a screen of fixed size, 1280x720.
namespace UnityEngine {
	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		internal static void Reset() {
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
