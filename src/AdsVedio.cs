/*
 * Runs a rewarded-video reward flow. Show opens panel1, hides the banner and asks Unity Ads to
 * play the "rewardedVideo" placement. If the view finishes, the result callback opens panel2 with
 * four shuffled coin amounts; if it is skipped or fails, the callback only closes panel1.
 * SelectGift credits the picked amount and animates it, and the panel is closed by a second
 * SelectGift call or by the three-second timer that TweenScalEnd starts. Closing restores the
 * banner, replays the gift tween and posts the picked amount through Messager, with is_select,
 * tag2 and coin_count carrying state between these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsVedio : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake so TouchGift.Click and other scripts can reach this component statically.
	/// </summary>
	public static AdsVedio instace;
	public GameObject panel1;
	public GameObject panel2;

	public GameObject label_obj;
	public GameObject[] selectbutton;
	public UILabel[] selectlabel;

	/// <summary>
	/// Show2 refills this pool and RandomCoinCount drains it, so each label gets a different entry.
	/// </summary>
	List<string> list_coin_count=new List<string>();

	int tag2=0;
	bool is_select=false;

	string coin_count=string.Empty;

	void Awake()
	{
		instace = this;
	}

	public void ShowPanel1()
	{
		if (panel1) {
			panel1.SetActive (true);
		}
	}

	public void Close1()
	{
		if (panel1) {
			panel1.SetActive (false);
		}
	}

	public void Show(){
		if (panel1) {
			panel1.SetActive (true);
		}
		ShowVideo ();
		AdsControl.instace.HideBanner ();
	}

	public void Show2()
	{
		if (panel1) {
			panel1.SetActive (false);
		}
		label_obj.SetActive (true);

		// Cleared so that the first SelectGift after a finished video credits coins rather than
		// closing.
		is_select = false;
		panel2.SetActive (true);

		list_coin_count.Add ("30");
		list_coin_count.Add ("60");
		list_coin_count.Add ("50");
		list_coin_count.Add ("200");

		// Four draws empty the four-entry pool. For example, from 30,60,50,200 a draw of index 2
		// takes "50" and leaves three entries for the next label.
		selectlabel [0].text = RandomCoinCount ();
		selectlabel [1].text = RandomCoinCount ();
		selectlabel [2].text = RandomCoinCount ();
		selectlabel [3].text = RandomCoinCount ();

		// Stops and rewinds every button and label tween and hides the labels, so no amount is
		// visible until one is picked.
		for (int k = 0; k < selectbutton.Length; k++) {
			selectbutton [k].GetComponent<TweenScale> ().ResetToBeginning ();
            selectbutton [k].GetComponent<TweenScale> ().enabled = false;
			selectlabel [k].gameObject.SetActive (false);
			selectlabel [k].gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
			selectlabel [k].gameObject.GetComponent<TweenScale> ().enabled = false;
		}

		AdsControl.instace.HideBanner ();
	}

	string RandomCoinCount()
	{
		string coint_count="30";

		// The integer overload excludes the upper bound, so the index is 0 to Count-1. On an empty
		// pool the index is 0 and the list indexer throws.
		int random_i=UnityEngine.Random.Range (0, list_coin_count.Count);

		coint_count = list_coin_count [random_i];

		list_coin_count.RemoveAt (random_i);

		return coint_count;
	}

	public void Close2()
	{
		panel2.SetActive (false);
		AdsControl.instace.ShowBanner ();
		TouchGift.instace.ResetPosition ();

		// Holds the text of the most recent pick without the plus sign, or an empty string if
		// nothing has been picked yet.
		Messager.PutMessage (coin_count);
	}

	public void ShowVideo()
	{
		// When the placement is not ready nothing plays and no callback arrives, so panel1 stays
		// as Show left it.
		if (UnityEngine.Advertisements.Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = FinshWatchVedio};
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	public void FinshWatchVedio(ShowResult result){
		switch (result) {
            
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Show2 ();
			break;
		case ShowResult.Skipped:
			if (panel1) {
				panel1.SetActive (false);
			}
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			if (panel1) {
				panel1.SetActive (false);
			}
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	public void SelectGift(GameObject obj){

		label_obj.SetActive (false);

		if (is_select) {
			Close2 ();
			return;
		}

		is_select = true;

		// Button object names are 1-based, so a button named "3" selects index 2. A non-numeric
		// name makes int.Parse throw.
		tag2 = int.Parse (obj.name) - 1;

		DAL.DALPetExp.AddCoin (int.Parse(selectlabel [tag2].text));

		coin_count = selectlabel [tag2].text;

		selectbutton [tag2].GetComponent<TweenScale> ().enabled = true;
		selectbutton [tag2].GetComponent<TweenScale> ().ResetToBeginning ();
		selectbutton [tag2].GetComponent<TweenScale> ().PlayForward ();

		// The plus sign is added only after coin_count has been stored, so the value sent by
		// Close2 stays numeric.
		selectlabel [tag2].text = "+" + selectlabel [tag2].text;
		selectlabel [tag2].gameObject.SetActive (true);

		selectlabel [tag2].gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
		selectlabel [tag2].gameObject.GetComponent<TweenScale> ().enabled = true;
	}

	/// <summary>
	/// After a pick, this shows every label except the picked one. Either way it starts the close
	/// timer.
	/// </summary>
	public void TweenScalEnd()
	{
		if (is_select) {
			for (int i = 0; i < selectlabel.Length; i++) {
				if (i != tag2) {
					selectlabel [i].gameObject.SetActive (true);
				}
			}
		}
		StartCoroutine (WaitToClose ());
	}

	/// <summary>
	/// Waits three seconds of scaled time, so a timeScale of 0 delays the close.
	/// </summary>
	IEnumerator WaitToClose()
	{
		yield return new WaitForSeconds (3.0f);
		Close2 ();
	}
}
