/*
 * Checks scene navigation through SceneChangerBehaviourScript. Hot spot names load their scenes, a
 * back history returns through them, and refused moves leave the active scene and the history
 * unchanged. Presses go through a UIButton on a tapped collider; static calls go through Frame,
 * which runs a call inside Update as a button handler would. Also checks that back presses show an
 * ad on every fourth press, and that the language popup fills itself and switches labels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class ScenesTests : GameWorld
	{
		/// <summary>
		/// Name of the active scene, checked after each move.
		/// </summary>
		static string Active { get { return SceneManager.GetActiveScene().name; } }

		static SceneChangerBehaviourScript Changer(string hotSpot, bool isBack = false)
		{
			SceneChangerBehaviourScript c = new GameObject("hs", typeof(SceneChangerBehaviourScript)).GetComponent<SceneChangerBehaviourScript>();
			c._HotSpotName = hotSpot;
			c._IsBack = isBack;
			return c;
		}

		static void Go(string scene)
		{
			SceneManager.LoadScene(scene);
			// One step so the load takes effect before the test goes on.
			EngineHost.Step();
		}

		/// <summary>A room button: the changer's handler on the button's click, pressed with a tap through the UI camera.</summary>
		static void Press(SceneChangerBehaviourScript c)
		{
			// Adds a UICamera to the main camera only once, so taps reach NGUI buttons.
			if (Camera.main.GetComponent<UICamera>() == null)
				Camera.main.gameObject.AddComponent<UICamera>();
			c.gameObject.AddComponent<BoxCollider>();
			c.transform.position = new Vector3(3, 0, 0);
			// ClickMethod is hooked to the button's click, as a room button would be.
			EventDelegate.Add(c.gameObject.AddComponent<UIButton>().onClick, c.ClickMethod);
			Tap(c.gameObject);
		}

		/// <summary>Runs a call inside a frame, as a button handler runs.</summary>
		class InFrame : MonoBehaviour
		{
			public System.Action Do;
			/// <summary>
			/// Clears Do before calling it, so the call runs only once across the stepped frames.
			/// </summary>
			void Update() { System.Action d = Do; Do = null; if (d != null) d(); }
		}

		internal static void Frame(System.Action call)
		{
			new GameObject("frame").AddComponent<InFrame>().Do = call;
			EngineHost.Step(2);
		}

		[Fact]
		public void MovingBetweenScenes_HotSpotLoadsItsSceneAndBackReturns()
		{
			Boot();
			Press(Changer("hs_bedroom"));
			Assert.Equal("BedRoom_Scene", Active);
			Press(Changer("", isBack: true));
			Assert.Equal("LivingRoom_Scene", Active);
			Assert.True(SceneChangerBehaviourScript.IsSceneHistroyEmpty());
		}

		[Fact]
		public void SceneChanger_HistoryKeepsTheLastFiveScenes()
		{
			Go("LivingRoom_Scene");
			// Six moves from the living room. The history keeps five earlier scenes, so the oldest
			// living room entry drops out. Five Backs return Living, Cloak, MakeUp, Bed and
			// Dining, and a sixth Back is refused.
			foreach (string hs in new[] { "hs_diningroom", "hs_bedroom", "hs_makeuproom", "hs_cloakroom", "hs_livingroom", "hs_diningroom" })
				Frame(() => Assert.True(SceneChangerBehaviourScript.GotoByHotSpotName(hs, true)));
			foreach (string back in new[] { "LivingRoom_Scene", "CloakRoom_Scene", "MakeUpRoom_Scene", "BedRoom_Scene", "DiningRoom_Scene" })
			{
				Frame(() => Assert.True(SceneChangerBehaviourScript.Back()));
				Assert.Equal(back, Active);
			}
			Assert.False(SceneChangerBehaviourScript.Back());
		}

		[Fact]
		public void SceneChanger_RefusesUnknownHotSpotSameSceneOldHubAndEmptyBack()
		{
			Go("LivingRoom_Scene");
			// An unknown hot spot, the current room's own hot spot, Back with an empty history and
			// the LittleGameSelector scene are each refused.
			Assert.False(Changer("hs_nosuchspot").Click());
			Assert.False(Changer("hs_livingroom").Click());
			Assert.False(Changer("", isBack: true).Click());
			Assert.False(SceneChangerBehaviourScript.GotoScene("LittleGameSelector", false));
			EngineHost.Step();
			Assert.Equal("LivingRoom_Scene", Active);
			Assert.True(SceneChangerBehaviourScript.IsSceneHistroyEmpty());
		}

		[Fact]
		public void SceneChanger_BackButtonsShowAnAdOnlyEveryFourthPress()
		{
			Go("LivingRoom_Scene");
			// Only the host ad is ready, so the fourth back press shows the video ad and counts it
			// once.
			Advertisement.HostReady = true;
			GoogleMobileAd.InterstitialReady = false;
			SceneChangerBehaviourScript back = Changer("", isBack: true);
			for (int i = 0; i < 3; i++)
				back.BackClickMethod();
			Assert.Empty(Advertisement.Shown);
			back.BackClickMethod();
			Assert.Equal(new[] { "video" }, Advertisement.Shown);
			Assert.Equal(1, Commondata.vedio_count);
			// the room buttons keep their own count
			SceneChangerBehaviourScript room = Changer("hs_livingroom");
			// Three room presses after that show no second ad.
			for (int i = 0; i < 3; i++)
				room.ClickMainSceneMethod();
			Assert.Single(Advertisement.Shown);
		}

		[Fact]
		public void Languages_SelectionFillsThePopupAndSwitchesTheLabels()
		{
			GameObject popup = new GameObject("Language", typeof(UIPopupList), typeof(LanguageSelection));
			MyLocalization label = new GameObject("Label", typeof(MyLocalization)).GetComponent<MyLocalization>();
			label._MyKey = "Wanteat";
			label._Mylable = new GameObject("L").AddComponent<UILabel>();
			label._MyPopList = popup.GetComponent<UIPopupList>();
			EngineHost.Step();
			UIPopupList list = popup.GetComponent<UIPopupList>();
			// The popup is filled with both languages and starts on English.
			Assert.Equal(new[] { "English", "Chinese" }, list.items);
			Assert.Equal("English", list.value);
			label.ChangedLabelText();
			Assert.Equal("I'm hungry! Please feed me.", label._Mylable.text);

			list.value = "Chinese";
			Assert.Equal("Chinese", Localization.language);
			Assert.Equal("我饿了，快给我吃点东西吧！", label.GetKeyValue("Wanteat"));
			Assert.Equal(new[] { "English", "Chinese" }, list.items);

			// An unknown language is ignored, and Chinese stays selected.
			list.value = "Klingon";
			Assert.Equal("Chinese", Localization.language);
		}
	}
}
