/*
 * Boots the game through the shared test world and checks the start path: the boot scene's tables
 * and progress bar, which room opens, the standalone loader and its interstitial, and what the
 * Escape key does inside and outside a room. Tests that need a second launch call Restart and then
 * Boot again, so anything carried between launches has to pass through the save files in Dir.
 */
using System.IO;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameWorld
	{
		/// <summary>
		/// Its Start runs on the first frame after it is added, so Bar keeps the boot scene's
		/// slider even after loading has moved on to the room.
		/// </summary>
		class BarProbe : MonoBehaviour
		{
			public static UISlider Bar;
			void Start() { Bar = GameObject.Find("ProgressBar").GetComponent<UISlider>(); }
		}

		UISlider BootBar()
		{
			// The handler is attached before Boot so it sees Boot_Scene load, and a probe is added
			// only to that scene.
			SceneManager.sceneLoaded += (s, m) => { if (s.name == "Boot_Scene") new GameObject("Probe", typeof(BarProbe)); };
			Boot();
			return BarProbe.Bar;
		}

		[Fact]
		public void StartAndLoad_BootLoadsTablesThenTheDefaultRoom()
		{
			UISlider bar = BootBar();
			Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
			Assert.True(bar.value >= 0.99f);
			Assert.True(DALPetStatus.IsLoaded());
			Assert.NotNull(DALPetItem.GetObjById("top_01"));
			Assert.NotNull(DALItemType.GetObjById("T_food"));
			Assert.Null(DALPetItem.GetObjById("nosuchitem"));
			Assert.Equal(200, DALPetExp.GetCoinCount());
			// GameStart wrote the save: the next start is no longer the first one.
			Restart();
			Assert.False(DALPetInfo.IsFirstTimePlay());
		}

		[Fact]
		public void StartAndLoad_ReopensTheRoomSavedLastTime()
		{
			Boot();
			SceneManager.LoadScene("BedRoom_Scene");
			// Three frames are stepped before Restart, and the next Boot is expected to open
			// BedRoom_Scene rather than the living room.
			EngineHost.Step(3);
			Restart();
			Boot();
			Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void StartAndLoad_LoadSceneScriptLoadsBuildIndexOneShowingOneAd()
		{
			GoogleMobileAd.InterstitialReady = true;
			UISlider bar = new GameObject("Bar").AddComponent<UISlider>();
			new GameObject("Loader").AddComponent<LoadSceneScript>().LoadingProgressBar = bar;
			EngineHost.RunFor(2f);
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(1, GoogleMobileAd.InterstitialsShown);
		}

		[Fact]
		public void StartAndLoad_EscapeClosesAnOpenPanelThenQuitsSaving()
		{
			Boot();
			GameObject carousel = new GameObject("Carousel");
			UIGameShow show = new GameObject("GameShow").AddComponent<UIGameShow>();
			show.obj = carousel;
			show.sprite_bg = new UI2DSprite[0];
			show.sprite_down_point = new UISprite[0];
			new GameObject("Ads").AddComponent<AdsControl>();
			EngineHost.Step();
			show.Show1();
			Input.SetKey(KeyCode.Escape, true);
			EngineHost.Step();
			Input.SetKey(KeyCode.Escape, false);
			Assert.False(show.IsShow);
			Assert.False(carousel.activeSelf);
			Assert.False(EngineHost.QuitRequested);

			// The save is deleted first, so the File.Exists check can pass only if quitting wrote
			// it again. The second press comes 1.1 s after the first.
			string save = Path.Combine(Dir, "pi");
			File.Delete(save);
			EngineHost.RunFor(1.1f);
			Input.SetKey(KeyCode.Escape, true);
			EngineHost.Step();
			Assert.True(EngineHost.QuitRequested);
			Assert.True(File.Exists(save));
		}

		[Fact]
		public void StartAndLoad_EscapeOutsideARoomDoesNothing()
		{
			SceneManager.LoadScene("Scene_PickFood");
			new GameObject("Boot", typeof(InitController));
			Input.SetKey(KeyCode.Escape, true);
			EngineHost.Step(2);
			Assert.False(EngineHost.QuitRequested);
		}
	}
}
