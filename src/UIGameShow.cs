/*
 * Runs a carousel panel of game promotions. Left and Right move current_tag through sprite_bg with
 * wraparound, raise the current sprite above the rest, slide it in with TweenPosition and mark the
 * matching dot in sprite_down_point. Show1 opens the panel and redraws the current entry at lower
 * depths, and Close hides it and restores the banner. DownLoad maps current_tag 0 to 5 to one of
 * six package names and opens that store page through an Android intent, while Show only sends a
 * message to the Android side.
 */
using UnityEngine;

public class UIGameShow : MonoBehaviour {

	public static UIGameShow instance;

	public Sprite[] down_point;
	public GameObject obj;

	public bool IsShow = false;

	public UI2DSprite[] sprite_bg;
	int current_tag = 0;
	public UISprite[] sprite_down_point;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		IsShow = false;
	}

	void WaitToShowGame()
	{
		Commondata.is_game_show = false;
		// Range(0, 3) yields 0, 1 or 2, so the panel opens with a one-in-three chance.
		int random_k = Random.Range (0, 3);
		if (random_k == 0) {
			Show1 ();
		}
    }

	public void Show1()
	{
		IsShow = true;
		obj.SetActive (true);

		ChangePanel ();
	}

	/// <summary>
	/// Sends a fixed message through gmTerminator and does not touch the panel.
	/// </summary>
	public void Show(){

		
		Debug.Log ("=====更多精彩：");
		gmTerminator.gm.gmst_sendMsgToAndroid ("u3dToJava_msg", "1");
	}

	public void Close()
	{
		IsShow = false;
		obj.SetActive (false);
		AdsControl.instace.ShowBanner ();
	}

	public void Left()
	{
		// Wraps backwards, so with six sprites a current_tag of 0 becomes 5.
		current_tag--;
		if (current_tag < 0) {
			current_tag = sprite_bg.Length - 1;
		}

		for (int i = 0; i < sprite_bg.Length; i++) {

			if (i == current_tag) {
				// A depth of 60 against 59 draws the current sprite above the others.
				sprite_bg [i].depth = 60;
				sprite_bg [i].GetComponent<TweenPosition> ().enabled = true;
				sprite_bg [i].GetComponent<TweenPosition> ().ResetToBeginning ();
				// Entries 3 and above start 960 units to the left and the rest start 800; Right
				// uses the same distances on the positive side.
				if (current_tag >= 3) {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (-960, 0, 0);
				} else {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (-800, 0, 0);
				}
				sprite_bg [i].GetComponent<TweenPosition> ().PlayForward ();
			} else {
				sprite_bg [i].depth = 59;
			}
		}

		// down_point[1] marks the dot for the current index and down_point[0] marks all the
		// others.
		for (int i = 0; i < sprite_down_point.Length; i++) {

			if (i == current_tag) {
				sprite_down_point [i].spriteName = down_point [1].name;
			} else {
				sprite_down_point [i].spriteName = down_point [0].name;
			}
		}
	}

	public void Right()
	{
		current_tag++;
		// Wraps forward, so with six sprites a current_tag of 5 becomes 0.
		if (current_tag >= sprite_bg.Length) {
			current_tag = 0;
		}

		for (int i = 0; i < sprite_bg.Length; i++) {

			if (i == current_tag) {
				sprite_bg [i].depth = 60;
				sprite_bg [i].GetComponent<TweenPosition> ().enabled = true;
				sprite_bg [i].GetComponent<TweenPosition> ().ResetToBeginning ();
				if (current_tag >= 3) {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (960, 0, 0);
				} else {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (800, 0, 0);
				}
				sprite_bg [i].GetComponent<TweenPosition> ().PlayForward ();
			} else {
				sprite_bg [i].depth = 59;
			}
		}

		for (int i = 0; i < sprite_down_point.Length; i++) {

			if (i == current_tag) {
				sprite_down_point [i].spriteName = down_point [1].name;
			} else {
				sprite_down_point [i].spriteName = down_point [0].name;
			}
		}
	}

	/// <summary>
	/// Same layout as Right but without a step and with depths 40 and 39, so reopening the panel
	/// shows the entry that was last selected.
	/// </summary>
	void ChangePanel()
	{
		for (int i = 0; i < sprite_bg.Length; i++) {

			if (i == current_tag) {
				sprite_bg [i].depth = 40;
				sprite_bg [i].GetComponent<TweenPosition> ().enabled = true;
				sprite_bg [i].GetComponent<TweenPosition> ().ResetToBeginning ();
				if (current_tag >= 3) {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (960, 0, 0);
				} else {
					sprite_bg [i].GetComponent<TweenPosition> ().from.Set (800, 0, 0);
				}
				sprite_bg [i].GetComponent<TweenPosition> ().PlayForward ();
			} else {
				sprite_bg [i].depth = 39;
			}
		}

		for (int i = 0; i < sprite_down_point.Length; i++) {

			if (i == current_tag) {
				sprite_down_point [i].spriteName = down_point [1].name;
			} else {
				sprite_down_point [i].spriteName = down_point [0].name;
			}
		}
	}

	/// <summary>
	/// DownLoad selects one of these package identifiers by current_tag.
	/// </summary>
	string package_name1 = "toy.funny.panda.bubble";
	string package_name2 = "talking.toy.pet.match";
	string package_name3 = "game.funny.match.candy";
	string package_name4 = "com.lily.talking.puppy";
	string package_name5 = "com.forestfruit.crush";
    	string package_name6 = "com.talkingpet.pop";

	public void DownLoad()
	{
		// A current_tag outside 0 to 5 opens nothing.
		if (current_tag == 0) {
			OpenGooglePlay (package_name1);
			
		} else if (current_tag == 1) {
			OpenGooglePlay (package_name2);
		} else if (current_tag == 2) {
			OpenGooglePlay (package_name3);
		} else if (current_tag == 3) {
			OpenGooglePlay (package_name4);
		} else if (current_tag == 4) {
			OpenGooglePlay (package_name5);
        }else if (current_tag == 5) {
			OpenGooglePlay (package_name6);
        } 
    }

	/// <summary>
	/// Builds an ACTION_VIEW intent for a market URI through JNI and starts it from the Unity
	/// player activity. Any exception is caught and only a fixed line is printed.
	/// </summary>
	void OpenGooglePlay(string packagename)
	{
		try
		{
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","market://details?id="+packagename);
			AndroidJavaClass intentObject = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent",intentObject.GetStatic<string>("ACTION_VIEW"),uriObject);
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity",intent);
		}
		catch(System.Exception)
		{
			print ("==========Error============");
		}
	}
}
