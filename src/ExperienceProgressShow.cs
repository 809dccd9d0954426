/*
 * Every frame, this copies the slider's value into the overlay sprite's fill amount.
 */
using UnityEngine;

public class ExperienceProgressShow : MonoBehaviour {

    public UISlider ExpSlider;
    public UISprite ExpOverlay;

    // Use this for initialization
	void Start () {
	
	}
	
    void Update()
    {
        ExpOverlay.fillAmount = ExpSlider.value;
    }
}
