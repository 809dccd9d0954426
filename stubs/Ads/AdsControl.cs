// Stand-in for the game's banner-ad controller (AdsControl): a global component; the banner shows only while
// asked and the ad network is ready (BannerReady or env GAME_ADS_READY=1). Requests are recorded in Calls.
using System.Collections.Generic;
using UnityEngine;

public class AdsControl : MonoBehaviour {
	public static AdsControl instace;
	public static bool? BannerReady;
	public static bool BannerShown;
	public static readonly List<string> Calls = new List<string>();

	void Awake() {
		instace = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		if (instace == this) instace = null;
	}

	public void ShowBanner() {
		Calls.Add("ShowBanner");
		BannerShown = AdNetworkSettings.Ready(BannerReady);
	}

	public void HideBanner() {
		Calls.Add("HideBanner");
		BannerShown = false;
	}

	public static void Reset() {
		BannerReady = null;
		BannerShown = false;
		Calls.Clear();
	}
}
