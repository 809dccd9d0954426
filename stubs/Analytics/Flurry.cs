// Stand-in for the Flurry analytics plug-in (Analytics.MonoSingleton<T>, Analytics.Flurry, IAnalytics, LogLevel):
// nothing is sent; the session and every event logged are recorded for a test to read.
using System.Collections.Generic;

namespace Analytics {
	public enum LogLevel { All = 3 }

	public interface IAnalytics {
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
	}

	public class MonoSingleton<T> where T : class, new() {
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}

	public class Flurry : IAnalytics {
		public struct LoggedEvent {
			public string Name;
			public Dictionary<string, string> Parameters;
		}

		public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
		public static bool SessionStarted;

		public void SetLogLevel(LogLevel level) { }

		public void StartSession(string iosApiKey, string androidApiKey) { SessionStarted = true; }

		public void LogEvent(string eventName, Dictionary<string, string> parameters) {
			Events.Add(new LoggedEvent { Name = eventName, Parameters = parameters == null ? null : new Dictionary<string, string>(parameters) });
		}

		public static void Reset() {
			Events.Clear();
			SessionStarted = false;
		}
	}
}
