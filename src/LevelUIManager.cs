/*
 * Controls a slide-in panel with two tabs. Start hides both tabs and shows a loading cover while a
 * coroutine places the panel at its closed spot. The tab buttons slide it open with a 0.6 second
 * tween, and Close slides it back. is_open keeps a second tab press from replaying the opening
 * slide, and while the panel is open the background collider and the extra button are on.
 */
using UnityEngine;
using System.Collections;

public class LevelUIManager : MonoBehaviour {

	public GameObject _obj_panel;
	public GameObject _obj_girl;
	public GameObject _obj_setting;

	public UIButton _button_girl;
	public UIButton _button_setting;
	public UIButton _button;

	public GameObject _obj_background;
	public GameObject _obj_load;

	public Transform _begin;
	public Transform _end;

	bool is_open;

	// Use this for initialization
	void Start () 
	{
		_obj_girl.SetActive (false);
		_obj_setting.SetActive (false);
		_obj_background.GetComponent<BoxCollider>().enabled=false;
		_button.gameObject.SetActive (false);
		_obj_load.SetActive (true);
		StartCoroutine (WaitToInitPositon());
	}

	/// <summary>
	/// Waits 0.1 s before placing the panel at _begin, then 0.15 s more before removing the loading
	/// cover, so the cover hides the jump.
	/// </summary>
	IEnumerator WaitToInitPositon()
	{
		yield return new WaitForSeconds(0.1f);
		_obj_panel.transform.localPosition = _begin.localPosition;
		yield return new WaitForSeconds (0.15f);
		_obj_load.SetActive (false);
	}
	public void ButtonGirl()
	{
		_obj_girl.SetActive (true);
		_obj_setting.SetActive (false);
		_button_girl.normalSprite = "baby1";
		_button_setting.normalSprite="setting2";

		_obj_background.GetComponent<BoxCollider>().enabled=true;
		_button.gameObject.SetActive (true);
		if(!is_open) 
			PanelToMove(_begin.localPosition,_end.localPosition);
		is_open = true;
	}

	public void ButtonSetting()
	{
		_obj_girl.SetActive (false);
		_obj_setting.SetActive (true);
		_button_girl.normalSprite = "baby2";
		_button_setting.normalSprite="setting1";

		_obj_background.GetComponent<BoxCollider>().enabled=true;
		_button.gameObject.SetActive (true);
		if(!is_open) 
			PanelToMove(_begin.localPosition,_end.localPosition);
		is_open = true;
	}
	public void ButtonClose()
	{
		is_open = false;
		_obj_girl.SetActive (false);
		_obj_setting.SetActive (false);
		_button_girl.normalSprite = "baby2";
		_button_setting.normalSprite="setting2";

		_obj_background.GetComponent<BoxCollider>().enabled=false;
		_button.gameObject.SetActive (false);
		// Closing always tweens from _end to _begin, even when the panel is already closed.
		PanelToMove(_end.localPosition,_begin.localPosition);
	}

	void PanelToMove(Vector3 begin,Vector3 end)
	{
		TweenPosition tp = _obj_panel.GetComponent<TweenPosition>();
		tp.enabled = true;
		tp.from = begin;
		tp.to = end;
		tp.duration = 0.6f;
		// Resetting before playing makes each run start from the newly set from value.
		tp.ResetToBeginning ();
		tp.PlayForward();
	}



}
