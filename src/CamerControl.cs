/*
 * Shows a live camera feed on a mesh, switches between front and rear cameras, and captures
 * screenshots that can be shared or saved to the gallery. On awake a coroutine asks for camera
 * permission, builds one texture per facing and plays the rear one, and Update keeps the mesh
 * showing whichever is active. Photo hides the main UI, pauses the feed and captures the screen a
 * second later, then shows the photo panel; CloseObjMain undoes this. While the info panel flag is
 * set, camera switching, photos and the pet's reset and pause are refused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamerControl : MonoBehaviour {
	private WebCamTexture frontWebcamTexture;
	private WebCamTexture rearWebcamTexture;
	private WebCamDevice[] devices = null;
	[HideInInspector]
	public	WebCamTexture activeCam;
	public	MeshRenderer camera_texture;
	/// <summary>
	/// Set in Awake; PetTouchControl reads info_is_visible through it.
	/// </summary>
	public  static CamerControl instance;
	public	bool info_is_visible = false;
	public  GameObject panel_info;

	public  GameObject	ObjMain;
	public  GameObject 	ObjPhoto;
	public	UITexture 	texture_pothto = null;
	/// <summary>
	/// Latest screenshot, created by getTexture2d and destroyed by CloseObjMain or Deleat.
	/// </summary>
	private Texture2D 	t = null;
	private string 		shareLink = "https://play.google.com/store/apps/details?id=com.example.petapp";
	private bool		photo_paused_animation = false;

	private void Awake () {

		SA.Common.Pattern.Singleton<AndroidCamera>.Instance.OnImageSaved += OnAndroidImageSaved;

		// Camera setup finishes later, so this ChangeTextureSize sees a null activeCam and does
		// nothing; PlayCamera applies it once a camera plays.
		StartCoroutine(test());
		ChangeTextureSize();
		instance = this;

		// The info panel opens by itself only on the first launch, tracked by a PlayerPrefs flag
		// set to 1.
		if ( PlayerPrefs.GetInt("Is_First_LoadAr",0) == 0 ) {
			 PlayerPrefs.SetInt("Is_First_LoadAr",1);
			 Info();
		}
	}


	IEnumerator test(){

		yield return new WaitForSeconds(0.5f);
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		if (Application.HasUserAuthorization(UserAuthorization.WebCam)) {
			devices = WebCamTexture.devices;
			string rearCamName = string.Empty;
			string frontCamName = string.Empty;

			// With several devices of one facing the last one listed wins; a facing with none
			// keeps string.Empty, which HasFrontCamera checks for.
			for (int i = 0; i < devices.Length; i++) {
				if (devices[i].isFrontFacing) 
					frontCamName = devices[i].name;
				else 
					rearCamName = devices[i].name;
			}


			frontWebcamTexture = new WebCamTexture (frontCamName);
			rearWebcamTexture = new WebCamTexture (rearCamName);

			frontWebcamTexture.Stop ();
			rearWebcamTexture.Stop ();

			activeCam = rearWebcamTexture;

			PlayCamera ();
		}


		yield break;
	}

	private void PlayCamera() {
		if (activeCam != null)
        {
			activeCam.Play ();
			ChangeTextureSize ();
		}
	}

	private void PauseCamera() {
		if (activeCam != null) {
			activeCam.Pause ();
		}
	}

	private bool HasFrontCamera() {
		// ExchangeCamera calls this only once activeCam is set, so frontWebcamTexture exists by
		// then; in the editor switching is always refused.
		if (Application.isEditor) return false;
		return frontWebcamTexture.deviceName != string.Empty;
	}

	public void ExchangeCamera() {

		if ( info_is_visible ) return;

		if ( activeCam == null ) return;

		if (!HasFrontCamera ()) return;

		if (activeCam != null) {
			activeCam.Stop ();
			if (activeCam == frontWebcamTexture)
				activeCam = rearWebcamTexture;
			else
				activeCam = frontWebcamTexture;
			
			activeCam.Play ();
			ChangeTextureSize ();
		}

	}

	public void Info() {
		if ( info_is_visible == true ) {
			info_is_visible = false;
		}else {
			info_is_visible = true;
		}

		if ( panel_info != null ) {
			panel_info.SetActive(info_is_visible);
		}
	}

	/// <summary>
	/// SaveImage only starts a coroutine, so the UI is hidden and the feed paused well before the
	/// screen is read, and the shot shows that frozen frame.
	/// </summary>
	public void Photo() {

		if ( info_is_visible == true ) return;

		if ( ObjMain != null ) {
			ObjMain.SetActive(false);
		}


		SaveImage ();

		PauseCamera ();

		if ( PetTouchControl.instance.is_animation == true ) {
			PetTouchControl.instance.PauseAnimation();
			photo_paused_animation = true;
		}
	}

	private void WaitSaveImage() {

		if ( ObjPhoto != null ) {
			ObjPhoto.SetActive(true);
		}

		if ( t != null ) {
			texture_pothto.mainTexture = t;
		}
	}

	public void CloseObjMain() {
		if ( ObjMain != null ) {
			ObjMain.SetActive(true);
		}

		if ( ObjPhoto != null ) {
			ObjPhoto.SetActive(false);
		}

		if ( t != null ) {
			// Frees the texture; Unity's equality then treats t as null, so Share ignores it until
			// the next photo.
			GameObject.Destroy(t);
		}

		PlayCamera ();

		// PauseAnimation toggles, so it is called only to resume an animation that Photo paused;
		// one already paused before the photo stays paused.
		if ( photo_paused_animation == true ) {
			photo_paused_animation = false;
			PetTouchControl.instance.PauseAnimation ();
		}
	}

	public void Left() {
	}


	public void Right() {
	}


	public void Deleat() {
		if ( t != null ) {
			GameObject.Destroy(t);
		}

		CloseObjMain ();
	}

	public void Share() {
		if ( t != null ) {
			Debug.LogWarning("share screen shot ...");
			UM_ShareUtility.ShareMedia("Share to Friends", "I found a Cool talking Game,the link is "+ shareLink + " ,I Wish play with you.Come join me!", t);
		}
	}


	/// <summary>
	/// The front feed gets Z scale -0.8 and Euler (0, 90, -90), the rear +0.8 and (0, -90, 90),
	/// flipping the mesh between the two facings.
	/// </summary>
	private void ChangeTextureSize() {
		if ( activeCam != null ) {
			if (activeCam == frontWebcamTexture) {
				if ( camera_texture != null ) {
					camera_texture.transform.localScale = new Vector3( 1f, 1f, -0.8f);
					camera_texture.transform.rotation = Quaternion.Euler(0, 90, -90);
				}
			}else if (activeCam == rearWebcamTexture){
				if ( camera_texture != null ) {
					camera_texture.transform.localScale = new Vector3( 1f, 1f, 0.8f);
					camera_texture.transform.rotation = Quaternion.Euler(0, -90, 90);
				}				
			}
		}
	}

	private void Update () {
		if ( camera_texture != null && activeCam != null ) {
			camera_texture.material.mainTexture = activeCam;
		}
	}

	public void SaveImage() {
		
		StartCoroutine(getTexture2d());

	}

	IEnumerator getTexture2d(){

		if ( GameObject.Find ("Fade").GetComponent<FadeIn> () != null ) {
			GameObject.Find ("Fade").GetComponent<FadeIn> ().StartFadeIn (1f);
		}
		// Waits a second for the fade, then for the end of the frame, because ReadPixels must run
		// after rendering to copy a finished full-screen image.
		yield return new WaitForSeconds (1f);
		yield return new WaitForEndOfFrame ();

		t = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		t.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, false);
		t.Apply ();
		WaitSaveImage();

	}


	void OnDestroy(){
		if(SA.Common.Pattern.Singleton<AndroidCamera>.Instance != null) {
			SA.Common.Pattern.Singleton<AndroidCamera>.Instance.OnImageSaved -= OnAndroidImageSaved;
		}
		MonoBehaviour.print("Script was destroyed");

		// Stops both feeds so the device camera is not left running after this component is gone.
		if(frontWebcamTexture != null) {
			frontWebcamTexture.Stop();
			frontWebcamTexture = null;
		}
		if(rearWebcamTexture != null) {
			rearWebcamTexture.Stop();
			rearWebcamTexture = null;
		}
		
		activeCam = null;
	}

	/// <summary>
	/// Only Android and iPhone builds save; only the Android path reports back, through
	/// OnAndroidImageSaved.
	/// </summary>
	public void Save() {
		SaveImageToGalalry (t);
	}

	public void SaveImageToGalalry (Texture2D image) {
		switch (Application.platform) {
		case RuntimePlatform.Android:
			SA.Common.Pattern.Singleton<AndroidCamera>.Instance.SaveImageToGallery(image, "Screenshot");
			break;
		case RuntimePlatform.IPhonePlayer:
			SA.Common.Pattern.Singleton<IOSCamera>.Instance.SaveTextureToCameraRoll(image);
			break;
		}
	}

	void OnAndroidImageSaved(GallerySaveResult res) {
		UM_ImageSaveResult result = new UM_ImageSaveResult(res.imagePath, res.IsSucceeded);
		OnImageSaved(result);
	}


	/// <summary>
	/// Shows the saved path or a failure message, each with an Ok action that does nothing more.
	/// </summary>
	void OnImageSaved(UM_ImageSaveResult result) {
		if (result.IsSucceeded) {
			var popup = new MNPopup(
				"Image Saved", result.imagePath
			);
			
			popup.AddAction("Ok", delegate {
				
			});
			
			popup.Show();
		} else {
			var popup = new MNPopup(
				"Failed", "Image Save Failed"
			);
			
			popup.AddAction("Ok", delegate {
				
			});
			
			popup.Show();
		}
	}
}
