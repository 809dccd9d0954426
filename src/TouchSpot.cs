/*
 * Reacts to touches on a named hotspot of the pet. Per-spot animations, sounds and event strings
 * are loaded once from the touchSpot JSON resource into a static dictionary, and ReLoadData copies
 * them into each instance under the key name@scene. Touch ignores input while the pet is sleeping,
 * hungry, sleepy, moving or on the sofa, or in the dining room. Otherwise it plays the click
 * animation and applies the click event's status effects; for the head outside the bedroom it
 * first counts quick taps to start a continued-tap animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using DAL;

public class TouchSpot : MonoBehaviour {
	public string[] AnimationsForClick = new string[0];
	public string[] SoundsForClick = new string[0];
	public string CLickEventStr;
	public string[] AnimationsForTouch = new string[0];
	public string[] SoundsForTouch = new string[0];
	public string TouchEventStr;

	private int tap_count = 0;
	private bool _is_check_continue = false;

	void Start () {
		Init ();
		ReLoadData ();
	}

	/// <summary>
	/// Example: an object named HS_head in BedRoom_Scene uses the key HS_head@BedRoom_Scene.
	/// </summary>
	public string GetTouchSpotKeyName () {
		return name + "@" + SceneManager.GetActiveScene().name;
	}

	public bool ReLoadData () {
		string keyname = GetTouchSpotKeyName ();
		if (s_dict.ContainsKey (keyname)) {
			TouchSpotJSON json = s_dict [keyname];
			CLickEventStr = json.ce;
			TouchEventStr = json.te;
			AnimationsForClick = json.ac;
			SoundsForClick = json.sc;
			AnimationsForTouch = json.at;
			SoundsForTouch = json.st;
			return true;
		}
		return false;
	}

	public void Click (GLAniController anictl, GLMicController micctl, Vector3 point)
	{
	}

	/// <summary>
	/// Each tap restarts this one-second timer, so the count reaches 3 only if every tap comes
	/// within a second of the one before.
	/// </summary>
	IEnumerator CheckIsDoubleOrOneClick ()
	{
		yield return new WaitForSeconds(1);
		tap_count = 0;
	}

	void StopIsIEnumerator ()
	{
		// Stopping by name only affects coroutines started by name, which is why the tap timer is
		// started with a string.
		StopCoroutine ("CheckIsDoubleOrOneClick");
	}

	void ClickAnimation (GLAniController anictl, GLMicController micctl)
	{
		if (AnimationsForClick.Length != 0 && anictl != null) {
			if (micctl != null) {
				micctl.MStop ();
			}
			string anim = anictl.MStartInteractiveAnimation (AnimationsForClick, SoundsForClick, false);
			DALEvent evt = null;
			if (!string.IsNullOrEmpty (CLickEventStr)) {
				evt = DALEvent.E_Touch (CLickEventStr);
				if (evt != null) {
					DALPetStatus.UpdateStatusByEffectDict (evt.StatusEffectDict);
				}
			}
			if (Debug.isDebugBuild) {
				print ("Click " + name + (evt == null ? " noEvent" : " " + evt.EventStr) + " ac:" + anim);
			}
		}
	}

	public void Click (GLAniController anictl)
	{
		if (DALPetInfo.IsMoving ())
			return;
		if (AnimationsForClick.Length != 0 && anictl != null) {
			string anim = anictl.MStartInteractiveAnimation (AnimationsForClick, SoundsForClick, false);
			if (Debug.isDebugBuild) {
				print ("Click " + name + " ac:" + anim);
			}
		}
	}

	public void Touch (GLAniController anictl, GLMicController micctl, Vector3 point)
	{
		if (DALPetInfo.IsSleeping ()) {
			return;
		}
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

		if (DALPetInfo.IsMoving ()) 
			return;
		if (DALPetInfo.IsSitSoFa ()) 
			return;
		if (SceneManager.GetActiveScene ().name == "DiningRoom_Scene")
			return;

		if(gameObject.name == "HS_head" && SceneManager.GetActiveScene ().name != "BedRoom_Scene")
		{
				// During the three-second window opened by a third tap, every further tap plays
				// the second continued-tap animation and is not counted.
				if (_is_check_continue) {
					
					if(micctl != null)
						micctl.MStop();
					anictl.MStartIdleContinueClick2();
					return;
				}
				
				tap_count +=1 ;
				StopIsIEnumerator();
				StartCoroutine("CheckIsDoubleOrOneClick");
				// Example: taps at 0, 0.6 and 1.1 s give a count of 3, while any pause longer than
				// a second resets the count to 0.
				if (tap_count >= 3) {
				if(micctl != null)
					micctl.MStop();
					anictl.MStartIdleContinueClick();		
					_is_check_continue = true;
					StartCoroutine(CheckIsContinue());
				}
				else {
					ClickAnimation (anictl, micctl);
				}
		}
		else {
		ClickAnimation (anictl, micctl);
		}

	}

	IEnumerator CheckIsContinue ()
	{
		yield return new WaitForSeconds(3);
		_is_check_continue = false;
	}

	public void HitTest (GLAniController anictl)
	{
		print ("HitTest " + name + " " + anictl);
	}

	[System.Serializable]
	public class TouchSpotJSON
	{
		public string ce;
		public string[] ac;
		public string[] sc;
		public string te;
		public string[] at;
		public string[] st;
	}

	static Dictionary<string, TouchSpotJSON> s_dict = new Dictionary<string, TouchSpotJSON>();
	static bool s_inited = false;

	/// <summary>
	/// Loads the JSON at most once per run; ReInit reloads it every time and replaces the whole
	/// dictionary.
	/// </summary>
	public static void Init ()
	{
		if (s_inited)
			return;
		ReInit ();
	}

	public static void ReInit ()
	{
		s_inited = true;
		TextAsset txt = Resources.Load<TextAsset> ("json/touchSpot");
		s_dict = JsonMapper.ToObject<Dictionary<string, TouchSpotJSON>> (txt.text);
	}
}
