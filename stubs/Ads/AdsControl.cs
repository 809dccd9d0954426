// Stand-in for the game's banner-ad controller (AdsControl): a global component; no banner is shown. Requests are
// recorded in Calls.
using System.Collections.Generic;
using UnityEngine;

public class AdsControl : MonoBehaviour {
	public static AdsControl instace;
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
	}

	public void HideBanner() {
		Calls.Add("HideBanner");
	}

	public static void Reset() {
		Calls.Clear();
	}
}
