// Stand-in for the Unity engine (UnityEngine.Application): paths and settings from environment variables, read at each use.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	// The languages of the game's terms file, and Unknown (the engine's numbering).
	public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42 }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		static string Setting(string name, string fallback) {
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
		// GAME_PERSISTENT_PATH, default <app>/persistent; the folder is created when asked for.
		public static string persistentDataPath {
			get {
				string p = Setting("GAME_PERSISTENT_PATH", Path.Combine(AppContext.BaseDirectory, "persistent"));
				Directory.CreateDirectory(p);
				return p;
			}
		}
		// GAME_STREAMING_ASSETS, default <app>/StreamingAssets.
		public static string streamingAssetsPath { get { return Setting("GAME_STREAMING_ASSETS", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); } }
		// Host/test: the platform to report (null = the system this runs on).
		public static RuntimePlatform? HostPlatform;
		public static RuntimePlatform platform {
			get {
				if (HostPlatform.HasValue) return HostPlatform.Value;
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}
		public static bool isEditor { get { return false; } }
		// GAME_LANGUAGE (a SystemLanguage name), default English.
		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage lang;
				return Enum.TryParse(Setting("GAME_LANGUAGE", "English"), true, out lang) ? lang : SystemLanguage.Unknown;
			}
		}
		public static void Quit() { EngineHost.QuitRequested = true; }

		// Camera permission: granted when GAME_CAMERA names a device.
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) {
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
		public static bool HasUserAuthorization(UserAuthorization mode) {
			return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_CAMERA"));
		}

		// Called by Debug for every message; a handler that logs again is not re-entered.
		[ThreadStatic] static bool s_inLogCallback;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) {
			if (logMessageReceived == null || s_inLogCallback) return;
			s_inLogCallback = true;
			try {
				foreach (LogCallback h in logMessageReceived.GetInvocationList()) {
					try { h(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine("logMessageReceived handler: " + e); }
				}
			} finally {
				s_inLogCallback = false;
			}
		}
		internal static void Reset() { logMessageReceived = null; HostPlatform = null; }
	}
}
