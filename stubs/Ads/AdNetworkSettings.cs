// Stand-in helper for the ad plug-ins below: an ad network is ready only when the host says so.
using System;

static class AdNetworkSettings {
	// A host/test override wins; else env GAME_ADS_READY=1.
	public static bool Ready(bool? overrideReady) {
		return overrideReady ?? Environment.GetEnvironmentVariable("GAME_ADS_READY") == "1";
	}
}
