/*
 * Staggers the appearance of two menu objects, slides one of them into place, and turns left and
 * right button presses into random animations on the scene's animation controller. Start hides
 * both objects and launches a coroutine that reveals them in turn. The coroutine then plays a
 * position tween that keeps _hs_up3 lined up horizontally with _hs_up5. Both buttons first check
 * the global status and, while the pet wants to eat or sleep, show that prompt instead of
 * animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChartMenuAni : MonoBehaviour {
	public GameObject _hs_up3;
	public GameObject _hs_up5;
	private GLAniController _anictl;

	void Start () {
		_anictl = FindObjectOfType<GLAniController> ();
		_hs_up3.SetActive (false);
		_hs_up5.SetActive (false);

		StartCoroutine (WaitToVisible ());
	}

	/// <summary>
	/// The tween starts 0.15 s after Start: _hs_up5 appears at 0.05 s and _hs_up3 at 0.15 s.
	/// </summary>
	IEnumerator WaitToVisible () {
		yield return new WaitForSeconds (0.05f);
		_hs_up5.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		_hs_up3.SetActive (true);
		TweenPosition screePos = _hs_up3.GetComponent<TweenPosition> ();
		screePos.enabled = true;
		screePos.ResetToBeginning ();

		// Only the y values come from the tween's configured from and to; x comes from _hs_up5 and
		// z from _hs_up3's current position, so the slide moves only along y.
		screePos.from = new Vector3 (_hs_up5.transform.localPosition.x, screePos.from.y, _hs_up3.transform.localPosition.z);
		screePos.to = new Vector3 (_hs_up5.transform.localPosition.x, screePos.to.y, _hs_up3.transform.localPosition.z);
		screePos.PlayForward ();
	}

	public void OnGameObjVisible ()
	{
		if (gameObject.activeSelf)
			return;
		TweenPosition screePos = _hs_up3.GetComponent<TweenPosition> ();
		screePos.enabled = true;
		screePos.ResetToBeginning ();

		screePos.from = new Vector3 (_hs_up5.transform.localPosition.x, screePos.from.y, _hs_up3.transform.localPosition.z);
		screePos.to = new Vector3 (_hs_up5.transform.localPosition.x, screePos.to.y, _hs_up3.transform.localPosition.z);
		screePos.PlayForward ();
	}

	public void ButtonLeft ()
	{
		StatusController ctr = StatusController.GetSingleton ();
		if (ctr != null) {
			switch (ctr._CurrentStatus)
			{
			case StatusController.EnumStatus.WANTEAT:
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowEat (true);
				}
				return;
			case StatusController.EnumStatus.WANTSLEEP:
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowSleep (true);
				}
				return;
			}
		}
		// Reached when there is no status controller or the status is neither WANTEAT nor
		// WANTSLEEP; BUttonRight does the same but passes 1 instead of -1.
		_anictl.MStartRandomAni (-1);
	}

	public void BUttonRight ()
	{
		StatusController ctr = StatusController.GetSingleton ();
		if (ctr != null) {
			switch (ctr._CurrentStatus)
			{
			case StatusController.EnumStatus.WANTEAT:
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowEat (true);
				}
				return;
			case StatusController.EnumStatus.WANTSLEEP:
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowSleep (true);
				}
				return;
			}
		}
		_anictl.MStartRandomAni (1);
	}
}
