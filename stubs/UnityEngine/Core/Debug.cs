// Stand-in for the Unity engine (UnityEngine.Debug, LogType): prints to the console (unless EngineHost.Quiet) and raises
// Application.logMessageReceived.
using System;

namespace UnityEngine {
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug {
		/// <summary>
		/// Always true here; Unity gives false in release builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		/// <summary>
		/// The context is ignored here; Unity uses it to highlight the object in the Editor.
		/// </summary>
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context) {
			if (exception == null) return;
			Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static void Write(LogType type, object message) {
			string stack = type == LogType.Log ? "" : Environment.StackTrace;
			Emit(type, message == null ? "Null" : message.ToString(), stack);
		}
		static readonly object s_lock = new object();
		static void Emit(LogType type, string condition, string stackTrace) {
			if (!EngineHost.Quiet) {
				lock (s_lock) {
					string prefix = type == LogType.Log || type == LogType.Exception ? "" : type == LogType.Warning ? "Warning: " : type + ": ";
					Console.Out.WriteLine(prefix + condition);
					if (type == LogType.Exception && stackTrace.Length > 0) Console.Out.WriteLine(stackTrace);
				}
			}
			Application.RaiseLog(condition, stackTrace, type);
		}
	}
}
