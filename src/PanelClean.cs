/*
 * Shows panel_clean on Start, then after five seconds plays its TweenAlpha from the beginning.
 * AlpheEnd hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelClean : MonoBehaviour {
	public static PanelClean instace;
	public GameObject panel_clean;

	void Start()
	{
		PanelShow ();
		StartCoroutine (HidPanle ());
	}

	IEnumerator HidPanle()
	{
		yield return new WaitForSeconds (5f);
		// The tween is enabled and rewound before PlayForward so the fade always starts from its
		// initial alpha.
		TweenAlpha tween_alpha = panel_clean.GetComponent<TweenAlpha> ();
		tween_alpha.enabled = true;
		tween_alpha.ResetToBeginning ();
		tween_alpha.PlayForward ();
	}

	public void PanelShow()
	{
		if (panel_clean) {
			panel_clean.SetActive (true);
		}
	}

	public void PanelHide()
	{
		if (panel_clean) {
			panel_clean.SetActive (false);
		}
	}

	public void AlpheEnd()
	{
		PanelHide ();
	}
}
