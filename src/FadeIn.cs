using UnityEngine;

/// <summary>
/// Fades the NGUI widget on this object from opaque to clear.
/// </summary>
public class FadeIn : MonoBehaviour {
	float duration;
	float elapsed;
	bool fading = false;

	public void StartFadeIn (float seconds) {
		duration = seconds;
		elapsed = 0;
		fading = true;
		SetAlpha (1f);
	}

	void Update () {
		if (!fading)
			return;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01 (elapsed / duration);
		SetAlpha (1f - t);
		if (t >= 1f)
			fading = false;
	}

	void SetAlpha (float a) {
		GetComponent<UIWidget> ().alpha = a;
	}
}
