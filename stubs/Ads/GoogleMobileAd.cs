// Stand-in for Stan's Assets' Google Mobile Ad plug-in (GoogleMobileAd): interstitials. Nothing is ready unless
// the host says so (InterstitialReady or env GAME_ADS_READY=1); a shown interstitial stays open until the host
// closes it (CloseInterstitial), which raises OnInterstitialClosed. Every request is recorded in Calls.
using System;
using System.Collections.Generic;

public static class GoogleMobileAd {
	public static bool? InterstitialReady;
	public static readonly List<string> Calls = new List<string>();
	public static int InterstitialsShown;

	public static bool IsInited { get; private set; }
	public static bool IsInterstitialShowing { get; private set; }
	public static event Action OnInterstitialClosed;

	public static bool IsInterstitialReady {
		get { return !IsInterstitialShowing && AdNetworkSettings.Ready(InterstitialReady); }
	}

	public static void Init() { Calls.Add("Init"); IsInited = true; }

	public static void StartInterstitialAd() { Calls.Add("StartInterstitialAd"); }

	public static void LoadInterstitialAd() { Calls.Add("LoadInterstitialAd"); }

	public static void ShowInterstitialAd() {
		Calls.Add("ShowInterstitialAd");
		if (!IsInterstitialReady) return;
		IsInterstitialShowing = true;
		InterstitialsShown++;
	}

	// Host/test: the user closes the interstitial on screen.
	public static void CloseInterstitial() {
		if (!IsInterstitialShowing) return;
		IsInterstitialShowing = false;
		Action closed = OnInterstitialClosed;
		if (closed != null) closed();
	}

	public static void Reset() {
		InterstitialReady = null;
		Calls.Clear();
		InterstitialsShown = 0;
		IsInited = false;
		IsInterstitialShowing = false;
		OnInterstitialClosed = null;
	}
}
