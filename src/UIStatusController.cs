/*
 * Drives the pet status HUD: Start caches five pet status records, pairs scene buttons with labels
 * and sets the sound sprite, then Update redraws every bar and readout from the DAL each frame.
 * Each status bar gets a background fill 0.02 ahead of its value, and its sprite depth changes
 * when the value falls to its alert threshold. PostScreenshot fills the shared tex field, which
 * Save, ShareButtonClick and Deleat later use. Android gallery results arrive through an event
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SA.Common;
using SA.Common.Models;
using SA.Common.Pattern;

using Velnotia.CrossPromo;


public class UIStatusController : MonoBehaviour {

	public UISprite S_SelectedSceneButton;

	public UIProgressBar P_EntertainmentDegree;
	public UISprite P_EntertainmentDegreeBg;

	float HappyDegree;
	DAL.DALPetStatus m_h;

	public UIProgressBar P_EatingDegree;
	public UISprite P_EatingDegreeBg;
	float EatingDegree;
	DAL.DALPetStatus m_e;

	public UIProgressBar P_ShowerDegree;
	public UISprite P_ShowerDegreeBg;
	float ShowerDegree;
	DAL.DALPetStatus m_c;
	
	public UIProgressBar P_SleepDegree;
	public UISprite P_SleepDegreeBg;
	float SleepDegree;
	DAL.DALPetStatus m_s;

	public UIProgressBar p_BeaytyDegree;
	public UISprite p_BeaytyDegreeBg;
	float BeautyDegree;
	DAL.DALPetStatus m_b;

	public UILabel L_CoinsCount;
	int CoinsCount;

	public UILabel L_InformationCount;	
	int InformationCount;

	public UISprite S_ExperienceDegree;
	float ExperienceDegree;
	public UILabel L_Level;
	int NowLevel;

	public UILabel L_ExpAcc;
	int NowExpAcc = 1;

	public UISprite S_AudioControlSprite;
	public GameObject ShareScreenShotPanelObj;
	public UITexture screenShotTexture;

	public List<UILabel> S_Labels = new List<UILabel>();
	public List<UIButton> S_Buttons = new List<UIButton>();
	/// <summary>
	/// Maps each scene button to the label at the same index in S_Labels; it is filled only when
	/// both lists have the same length.
	/// </summary>
	Dictionary<UIButton,UILabel> B2L = new Dictionary<UIButton, UILabel>();

	/// <summary>
	/// Percent threshold compared against bar values divided by 100; ChangeStatusProgressColor
	/// overwrites it with each record's AlertValue, so after the first call it holds the last value
	/// read.
	/// </summary>
	float AlertRate = 20.0f;

	string StatusHappyID = "S_happy";
	string StatusHungerID = "S_hunger";
	string StatusCleanID = "S_clean";
	string StatusSleepID = "S_sleep";
	string StatusBeautyID = "S_beauty";

	void Start()
	{
		GameObject.Find("UI Root (3D)").transform.Find("Camera/MainSceneWidgets_Saloon/ObjPhoto/SpriteBG/Share").gameObject.SetActive(false);

		// Removed again in OnDestroy, so the camera singleton stops calling into this controller
		// once it is destroyed.
		Singleton<AndroidCamera>.Instance.OnImageSaved += OnAndroidImageSaved;

		//第一次启动游戏
		if(PlayerPrefs.GetInt("FirstLoadGame", 0) == 0)
		{
			//第一次启动游戏标志位
			PlayerPrefs.SetInt("FirstLoadGame", 1);
			//第一次启动标志位
			Commondata.isFirstLoadGame = false;
		}
		//第N次启动游戏
		else
		{
			// The first launch only sets the flags and skips the promo; later launches show it
			// while the static flag is still set, then clear it so a later Start skips it unless
			// the flag is set again.
			if (Commondata.isFirstLoadGame)
			{
				if(CrossPromoController.Instance != null)
				{
					CrossPromoController.Instance.ShowPromoWindow(CP_Location.ONSTART);
				}

				Commondata.isFirstLoadGame = false;
			}
		}
        

		// Pairing depends on list order: button i owns label i.
		if(S_Labels.Count == S_Buttons.Count)
		{
			for(int i = 0;i < S_Labels.Count;i++)
			{
				B2L.Add(S_Buttons[i],S_Labels[i]);
			}
		}

		foreach(UIButton B in S_Buttons)
		{
			// All buttons share one handler, which does not check which button fired and affects
			// every label.
			UIEventListener.Get(B.gameObject).onPress = OnPress_ShowLable;
		}

		// The selected-scene marker is a child of its button, so the parent's UIButton is the key
		// for the label that starts visible.
		if(B2L[S_SelectedSceneButton.transform.parent.GetComponent<UIButton>()].GetComponent<TweenAlpha>() != null)
		{
			B2L[S_SelectedSceneButton.transform.parent.GetComponent<UIButton>()].GetComponent<TweenAlpha>().Toggle();
		}

		SetSound();

		// Cached once here and read every frame by SetStatusDegree.
		m_h = DAL.DALPetStatus.GetObjById(StatusHappyID);
		m_e = DAL.DALPetStatus.GetObjById(StatusHungerID);
		m_c = DAL.DALPetStatus.GetObjById(StatusCleanID);
		m_s = DAL.DALPetStatus.GetObjById(StatusSleepID);
		m_b = DAL.DALPetStatus.GetObjById(StatusBeautyID);
	}

	void OnDestroy()
	{
		if (Singleton<AndroidCamera>.Instance != null)
			Singleton<AndroidCamera>.Instance.OnImageSaved -= OnAndroidImageSaved;
	}

	/// <summary>
	/// 显示按键功能层
	/// </summary>
	/// <param name="go"></param>
	/// <param name="on"></param>
	void OnPress_ShowLable(GameObject go,bool on)
	{
		// Only press-down does anything: a running tween restarts from the beginning, and an idle
		// one is toggled to play; releases are ignored.
		foreach(UILabel L in S_Labels)
		{
			if(L.transform.GetComponent<TweenAlpha>() != null)
			{
				if(on == true)
				{
					if(L.transform.GetComponent<TweenAlpha>().enabled)
					{
						L.transform.GetComponent<TweenAlpha>().ResetToBeginning();
					}
					else
					{
						L.transform.GetComponent<TweenAlpha>().Toggle();
					}
				}
			}
		}
	}

	/// <summary>
	/// 设置声音
	/// </summary>
	void SetSound()
	{
		if(DAL.DALPetInfo.UseSound)
		{
			S_AudioControlSprite.spriteName = "Voice-Saloon";
		}
		else
		{
			S_AudioControlSprite.spriteName = "Ban-Saloon";
		}
	}

	void SetSelectButtonSprite()
	{
		S_SelectedSceneButton.gameObject.SetActive(true);
	}

	void SetStatusDegree()
	{
		// Each degree is value over maximum, a 0–1 fill; for example 30.0 of 100.0 gives 0.3.
		HappyDegree = m_h.GetValue() / m_h.GetMaxValue();
		EatingDegree = m_e.GetValue() / m_e.GetMaxValue();
		ShowerDegree = m_c.GetValue() / m_c.GetMaxValue();
		SleepDegree = m_s.GetValue() / m_s.GetMaxValue();
		BeautyDegree = m_b.GetValue() / m_b.GetMaxValue();

		

		// While the pet is awake, at most one tip is requested per frame, in the priority order
		// hunger, sleep, clean, beauty; happiness never raises a tip.
		if(!DAL.DALPetInfo.IsSleeping())
		{

			if(m_e.IsAlertValue())
			{
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowEat (false);
				}
			}
			else if(m_s.IsAlertValue())
			{
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowSleep (false);
				}		
			}
			else if(m_c.IsAlertValue())
			{
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowClean (false);
				}
			}
			else if(m_b.IsAlertValue())
			{
				if (TipBombBoxScirpt.instace != null)
				{
					TipBombBoxScirpt.instace.PanelShowBeau (false);
				}
			}
		}



	}
	

	void SetExperienceDegree()
	{
		// Experience earned within the current level over the amount needed to level up; for
		// example 45 of 150 fills 0.3.
		ExperienceDegree = DAL.DALPetExp.GetEXPofLevel() / DAL.DALPetExp.GetEXPForUplevel();
	}

	void ShowExperienceDegree()
	{
		SetExperienceDegree();

		S_ExperienceDegree.fillAmount = ExperienceDegree;
	}

	void SetCoinsCount()
	{
		CoinsCount = DAL.DALPetExp.GetCoinCount();
	}
	
	void ShowCoinsCount()
	{
		SetCoinsCount();

		L_CoinsCount.text = CoinsCount.ToString();
	}

	void SetCartNewMessageCount(int count)
	{

	}

	void ShowCartNewMessageCount(int count)
	{
		SetCartNewMessageCount(count);
	}

	void SetLevel()
	{
		NowLevel = DAL.DALPetExp.GetCurrentLevel();
	}

	void ShowLevel()
	{
		SetLevel();

		L_Level.text = NowLevel.ToString();
	}

	void SetExpAcc()
	{
		NowExpAcc = DAL.DALPetExp.GetEXPAccelerator();
	}
	
	void ShowExpAcc()
	{
		SetExpAcc();

		L_ExpAcc.text = NowExpAcc.ToString();
	}

	void ChangeStatusProgressColor(UIProgressBar bar,string ItemId)
	{
		// A null or empty id leaves the previous AlertRate in place.
		if (!string.IsNullOrEmpty (ItemId)) 
		{
			AlertRate = DAL.DALPetStatus.GetObjById (ItemId).AlertValue;
		}

		// AlertValue is a percent: with 20, a bar at 0.2 or below gets depth 3, and anything above
		// gets depth 5.
		if(bar.value <= AlertRate / 100.0f)
		{
			bar.GetComponent<UISprite>().depth = 3;
		}
		else
		{
			bar.GetComponent<UISprite>().depth = 5;
		}
	}

	void ShowStatusDegree()
	{
		SetStatusDegree();
		SetSelectButtonSprite();

		P_EntertainmentDegree.value = HappyDegree;
		// Once the value reaches 0.02, the background runs 0.02 ahead, so 0.5 gives 0.52; below
		// that both fills match, so an empty bar shows no background. The four bars below follow
		// the same rule.
		if(HappyDegree >= 0.02f)
		{
			P_EntertainmentDegreeBg.fillAmount = HappyDegree + 0.02f;
		}
		else
		{
			P_EntertainmentDegreeBg.fillAmount = HappyDegree;
		}

		P_EatingDegree.value = EatingDegree;
		if(EatingDegree >= 0.02f)
		{
			P_EatingDegreeBg.fillAmount =  EatingDegree + 0.02f;
		}
		else
		{
			P_EatingDegreeBg.fillAmount = EatingDegree;
		}

		P_ShowerDegree.value = ShowerDegree;
		if(ShowerDegree >= 0.02f)
		{
			P_ShowerDegreeBg.fillAmount = ShowerDegree + 0.02f;
		}
		else
		{
			P_ShowerDegreeBg.fillAmount = ShowerDegree;
		}

		P_SleepDegree.value = SleepDegree;
		if(SleepDegree >= 0.02f)
		{
			P_SleepDegreeBg.fillAmount = SleepDegree + 0.02f;
		}
		else
		{
			P_SleepDegreeBg.fillAmount = SleepDegree;
		}

		p_BeaytyDegree.value =BeautyDegree;
		if(BeautyDegree >= 0.02f)
		{
			p_BeaytyDegreeBg.fillAmount = BeautyDegree + 0.02f;
		}
		else
		{
			p_BeaytyDegreeBg.fillAmount = BeautyDegree;
		}


		ShowExperienceDegree();
		ShowLevel();
		ShowCoinsCount();
		ShowExpAcc();

		// Runs after the values above are written, so each comparison uses this frame's fill.
		ChangeStatusProgressColor(P_EntertainmentDegree,StatusHappyID);
		ChangeStatusProgressColor(P_EatingDegree,StatusHungerID);
		ChangeStatusProgressColor(P_ShowerDegree,StatusCleanID);
		ChangeStatusProgressColor(P_SleepDegree,StatusSleepID);
		ChangeStatusProgressColor(p_BeaytyDegree,StatusBeautyID);
	}

    public void AudioControlButtonClick()
	{
		// Ignored while Commondata.IsMouseOveUGUI is set; SetEnableOrDisable and ShareScreenShot
		// use the same guard.
		if (Commondata.IsMouseOveUGUI) 
		{
			return;
		}

        // The DAL flag is flipped first, and SetSound then reads it back to choose the sprite.
        DAL.DALPetInfo.UseSound = !DAL.DALPetInfo.UseSound;
        SetSound();
        
	}


    public void SetEnableOrDisable(GameObject UIObject)
	{
		if (Commondata.IsMouseOveUGUI) 
		{
			return;
		}

		UIObject.SetActive(!UIObject.activeSelf);
	}


	void Update()
	{
		// Every bar, tip, experience value, level, coin count and accelerator is recomputed on every frame.
		ShowStatusDegree();

		gmTerminator.gm.gmst_keydown(delegate {
			gmTerminator.gm.gmst_showNowSencen();
			gmTerminator.gm.gmst_getGameObjectScript(gameObject);
		});
	}

	public void ShareScreenShot()
	{
		if (Commondata.IsMouseOveUGUI) 
		{
			return;
		}

		StartCoroutine(PostScreenshot());
	}

	Texture2D tex;
	IEnumerator PostScreenshot(){

		// Waiting for the end of the frame lets rendering finish, so ReadPixels captures the
		// completed screen.
		yield return new WaitForEndOfFrame ();

		int width = Screen.width; 
		int height = Screen.height; 
		// RGB24 drops alpha, and Apply uploads the read pixels before the UITexture displays them.
		tex = new Texture2D(width, height, TextureFormat.RGB24, false);  
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);  
		tex.Apply(); 

		// The fade starts only when the object and its FadeIn both exist, and it starts after the
		// pixels are already read.
		if(GameObject.Find ("SleepSceneModifier") != null)
		{
			if(GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn>() != null)
			{
				GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn (1f);
			}
		}

		screenShotTexture.mainTexture = tex;
		ShareScreenShotPanelObj.SetActive (true);

		// The banner stays hidden while the share panel is open, and Deleat shows it again.
		AdsControl.instace.HideBanner();
	}

	public void Save()
	{
		// Uses the latest capture; tex is null until PostScreenshot has run.
		SaveImageToGalalry (tex); 
	}

	public void SaveImageToGalalry(Texture2D image) {
		// Only Android and iOS are handled; other platforms do nothing.
		if (Application.platform == RuntimePlatform.Android) {
			Singleton<AndroidCamera>.Instance.SaveImageToGallery(image, "Screenshot");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Singleton<IOSCamera>.Instance.SaveTextureToCameraRoll(image);
		}
	}
	
	
	private void OnAndroidImageSaved(GallerySaveResult res) {
		// Wraps the Android result in the cross-platform type, so OnImageSaved handles one shape.
		UM_ImageSaveResult result = new UM_ImageSaveResult (res.imagePath, res.IsSucceeded);
		OnImageSaved (result);
	}
	
	
	private void OnImageSaved(UM_ImageSaveResult result) {
		// Both branches show a popup whose single Ok action does nothing; on success the popup
		// shows the saved path.
		if(result.IsSucceeded) {
			MNPopup diag =  new MNPopup("Image Saved", result.imagePath);
			diag.AddAction("Ok", () => {
			});
			diag.Show();
		} else {
			MNPopup diag = new MNPopup("Failed", "Image Save Failed");
			diag.AddAction("Ok", () => {
			});
			
			diag.Show();
		}
	}
	
	
	public void ShareButtonClick() {
		// Unity's overloaded equality also treats a texture destroyed by Deleat as null, so
		// sharing is skipped then.
		if(tex != null) {
			UM_ShareUtility.ShareMedia("Title", "Some text to share", tex);
		}
	}

	public void Deleat()
	{
		// Frees the captured texture before the panel closes.
		if(tex != null)
		{
			Destroy(tex);
		}

		ShareScreenShotPanelObj.SetActive (false);
		AdsControl.instace.ShowBanner();
    }

	public void ShowMoreAppPanel()
	{
		Debug.Log("======隐私政策");
		// Passes the pair u3dToJava_msg and "2" to gmTerminator.gm.gmst_sendMsgToAndroid.
		gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "2");
    }

    public void HideMoreAppPanel()
	{
		if(AdsControl.instace)
		{
			AdsControl.instace.HideBanner();
		}
		MoreAppsHandler.Instance.HideMoreApp();
	}
}
