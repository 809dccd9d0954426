/*
 * Builds small Unity scenes in code and checks the AR camera screen, the pet touch control and the
 * room screenshot panel against them. SceneParts holds the shared pieces. ClearPlugins empties the
 * recorded plugin calls. Under and Fill create the objects that scene links would point to.
 * StatusUi assembles a status UI. Each CameraTests fact builds its scene through ArScene or Boot,
 * then drives it by calling component handlers or by feeding touches through Finger. Engine steps
 * between actions let Update and coroutines run. GAME_CAMERA is set per scene and cleared when the
 * test is disposed.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Scene objects for CameraTests and SideScreensTests.
	static class SceneParts
	{
		/// <summary>
		/// Resets each recorded plugin list and flag these tests read: saved photos, gallery
		/// availability, popups, shares, Flurry and Java calls. This way Assert.Single and
		/// Assert.Empty see only the current test's calls.
		/// </summary>
		public static void ClearPlugins()
		{
			AndroidCamera.Saved.Clear(); AndroidCamera.GalleryAvailable = false; MNPopup.Shown.Clear();
			UM_ShareUtility.Shared.Clear(); Analytics.Flurry.Reset(); AndroidJavaObject.Calls.Clear();
		}

		/// <summary>
		/// Walks the slash-separated path from parent, reusing a child found by name or creating
		/// one, and returns the last object. For example, "a/b" under R yields R/a/b, and a and b
		/// are created only if absent. SetParent with false keeps a new object's zero local
		/// position.
		/// </summary>
		public static GameObject Under(Transform parent, string path)
		{
			foreach (string n in path.Split('/'))
			{
				Transform c = parent.Find(n) ?? new GameObject(n).transform;
				c.SetParent(parent, false);
				parent = c;
			}
			return parent.gameObject;
		}

		// Empty object/component fields get objects, as the scene's links would.
		public static void Fill(Component c)
		{
			// GetFields() returns public fields, static ones included, hence the IsStatic check.
			// Fields that are already set keep their links.
			foreach (FieldInfo f in c.GetType().GetFields())
			{
				if (f.GetValue(c) != null || f.IsStatic) continue;
				GameObject g = new GameObject(f.Name);
				// A GameObject field gets a fresh object named after the field. A component field
				// gets that component added to the object, and a UIProgressBar first gets a
				// UISprite beside it.
				if (f.FieldType == typeof(GameObject)) f.SetValue(c, g);
				else if (typeof(Component).IsAssignableFrom(f.FieldType))
					f.SetValue(c, f.FieldType == typeof(UIProgressBar) ? g.AddComponent<UISprite>().gameObject.AddComponent(f.FieldType) : g.AddComponent(f.FieldType));
			}
		}

		/// <summary>
		/// Creates the UI root path ending in Share and an Ads object with AdsControl, then a
		/// UIStatusController. Its selected-scene sprite sits on a Selected child of a Room button,
		/// so S_Buttons[0] is that sprite's parent button. Fill runs after these links, so it
		/// leaves them alone. The share panel starts hidden.
		/// </summary>
		public static UIStatusController StatusUi()
		{
			Under(new GameObject("UI Root (3D)").transform, "Camera/MainSceneWidgets_Saloon/ObjPhoto/SpriteBG/Share");
			new GameObject("Ads", typeof(AdsControl));
			UIStatusController ui = new GameObject("Status").AddComponent<UIStatusController>();
			ui.S_SelectedSceneButton = Under(new GameObject("Room", typeof(UIButton)).transform, "Selected").AddComponent<UISprite>();
			ui.S_Buttons.Add(ui.S_SelectedSceneButton.transform.parent.GetComponent<UIButton>());
			ui.S_Labels.Add(new GameObject("RoomLabel").AddComponent<UILabel>());
			Fill(ui);
			ui.ShareScreenShotPanelObj.SetActive(false);
			return ui;
		}
	}

	/// <summary>
	/// xUnit makes a new instance for each fact, so the constructor clears plugin records before
	/// every test.
	/// </summary>
	public class CameraTests : GameWorld, IDisposable
	{
		CamerControl cam;
		PetTouchControl touch;
		GameObject pet, ground;

		public CameraTests() { SceneParts.ClearPlugins(); }

		/// <summary>
		/// Clears GAME_CAMERA before the inherited Dispose, so one test's camera list cannot carry
		/// into the next.
		/// </summary>
		void IDisposable.Dispose() { Environment.SetEnvironmentVariable("GAME_CAMERA", null); Dispose(); }

		/// <summary>
		/// cameras is a comma list of device names, or null. The main camera sits at z -10 facing
		/// the pet at the origin. The backdrop collider is offset to (4,0,5) so a drag can hit it
		/// apart from the pet.
		/// </summary>
		void ArScene(string cameras)
		{
			Environment.SetEnvironmentVariable("GAME_CAMERA", cameras);
			new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
			new GameObject("Fade", typeof(UISprite), typeof(FadeIn));
			pet = new GameObject("Pet", typeof(GLAniController));
			Ani = pet.GetComponent<GLAniController>();
			GiveModelAnimator();
			SceneParts.Under(pet.transform, "HS_head").AddComponent<BoxCollider>().gameObject.AddComponent<TouchSpot>();
			ground = new GameObject("Backdrop", typeof(BoxCollider));
			ground.transform.position = new Vector3(4, 0, 5);
			GameObject ar = new GameObject("AR");
			// The AR object stays inactive while its fields are wired, so PetTouchControl and
			// CamerControl get their Awake only on SetActive(true), with every link already
			// filled. RunFor(1f) then lets their startup finish.
			ar.SetActive(false);
			touch = ar.AddComponent<PetTouchControl>();
			touch.Obj_pet = pet;
			cam = ar.AddComponent<CamerControl>();
			touch.button_pause = new GameObject("Pause").AddComponent<UIButton>();
			SceneParts.Fill(cam);
			cam.camera_texture.sharedMaterial = Resources.Load<Material>("Materials/2");
			cam.panel_info.SetActive(false);
			cam.ObjPhoto.SetActive(false);
			ar.SetActive(true);
			EngineHost.RunFor(1f);
		}

		/// <summary>
		/// Sends Began at the object's screen point, then Moved and Ended at the same offset, one
		/// engine step each, so the whole offset arrives in a single move.
		/// </summary>
		static void Drag(GameObject go, Vector2 by)
		{
			Vector2 p = Camera.main.WorldToScreenPoint(go.transform.position);
			Finger(At(p, TouchPhase.Began));
			Finger(At(p + by, TouchPhase.Moved));
			Finger(At(p + by, TouchPhase.Ended));
		}

		/// <summary>
		/// Calling it with no touches sets an empty touch list, which ends a drag or pinch.
		/// </summary>
		static void Finger(params Touch[] t) { Input.SetTouches(t); EngineHost.Step(); }

		static Touch At(Vector2 p, TouchPhase ph, int id = 0) { return new Touch { fingerId = id, position = p, phase = ph }; }

		[Fact]
		public void ArCamera_PhotoSavedToGallerySharedAndDeleted()
		{
			ArScene("back,front");
			Assert.True(cam.panel_info.activeSelf);
			cam.Info();
			// Closing the info panel starts the first name listed in GAME_CAMERA, "back".
			Assert.True(!cam.panel_info.activeSelf && cam.activeCam.isPlaying && cam.activeCam.deviceName == "back");
			cam.ExchangeCamera();
			// The swap to "front" is checked only after one more step.
			EngineHost.Step();
			Assert.Equal("front", cam.activeCam.deviceName);
			Assert.Same(cam.activeCam, cam.camera_texture.material.mainTexture);

			cam.Photo();
			// Photo hides the main UI, stops the camera and pauses the pet animation right away.
			// The still is checked after 1.2 seconds.
			Assert.False(cam.ObjMain.activeSelf || cam.activeCam.isPlaying || touch.is_animation);
			EngineHost.RunFor(1.2f);
			Texture2D shot = Assert.IsType<Texture2D>(cam.texture_pothto.mainTexture);
			Assert.True(cam.ObjPhoto.activeSelf && shot.width == 1280);

			// Save and Share act on the shot only with the host set to Android and the gallery
			// available, as the next test shows.
			Application.HostPlatform = RuntimePlatform.Android;
			AndroidCamera.GalleryAvailable = true;
			cam.Save();
			Assert.Same(shot, Assert.Single(AndroidCamera.Saved).Image);
			cam.Share();
			Assert.Same(shot, Assert.Single(UM_ShareUtility.Shared).Image);

			cam.Deleat();
			EngineHost.Step();
			// Deleat restores the main UI, restarts the camera and resumes the animation.
			Assert.True(cam.ObjMain.activeSelf && !cam.ObjPhoto.activeSelf && cam.activeCam.isPlaying && touch.is_animation);
			cam.Share();
			// With the shot deleted, Share adds nothing, so the list still holds one entry.
			Assert.Single(UM_ShareUtility.Shared);
		}

		[Fact]
		public void ArCamera_NoPermissionOneFacingAndInfoOpenRefuse()
		{
			// A null GAME_CAMERA leaves no device to start.
			ArScene(null);
			cam.ExchangeCamera();
			Assert.Null(cam.activeCam); // no permission

			Restart();
			ArScene("back");
			Assert.False(cam.panel_info.activeSelf); // the info panel opens on the first launch only
			cam.ExchangeCamera();
			Assert.Equal("back", cam.activeCam.deviceName); // no front camera: no swap
			cam.Info();
			cam.Photo();
			Assert.True(cam.ObjMain.activeSelf); // refused while the info panel is open
			cam.Info();
			cam.Photo();
			EngineHost.RunFor(1.2f);
			cam.Save();
			Assert.Empty(AndroidCamera.Saved); // not a phone
			Application.HostPlatform = RuntimePlatform.Android;
			cam.Save();
			Assert.Equal("Failed", Assert.Single(MNPopup.Shown).Title);
		}

		[Fact]
		public void PetTouch_DragMovesOrRotatesPinchScalesResetAndPause()
		{
			ArScene("back");
			cam.Info();
			// A 200×100 pixel drag on the head moves the pet to (1, 0.5, 0), so in this scene 200
			// pixels equal one world unit.
			Drag(pet.transform.Find("HS_head").gameObject, new Vector2(200, 100));
			Assert.Equal(new Vector3(1, 0.5f, 0), pet.transform.position);
			Drag(ground, new Vector2(100, 0));
			// 310 is -50 degrees wrapped, the turn expected for a 100-pixel drag on the backdrop.
			Assert.Equal(310f, pet.transform.rotation.eulerAngles.y, 1); // turned, not moved
			Assert.Equal(1, pet.transform.position.x);

			// The fingers start 100 pixels apart, then spread to 200 and 300, so the pet grows. A
			// later frame closes them to 10 pixels, so it shrinks again.
			Finger(At(new Vector2(500, 300), TouchPhase.Began), At(new Vector2(600, 300), TouchPhase.Began, 1));
			Finger(At(new Vector2(450, 300), TouchPhase.Moved), At(new Vector2(650, 300), TouchPhase.Moved, 1));
			Finger(At(new Vector2(400, 300), TouchPhase.Moved), At(new Vector2(700, 300), TouchPhase.Moved, 1));
			float grown = pet.transform.localScale.x;
			Assert.True(grown > 1.03f);
			Finger(At(new Vector2(550, 300), TouchPhase.Moved), At(new Vector2(560, 300), TouchPhase.Moved, 1));
			Assert.True(pet.transform.localScale.x < grown);
			Finger();

			// ResetPOsition is expected to put the pet at (0,-3,-5) with scale 4.
			touch.ResetPOsition();
			Assert.True(pet.transform.position == new Vector3(0, -3, -5) && pet.transform.localScale == new Vector3(4, 4, 4));
			// PauseAnimation toggles the button sprite and is_animation. The second call restores
			// "zanting" before the info panel is opened.
			touch.PauseAnimation();
			Assert.True(touch.button_pause.normalSprite == "bofang" && !touch.is_animation);
			touch.PauseAnimation();
			cam.Info();
			touch.PauseAnimation(); // refused while the info panel is open
			Assert.Equal("zanting", touch.button_pause.normalSprite);
		}

		[Fact]
		public void Screenshot_ShotShownSavedSharedAndDeleted()
		{
			UIStatusController ui = null;
			// OnRoom builds the status UI when the room scene loads, so ui is set only after Boot.
			OnRoom = scene => ui = SceneParts.StatusUi();
			Boot();
			ui.ShareButtonClick(); // nothing before a shot
			ui.ShareScreenShot();
			// Two steps let the capture finish before the texture and banner are read.
			EngineHost.Step(2);
			Texture2D shot = Assert.IsType<Texture2D>(ui.screenShotTexture.mainTexture);
			Assert.True(ui.ShareScreenShotPanelObj.activeSelf && shot.height == 720 && AdsControl.Calls.Last() == "HideBanner");

			Application.HostPlatform = RuntimePlatform.Android;
			AndroidCamera.GalleryAvailable = true;
			ui.Save();
			Assert.Same(shot, Assert.Single(AndroidCamera.Saved).Image);
			Assert.Equal("Image Saved", MNPopup.Shown.Single().Title);
			ui.ShareButtonClick();
			Assert.Same(shot, Assert.Single(UM_ShareUtility.Shared).Image);

			ui.Deleat();
			EngineHost.Step();
			// Deleat hides the panel and calls ShowBanner again. A later ShareButtonClick then
			// shares nothing new.
			Assert.True(!ui.ShareScreenShotPanelObj.activeSelf && AdsControl.Calls.Last() == "ShowBanner");
			ui.ShareButtonClick();
			Assert.Single(UM_ShareUtility.Shared);
		}
	}
}
