// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad network. A placement is ready only when
// env GAME_ADS_READY is "1" or the host sets Advertisement.HostReady. Show does nothing when not ready;
// otherwise it records the placement in Shown and calls the result callback at once with NextResult.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Host-facing: readiness, the result the next shows report, and the placements shown so far.
		public static bool HostReady;
		public static ShowResult NextResult = ShowResult.Finished;
		public static readonly List<string> Shown = new List<string>();
		public static void HostReset() {
			HostReady = false;
			NextResult = ShowResult.Finished;
			Shown.Clear();
		}

		public static bool IsReady(string placementId) {
			return HostReady || Environment.GetEnvironmentVariable("GAME_ADS_READY") == "1";
		}
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(string placementId, ShowOptions showOptions) {
			if (!IsReady(placementId)) return;
			Shown.Add(placementId);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(NextResult);
		}
	}
}
