/*
 * Drives the pet scenes through the engine host and checks the results through the animator's
 * current clip, the clip name on its AudioSource and the DAL status values. Each test boots the
 * game world, and may first have OnRoom add scene objects. It then sets needs with Set, advances
 * frames or seconds, and taps or touches hot spots that Spot builds on colliders. TipBox supplies
 * four tip panels that start inactive; the tests expect the eat panel to be switched on when
 * hunger is low.
 */
using System.Linq;
using DAL;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class PetTests : GameWorld
	{
		/// <summary>
		/// Sets a status to an absolute value by adding the difference to its current value through
		/// AddValue. For example, at 50, Set(id, 30) adds -20.
		/// </summary>
		internal static void Set(string id, float v) { DALPetStatus s = DALPetStatus.GetObjById(id); s.AddValue(v - s.GetValue()); }
		internal static float Get(string id) { return DALPetStatus.GetObjById(id).GetValue(); }
		/// <summary>
		/// Builds a named object at (x, y, 0) with the given components plus a BoxCollider, so that
		/// taps and touches through the camera can land on it.
		/// </summary>
		internal static GameObject Spot(string name, float x, float y, params System.Type[] types)
		{
			GameObject go = new GameObject(name, types);
			go.AddComponent<BoxCollider>();
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}
		/// <summary>
		/// Feeds one touch of the given phase and advances a single frame, so each phase is handled
		/// on its own frame.
		/// </summary>
		static void Touch(Vector3 screen, TouchPhase phase) { Input.SetTouches(new Touch { position = screen, phase = phase }); EngineHost.Step(1); }
		/// <summary>
		/// Projects the object's world position through the main camera to get a screen point to
		/// use as a touch position.
		/// </summary>
		static Vector3 Screen(GameObject go) { return Camera.main.WorldToScreenPoint(go.transform.position); }
		/// <summary>
		/// Name of the clip the animator last started; the tests compare it with the clip names
		/// they expect.
		/// </summary>
		string Clip { get { return Ani.m_currentAniClip; } }
		/// <summary>
		/// Name of the clip on the animator's AudioSource, or null when no clip is assigned.
		/// Several tests expect it to equal Clip.
		/// </summary>
		string Voice { get { AudioClip c = Ani.GetComponent<AudioSource>().clip; return c == null ? null : c.name; } }

		/// <summary>
		/// Creates the tip box with four panels, each with UIWidget and two tweens. The p array
		/// maps to calen, beau, sleep and eat in that order.
		/// </summary>
		static TipBombBoxScirpt TipBox()
		{
			TipBombBoxScirpt tip = new GameObject("Tips").AddComponent<TipBombBoxScirpt>();
			GameObject[] p = Enumerable.Range(0, 4).Select(i => new GameObject("tip" + i, typeof(UIWidget), typeof(TweenScale), typeof(TweenAlpha))).ToArray();
			// Panels start inactive, so an active panel later shows that the code under test
			// opened it.
			foreach (GameObject g in p) g.SetActive(false);
			tip._panel_obj_calen = p[0]; tip._panel_obj_beau = p[1]; tip._panel_obj_sleep = p[2]; tip._panel_obj_eat = p[3];
			return tip;
		}

		[Fact]
		public void IdleBehaviour_FinishedClipPlaysTheSceneIdleWithItsVoice()
		{
			Boot();
			// 1.2 s lets the opening clip finish, so an idle clip and its matching voice are
			// chosen.
			EngineHost.RunFor(1.2f);
			Assert.Contains(Clip, new[] { "idle_001", "idle_002" });
			Assert.Equal(Clip, Voice);
		}

		[Fact]
		public void IdleBehaviour_NeedsPickTheirIdleAndSofaSleepWalkComeFirst()
		{
			Boot();
			// Hunger of 10 counts as a pending need. Each later step puts the previous need back
			// to 80 before lowering the next one, so only one need is low at a time.
			Set("S_hunger", 10);
			EngineHost.RunFor(1.5f);
			Assert.StartsWith("wanteat_", Clip);
			Set("S_hunger", 80); Set("S_sleep", 10);
			EngineHost.RunFor(1.5f);
			Assert.StartsWith("wantsleep_", Clip);
			Set("S_sleep", 80); Set("S_happy", 10);
			EngineHost.RunFor(1.5f);
			Assert.StartsWith("nothappy_", Clip);
			Assert.Equal(Clip, Voice);
			// The sofa, sleeping and moving flags are each set with the others cleared, so each is
			// checked for picking its own clip over the idle.
			DALPetInfo.SetSitSoFa(true);
			EngineHost.RunFor(1.2f);
			Assert.Contains(Clip, new[] { "sit_00", "sit_01" });
			DALPetInfo.SetSitSoFa(false); DALPetInfo.SetSleeping(true);
			EngineHost.RunFor(1.2f);
			Assert.Contains(Clip, new[] { "liedown_05", "liedown_01" });
			DALPetInfo.SetSleeping(false); DALPetInfo.SetMoving(true);
			EngineHost.RunFor(1.2f);
			Assert.Equal("walk_00", Clip);
		}

		[Fact]
		public void IdleBehaviour_ChartMenuArrowsStepThroughExtrasUnlessANeedIsPending()
		{
			// Set before Boot, so the tip panels exist for the rest of the test.
			OnRoom = s => TipBox();
			Boot();
			// Three extra clips paired by index with three sounds. BUttonRight gives index 1, so
			// dance_2 plays with idle_002. Two ButtonLeft calls then go to dance_1 and wrap round
			// to dance_3.
			Ani._RandomAniAll = new[] { "dance_1", "dance_2", "dance_3" }.Select(n => new AnimationClip { name = n }).ToArray();
			Ani._RandomAniAllSound = new[] { "idle_001", "idle_002", "wave_001" };
			GameObject up3 = new GameObject("up3", typeof(TweenPosition)), up5 = new GameObject("up5");
			ChartMenuAni menu = new GameObject("Arrows").AddComponent<ChartMenuAni>();
			menu._hs_up3 = up3; menu._hs_up5 = up5;
			// 20 frames let the arrow menu start; both arrow objects must then be active.
			EngineHost.Step(20);
			Assert.True(up3.activeSelf && up5.activeSelf);
			menu.BUttonRight();
			Assert.Equal("dance_2", Clip);
			Assert.Equal("idle_002", Voice);
			menu.ButtonLeft(); menu.ButtonLeft();
			Assert.Equal("dance_3", Clip);
			// From dance_3 a step right would wrap to dance_1. With hunger low, the clip must not
			// be dance_1 and the eat tip must show instead.
			Set("S_hunger", 10);
			EngineHost.Step(20);
			menu.BUttonRight();
			Assert.NotEqual("dance_1", Clip);
			Assert.True(TipBombBoxScirpt.instace._panel_obj_eat.activeSelf);
		}

		[Fact]
		public void IdleBehaviour_RandomAnimBehaviorSetsIDIntFrom1ToRange()
		{
			Boot();
			// Range 3 should give IDInt 1, 2 or 3 on each play. Sixty plays make it near certain
			// that all three appear, and the exact set also rules out 0 and 4.
			Ani.girlAnim.AddBehaviour(new RandomAnimBehavior { Range = 3 });
			var seen = new System.Collections.Generic.HashSet<int>();
			for (int i = 0; i < 60; i++) { Ani.girlAnim.Play("s" + i); seen.Add(Ani.girlAnim.GetInteger("IDInt")); }
			Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(v => v));
		}

		[Fact]
		public void TouchingThePet_HeadTapPlaysItsReactionAndRaisesHappiness()
		{
			Boot();
			float happy = Get("S_happy");
			// One tap on the head hot spot; happiness must rise by exactly 3.
			Tap(GameObject.Find("HS_head"));
			Assert.StartsWith("touch-head_", Clip);
			Assert.Equal(Clip, Voice);
			Assert.Equal(happy + 3, Get("S_happy"));
		}

		[Fact]
		public void TouchingThePet_ThreeQuickHeadTapsGiveTheSpecialReaction()
		{
			Boot();
			GameObject head = GameObject.Find("HS_head");
			// Gaps of 1.1 s keep each of these taps a plain head touch. The third tap then starts
			// a quick run: its third tap plays damage_25 and its fourth plays down_20_p.
			Tap(head); EngineHost.RunFor(1.1f); Tap(head); EngineHost.RunFor(1.1f); Tap(head);
			Assert.StartsWith("touch-head_", Clip);
			Tap(head); Tap(head);
			Assert.Equal("damage_25", Clip);
			Tap(head);
			Assert.Equal("down_20_p", Clip);
		}

		[Fact]
		public void TouchingThePet_TapsRefusedWhileAsleepOrANeedIsPending()
		{
			// The tail spot only has TouchSpot. Tapping it, like the refused head taps, must leave
			// happiness unchanged by the end.
			OnRoom = s => { TipBox(); Spot("HS_tail", 3, 0, typeof(TouchSpot)); };
			Boot();
			GameObject head = GameObject.Find("HS_head");
			float happy = Get("S_happy");
			Tap(GameObject.Find("HS_tail"));
			DALPetInfo.SetSleeping(true);
			Tap(head);
			Assert.DoesNotContain("touch", Clip);
			DALPetInfo.SetSleeping(false);
			Set("S_hunger", 10);
			// Frames for the low hunger to be noticed; the head tap is then refused and the eat
			// tip is shown.
			EngineHost.Step(20);
			Tap(head);
			Assert.DoesNotContain("touch", Clip);
			Assert.True(TipBombBoxScirpt.instace._panel_obj_eat.activeSelf);
			Assert.Equal(happy, Get("S_happy"));
		}

		[Fact]
		public void TouchingThePet_StrokingTheFaceCleansEvery088sWithCoins()
		{
			Boot();
			GameObject coin = new GameObject("coin", typeof(ParticleSystem));
			coin.SetActive(false);
			// The face spot gets its coin effect and AudioSource assigned before its first frame.
			TouchSpotFace face = Spot("HS_face", 3, 0, typeof(TouchSpotFace), typeof(AudioSource)).GetComponent<TouchSpotFace>();
			face._coineffect = coin; face._clip = face.GetComponent<AudioSource>();
			// One frame so the face spot starts before the touch begins.
			EngineHost.Step(1);
			Set("S_clean", 50);
			Vector3 p = Screen(face.gameObject);
			Touch(p, TouchPhase.Began);
			// Sixty moved frames raise cleanliness from 50 to exactly 60 with only the coin effect
			// playing. From 95, the same stroke stops at 100, so the gain caps there.
			for (int i = 0; i < 60; i++) Touch(p, TouchPhase.Moved);
			Assert.Equal(60, Get("S_clean"));
			Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), ps => ps.isPlaying);
			Set("S_clean", 95);
			for (int i = 0; i < 60; i++) Touch(p, TouchPhase.Moved);
			Assert.Equal(100, Get("S_clean"));
			Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), ps => ps.isPlaying);
		}

		[Fact]
		public void TouchingThePet_AudioHotSpotPlaysUnlessTheMicIsBusy()
		{
			Boot();
			GameObject tv = Spot("AudioHotSpot_tv", 3, 0, typeof(AudioHotSpot));
			// The hot spot takes names with a folder prefix, and the played clip is checked by the
			// name without it.
			tv.GetComponent<AudioHotSpot>().AudioNames = new[] { "c/wave_001" };
			EngineHost.Step(1);
			Tap(tv);
			Assert.Equal("wave_001", tv.GetComponent<AudioSource>().clip.name);
			// The clip is cleared, so the next check shows whether Play assigned a new one; with
			// the mic status at RECORD it must not.
			tv.GetComponent<AudioSource>().clip = null;
			Mic._Status = GLMicController.StatusEnum.RECORD;
			tv.GetComponent<AudioHotSpot>().Play();
			Assert.Null(tv.GetComponent<AudioSource>().clip);
		}

		[Fact]
		public void TouchingThePet_GirlMoveSwipePosesAndTapWalksToSofaAndSits()
		{
			GameObject sofa = null;
			// Adds a nav agent and GirlMove to the pet, and a 40x40 floor collider at z 5 behind
			// the scene. Also adds a sofa hot spot and four sofa points, the first at (-2, 0, 0),
			// where the pet must end up.
			OnRoom = s =>
			{
				GameObject.Find("Pet").AddComponent<NavMeshAgent>();
				GirlMove move = GameObject.Find("Pet").AddComponent<GirlMove>();
				GameObject floor = Spot("AudioHotSpot_ground", 0, 0);
				floor.transform.position = new Vector3(0, 0, 5);
				floor.GetComponent<BoxCollider>().size = new Vector3(40, 40, 1);
				sofa = Spot("AudioHotSpot_sofa1", -4, 2);
				move._safa_points = Enumerable.Range(0, 4).Select(i => new GameObject("SofaPoint" + i)).ToArray();
				move._safa_points[0].transform.position = new Vector3(-2, 0, 0);
			};
			Boot();
			Vector3 p = new Vector3(900, 200, 0);
			// A 100-pixel horizontal swipe from (900, 200) plays kick_25.
			Touch(p, TouchPhase.Began); Touch(p + new Vector3(100, 0, 0), TouchPhase.Ended);
			Assert.Equal("kick_25", Clip);
			// Tapping the sofa starts a walk; 3 s later the pet has stopped and sits at the first
			// sofa point.
			Tap(sofa);
			Assert.True(DALPetInfo.IsMoving());
			Assert.Equal("walk_00", Clip);
			EngineHost.RunFor(3f);
			Assert.False(DALPetInfo.IsMoving());
			Assert.True(DALPetInfo.IsSitSoFa());
			Assert.Contains(Clip, new[] { "sit_00", "sit_01" });
			Assert.Equal(new Vector3(-2, 0, 0), Ani.transform.position);
			// Tapping away from the sofa stands the pet up and sets it moving again.
			Input.Tap(p); EngineHost.Step(3);
			Assert.False(DALPetInfo.IsSitSoFa());
			Assert.True(DALPetInfo.IsMoving());
		}

		[Fact]
		public void TouchingThePet_DirtFollowsCleanlinessAndTheCleanerShowsTheCleaningSpot()
		{
			Boot();
			// DirtSetter adds a last material named dirtface; the test expects alpha 0 at the
			// starting cleanliness and 0.7 at cleanliness 30, i.e. one minus cleanliness over 100.
			GameObject faceMesh = new GameObject("face-001", typeof(MeshRenderer), typeof(DirtSetter));
			EngineHost.Step(2);
			Material dirt = faceMesh.GetComponent<Renderer>().materials.Last();
			Assert.StartsWith("dirtface", dirt.name);
			Assert.Equal(0f, dirt.color.a);
			Set("S_clean", 30);
			EngineHost.RunFor(1.1f);
			Assert.Equal(0.7f, faceMesh.GetComponent<Renderer>().materials.Last().color.a, 3);

			// The panel fades to alpha 0, and AlpheEnd runs when the fade finishes. PanelClean
			// shows the panel within a frame, and it is hidden again by 6.5 s.
			GameObject panel = new GameObject("panel_clean", typeof(UIWidget), typeof(TweenAlpha));
			PanelClean pc = new GameObject("PanelClean").AddComponent<PanelClean>();
			pc.panel_clean = panel;
			panel.GetComponent<TweenAlpha>().to = 0;
			panel.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(pc.AlpheEnd));
			panel.SetActive(false);
			EngineHost.Step(1);
			Assert.True(panel.activeSelf);
			EngineHost.RunFor(6.5f);
			Assert.False(panel.activeSelf);

			// The cleaning spot is found by name: starting a drag shows it, stopping hides it, and
			// a second drag shows it again.
			GameObject cleanSpot = new GameObject("HS_CleanFace");
			DragAndDrop_Cleaner cleaner = new GameObject("Cleaner").AddComponent<DragAndDrop_Cleaner>();
			EngineHost.Step(1);
			cleaner.StartDragging();
			Assert.True(cleanSpot.activeSelf);
			cleaner.StopDragging(null);
			Assert.False(cleanSpot.activeSelf);
			cleaner.StartDragging();
			Assert.True(cleanSpot.activeSelf);
		}

		/// <summary>
		/// Loads a scene, runs one second so it can start, and returns its LightSwitch, which
		/// OnRoom creates in the sleep tests.
		/// </summary>
		GameObject Room(string scene)
		{
			SceneManager.LoadScene(scene);
			EngineHost.RunFor(1f);
			return GameObject.Find("LightSwitch");
		}

		[Fact]
		public void Sleeping_LightsOffSleepsInTheBedroomAndLightsOnWakesElsewhere()
		{
			// Builds the lights, switch, mask and sleep modifier in every loaded room.
			// IsBedRoomScene is true only for BedRoom_Scene, and it decides which of the two Z
			// particle children plays.
			OnRoom = s =>
			{
				new GameObject("Lights");
				Spot("LightSwitch", -3, -2, typeof(LightHotSpot));
				GameObject mask = new GameObject("Mask", typeof(SleepingMask));
				new GameObject("SleepingMask - Control - Simple Button").transform.SetParent(mask.transform);
				SleepSceneModifier ssm = new GameObject("SleepSceneModifier").AddComponent<SleepSceneModifier>();
				ssm.IsBedRoomScene = s == "BedRoom_Scene";
				new GameObject("ZZForSleepScene", typeof(ParticleSystem)).transform.SetParent(ssm.transform);
				new GameObject("ZZForOtherScene", typeof(ParticleSystem)).transform.SetParent(ssm.transform);
			};
			Boot();
			GameObject bedSwitch = Room("BedRoom_Scene");
			Tap(bedSwitch);
			// Turning the light off in the bedroom removes Lights, puts the pet to sleep and plays
			// a lie-down clip.
			Assert.Null(GameObject.Find("Lights"));
			Assert.True(DALPetInfo.IsSleeping());
			Assert.Contains(Clip, new[] { "liedown_05", "liedown_01" });
			EngineHost.RunFor(1f);
			Assert.True(GameObject.Find("Mask").transform.GetChild(0).gameObject.activeSelf);
			Assert.True(GameObject.Find("ZZForSleepScene").GetComponent<ParticleSystem>().isPlaying);

			GameObject sw = Room("LivingRoom_Scene");
			// In the living room the sleeping pet is held at (200, -5, 200) with the other-scene
			// Zs playing. Switching the light on wakes it, and 3.5 s later it is back at the
			// origin with the Zs and mask off.
			Assert.Equal(new Vector3(200, -5, 200), Ani.transform.position);
			Assert.True(GameObject.Find("ZZForOtherScene").GetComponent<ParticleSystem>().isPlaying);
			Tap(sw);
			Assert.False(DALPetInfo.IsSleeping());
			Assert.Contains(Clip, new[] { "liedown_04", "liedown_00" });
			EngineHost.RunFor(3.5f);
			Assert.Equal(Vector3.zero, Ani.transform.position);
			Assert.False(GameObject.Find("ZZForOtherScene").GetComponent<ParticleSystem>().isPlaying);
			Assert.False(GameObject.Find("Mask").transform.GetChild(0).gameObject.activeSelf);
		}

		[Fact]
		public void Sleeping_AlmostRestedPetOnlyTurnsTheLightsOff()
		{
			OnRoom = s => { new GameObject("Lights"); Spot("LightSwitch", -3, -2, typeof(LightHotSpot)); };
			Boot();
			// At sleep 95 the pet is almost rested, so the switch only removes the lights.
			Set("S_sleep", 95);
			Tap(GameObject.Find("LightSwitch"));
			Assert.Null(GameObject.Find("Lights"));
			Assert.False(DALPetInfo.IsSleeping());
		}
	}
}
