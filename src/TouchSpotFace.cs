/*
 * Handles touches on the pet's face, reading the same JSON resource and key format as TouchSpot
 * but keeping its own static copy. Click plays the configured animation and applies the click
 * event's status effects. Touch adds Time.deltaTime on each call, and for every 0.88 s accumulated
 * it applies the touch event. While the clean status stays below full, it also spawns a coin
 * particle and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using DAL;

public class TouchSpotFace : MonoBehaviour {
	public string[] AnimationsForClick = new string[0];
	public string[] SoundsForClick = new string[0];
	public string CLickEventStr;
	public string[] AnimationsForTouch = new string[0];
	public string[] SoundsForTouch = new string[0];
	public string TouchEventStr;

	DALPetStatus status;

	public GameObject _coineffect;
	public AudioSource _clip;

	private float time_add = 0;

	void Start () {
		Init ();
		ReLoadData ();
		status = DALPetStatus.GetObjById ("S_clean");
	}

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

	public void Click (GLAniController anictl, GLMicController micctl)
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
		if (AnimationsForClick.Length != 0 && anictl != null) {
			string anim = anictl.MStartInteractiveAnimation (AnimationsForClick, SoundsForClick, false);
			if (Debug.isDebugBuild) {
				print ("Click " + name + " ac:" + anim);
			}
		}
	}

	public void Touch (GLAniController anictl, GLMicController micctl)
	{
		// The accumulator is not cleared when contact ends, so leftover time carries into the next
		// touch; at 60 frames per second it fires about every 53 calls.
		time_add += Time.deltaTime;

		if (time_add >= 0.88f) {
			time_add = 0;
			DALEvent evt = null;
			if (!string.IsNullOrEmpty (TouchEventStr)) {
				evt = DALEvent.E_Touch (TouchEventStr);
				if (evt != null) {
					DALPetStatus.UpdateStatusByEffectDict (evt.StatusEffectDict);
					// The status is checked after the event's effects are applied, so no coins
					// appear once cleaning has brought it to 1.
					if (status.GetNormalizedValue () < 1.0f) {
						GameObject obj = Instantiate (_coineffect);
						obj.SetActive (true);
						obj.GetComponent<ParticleSystem> ().Play ();
						_clip.Play ();
					}
				}
			}
		}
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

	public static void Init ()
	{
		// The data is loaded once per run and shared by all face spots; ReInit forces a fresh read
		// from the resource.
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
