/*
 * Checks about every five seconds whether the rewarded-video placement is ready, and on the first
 * success enables this object's TweenPosition. Click starts AdsVedio's reward flow, and
 * ResetPosition replays the tween once that flow closes its panel.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class TouchGift : MonoBehaviour {
	public static TouchGift instace;

	public Animator animator;

	float time_add=0;

	bool is_load_gift = true;

	void Awake()
	{
		instace = this;
	}
	// Use this for initialization
	void Start () {
	}

	public void Click()
	{
		AdsVedio.instace.Show ();
	}

	public void Touch()
	{

	}

	// Update is called once per frame
	void Update () {
		
		if (is_load_gift) {
			time_add += Time.deltaTime;
			// The counter resets at each check, so readiness is tested roughly every five seconds
			// until it succeeds once, after which polling stops.
			if (time_add >= 5) {
				time_add = 0;
				if (Advertisement.IsReady ("rewardedVideo")) {
					gameObject.GetComponent<TweenPosition> ().enabled = true;
					is_load_gift = false;
				}
			}
		}

	}

	public void ResetPosition(){
		// Acts on the static instance, so it replays the tween of the last TouchGift that ran
		// Awake rather than necessarily this object.
		if (instace != null) {
			instace.gameObject.GetComponent<TweenPosition> ().enabled = true;
			instace.gameObject.GetComponent<TweenPosition> ().ResetToBeginning ();
			instace.gameObject.GetComponent<TweenPosition> ().PlayForward ();
		}
	}

	public void WaitAnimation()
	{
		AnimtionOther ();
	}

	private void AnimtionOther()
	{
		animator.enabled = true;
	}
}
