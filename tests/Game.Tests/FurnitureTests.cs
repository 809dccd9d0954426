/*
 * Exercises the living room's furniture screen end to end: free and paid buys, level locks, lock
 * buys, timed upgrades and the change effect that plays in the next room. Each test boots through
 * GameWorld with OnRoom set to AddFurnitureRoom, which builds the controller's loaders, buttons,
 * labels and panels as the living room loads. The tests then call the controller's click methods
 * and step the engine. Upgrade time is forced by moving ItemUpgradeController._lastTime back, and
 * the countdown is followed through its save file and across Restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class FurnitureTests : GameWorld
	{
		/// <summary>
		/// Set by AddFurnitureRoom, so these stay null until the living room has loaded in the
		/// current process.
		/// </summary>
		UIController_ChangeFurnitureScene Ui;
		/// <summary>
		/// Sofa loads T_sofa and Bed loads T_bed; LoadedItemId names the item of that type now
		/// placed in the room.
		/// </summary>
		ActivedItemPrefabLoader Sofa, Bed;

		/// <summary>
		/// Callers pass slash-separated paths and then read transform.parent of the result, so the
		/// in-between objects named in the path must exist under root.
		/// </summary>
		static T Add<T>(GameObject root, string path) where T : Component { return DressTests.Add<T>(root, path); }

		/// <summary>What the living room holds for furnishing: a loader per furniture type, its buttons, the panels and effects.</summary>
		void AddFurnitureRoom(string scene)
		{
			// Boot calls this for every room scene it loads, so only the living room gets a
			// furniture controller.
			if (scene != "LivingRoom_Scene") return;
			// Found by this name later: the first test expects its particle system to be playing
			// once an upgrade finishes, and the second test destroys it so the finish runs without
			// it.
			new GameObject("shengjitexiao", typeof(ParticleSystem), typeof(AudioSource));
			new GameObject("FurnitureEffect").AddComponent<ChangeFurnitureEffect>();
			GameObject root = new GameObject("FurnitureUI");
			Ui = root.AddComponent<UIController_ChangeFurnitureScene>();
			new GameObject("DeepBackground_SelectorUI");
			Ui.ItemLoaderList = new List<ActivedItemPrefabLoader>();
			Ui.FurnButtons = new List<GameObject>();
			// This order fixes the indexes used below and in the tests: index 0 is the sofa loader
			// and button, index 1 is the bed.
			foreach (string t in new[] { "T_sofa", "T_bed" })
			{
				ActivedItemPrefabLoader l = new GameObject(t).AddComponent<ActivedItemPrefabLoader>();
				l.ItemTypeId = t;
				Ui.ItemLoaderList.Add(l);
				UIButton b = Add<UIButton>(root, "Btn_" + t);
				b.gameObject.AddComponent<UISprite>();
				Add<UISprite>(b.gameObject, "Overlay").spriteName = "Up-" + t;
				Ui.FurnButtons.Add(b.gameObject);
			}
			Sofa = Ui.ItemLoaderList[0];
			Bed = Ui.ItemLoaderList[1];
			Ui.BuyFurnitureButton = Add<UIButton>(root, "Buy");
			Ui.IfUseElement = Add<UISlider>(root, "IfUse").gameObject;
			Add<UISprite>(Ui.IfUseElement, "StatusSprite_Thumb");
			Ui.UpgradeButton = Add<UIButton>(root, "UpgradeButton").gameObject;
			Ui.UpgradeUI = Add<UISprite>(root, "UpgradeUI").gameObject;
			Ui.FurnitureNameLable = Add<UILabel>(root, "Name");
			Ui.L_UpgradeFurName = Add<UILabel>(root, "UpgradeName");
			Ui.L_UpgradingFurName = Add<UILabel>(root, "UpgradingName");
			Ui.Buy_FurnitureCoinsLabel = Add<UILabel>(root, "BuyCoins");
			Ui.Upgrade_FurnitureCoinsLabel = Add<UILabel>(root, "UpgradeCoins");
			Ui.Upgrade_TotalMinLabel = Add<UILabel>(root, "UpgradeTime");
			Ui.UpgradeAccelerate_Lable = Add<UILabel>(root, "Accelerate");
			// The label is created at Unlock/Unlock_Label so that its parent, the Unlock object,
			// becomes the unlock element.
			Ui.UnlockElement = Add<UILabel>(root, "Unlock/Unlock_Label").transform.parent.gameObject;
			Ui.ItemInforUI = Add<UISprite>(root, "ItemInfor").gameObject;
			Ui.LockedUI = new GameObject("Locked");
			// The lock-buy test finds the three-times price label by this exact path.
			Add<UILabel>(Ui.LockedUI, "1-Sprite-greenBG/2-Sprite-transparentBG/UnlockLevelInfor_Label");
			Add<UILabel>(Ui.LockedUI, "1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label");
			Ui.LockedUI.SetActive(false);
			Ui.L_TimeCountShow = Add<UILabel>(root, "Upgrading/Time");
			// The countdown label's parent is the upgrading panel, which shows while an upgrade
			// runs.
			Ui.UpgradingTimeUI = Ui.L_TimeCountShow.transform.parent.gameObject;
		}

		GameObject EnterFurnitureRoom()
		{
			// Set before Boot so the sceneLoaded hook that Boot registers sees it when the saved
			// room loads.
			OnRoom = AddFurnitureRoom;
			return Boot();
		}

		static DALPetItem Item(string id) { return DALPetItem.GetObjById(id); }

		public FurnitureTests() { I2.Loc.LocalizationManager.CurrentLanguage = null; } // labels read in the starting language

		[Fact]
		public void Furnishing_BuyingAnUpgradeCountsDownThenPutsTheSofaInUse()
		{
			GameObject boot = EnterFurnitureRoom();
			// The room opens with the default sofa; buying it costs nothing and makes it both
			// bought and in use, which shows the in-use toggle.
			Assert.Equal("sofa_01", Sofa.LoadedItemId);
			Ui.Click_Buy(); // the free default sofa
			Assert.True(Item("sofa_01").IsBought() && Item("sofa_01").IsActive());
			Assert.True(Ui.IfUseElement.activeSelf);

			// The starting 200 coins plus 800 gives 1000; moving right selects Big Sofa (sofa_02),
			// whose one-minute upgrade costs 300, leaving 700.
			DALPetExp.AddCoin(800);
			Ui.CLick_Right();
			Assert.Equal("Big Sofa", Ui.FurnitureNameLable.text);
			Assert.True(Ui.UpgradeButton.activeSelf);
			Assert.Equal("1m0s", Ui.Upgrade_TotalMinLabel.text);
			Ui.Click_UpgredeBuy();
			EngineHost.Step(1);
			Assert.Equal(700, DALPetExp.GetCoinCount());
			Assert.True(ItemUpgradeController.IsUpgrading("sofa_02"));
			// While the timer runs, the item is bought but not yet in use, and the upgrading panel
			// replaces the item info panel.
			Assert.True(Item("sofa_02").IsBought() && !Item("sofa_02").IsActive());
			Assert.True(Ui.UpgradingTimeUI.activeSelf && !Ui.ItemInforUI.activeSelf);
			Assert.Equal("1m0s", Ui.L_TimeCountShow.text);

			boot.GetComponent<ItemUpgradeController>()._lastTime = DateTime.Now.AddSeconds(-61); // a minute passes
			// With the last tick 61 seconds back, these frames count past the 60-second total and
			// finish the upgrade.
			EngineHost.Step(30);
			Assert.False(ItemUpgradeController.IsUpgrading("sofa_02"));
			Assert.True(Item("sofa_02").IsActive() && !Item("sofa_01").IsActive());
			Assert.Equal("sofa_02", Sofa.LoadedItemId);
			Assert.True(GameObject.Find("shengjitexiao").GetComponent<ParticleSystem>().isPlaying);
			Assert.True(ChangeFurnitureEffect.IsChanged);
			Assert.False(Ui.UpgradingTimeUI.activeSelf);

			Ui.Click_Active(); // stop using it: the default sofa goes back in
			Assert.False(Item("sofa_02").IsActive());
			Assert.True(Item("sofa_01").IsActive());
			Assert.Equal("sofa_01", Sofa.LoadedItemId);
		}

		[Fact]
		public void Furnishing_UpgradeFinishedInTheRoomWhereItsMessageStarted_WithoutTheEffect()
		{
			// Exceptions logged inside frames are collected here and reported by the final
			// assertion.
			List<string> errors = new List<string>();
			Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception) errors.Add(m + st); };
			// There is no Boot here: the living room loads directly with the game's scene objects,
			// the furniture room, and an Upgrades object that holds both the upgrade controller
			// and the upgrading message. The effect object is destroyed.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				Program.AddSceneObjects(scene.name);
				AddFurnitureRoom(scene.name);
				UnityEngine.Object.Destroy(GameObject.Find("shengjitexiao"));
				new GameObject("Upgrades", typeof(ItemUpgradeController), typeof(UpgradingMessage));
			};
			SceneManager.LoadScene("LivingRoom_Scene");
			EngineHost.Step(2);
			DALPetExp.AddCoin(800);
			Ui.CLick_Right();
			Ui.Click_UpgredeBuy();
			GameObject.Find("Upgrades").GetComponent<ItemUpgradeController>()._lastTime = DateTime.Now.AddSeconds(-61);
			EngineHost.Step(30);
			Assert.True(Item("sofa_02").IsActive());
			Assert.Equal("sofa_02", Sofa.LoadedItemId);
			Assert.True(errors.Count == 0, string.Join("\n", errors));
		}

		[Fact]
		public void Furnishing_UpgradeCountdownGoesOnAcrossARestart()
		{
			GameObject boot = EnterFurnitureRoom();
			DALPetExp.AddCoin(800);
			Ui.CLick_Right();
			Ui.Click_UpgredeBuy();
			boot.GetComponent<ItemUpgradeController>()._lastTime = DateTime.Now.AddSeconds(-10);
			EngineHost.Step(15);
			// The timer save file: after 10 of the 60 seconds it records 50 seconds left for
			// sofa_02.
			string file = Path.Combine(Dir, "iuc");
			Assert.Contains("\"sofa_02\":50", File.ReadAllText(file));

			// Closed for 30 s: the saved time is 30 s back when the game starts again.
			string stamp = DateTime.Now.AddSeconds(-30).ToString("yyyy-MM-dd HH:mm:ss");
			// Rewrites the file as if it was saved 30 seconds ago with 50 seconds left, with
			// lastTime in the same yyyy-MM-dd HH:mm:ss form.
			File.WriteAllText(file, "{\"lastTime\":\"" + stamp + "\",\"upgradeTime\":{\"sofa_02\":50}}");
			Restart();
			EnterFurnitureRoom();
			Assert.True(ItemUpgradeController.IsUpgrading("sofa_02"));
			// 50 minus the 30 seconds away leaves 20; the range allows boot's own run time and the
			// whole-second stamp.
			Assert.InRange(ItemUpgradeController.GetSecondsToCompelete("sofa_02"), 18, 20);
			Assert.True(Ui.UpgradingTimeUI.activeSelf); // the sofa part opens on the upgrading item

			File.WriteAllText(file, "not json"); // a broken file: no timers, saved over
			Restart();
			Boot();
			// From the broken file the controller starts with no timers and writes a fresh file
			// that holds lastTime again.
			Assert.Equal(0, ItemUpgradeController.UpgradingCount);
			Assert.Contains("lastTime", File.ReadAllText(file));
		}

		[Fact]
		public void Furnishing_UpgradeRefusedShortOfCoinsOrWhileAnotherRuns()
		{
			EnterFurnitureRoom();
			Ui.CLick_Right();
			Ui.Click_UpgredeBuy(); // 200 coins, 300 asked
			Assert.False(ItemUpgradeController.IsUpgrading("sofa_02"));
			Assert.False(Item("sofa_02").IsBought());

			DALPetExp.AddCoin(1000);
			Ui.Click_UpgredeBuy();
			// Clicks the second button, the bed, through its UIEventListener, as a tap would.
			UIEventListener.Get(Ui.FurnButtons[1]).onClick(Ui.FurnButtons[1]);
			Ui.CLick_Right();
			Assert.Equal("bed_02", Bed.LoadedItemId);
			Ui.Click_UpgredeBuy(); // one upgrade at a time
			Assert.False(ItemUpgradeController.IsUpgrading("bed_02"));
			Assert.False(Item("bed_02").IsBought());
			// 200 + 1000 − 300 for the sofa upgrade gives 900; the refused bed upgrade took
			// nothing.
			Assert.Equal(900, DALPetExp.GetCoinCount());
		}

		[Fact]
		public void Furnishing_BuyNeedsLevel_LockBuyTakesThreeTimesThePrice()
		{
			EnterFurnitureRoom();
			Ui.CLick_Right(); // sofa_02: level 2, 300 coins
			DALPetExp.AddCoin(400);
			Ui.Click_Buy(); // level 1
			Assert.False(Item("sofa_02").IsBought());
			Assert.True(Ui.LockedUI.activeSelf);
			// The lock price is three times sofa_02's 300.
			Assert.Equal("900", Ui.LockedUI.transform.Find("1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label").GetComponent<UILabel>().text);
			Ui.Click_LockBuy(); // 600 < 900
			Assert.False(Item("sofa_02").IsBought());

			DALPetExp.AddCoin(400);
			// 1000 coins now cover 900: the item is bought and put in use at once, leaving 100.
			Ui.Click_LockBuy();
			Assert.True(Item("sofa_02").IsBought() && Item("sofa_02").IsActive());
			Assert.Equal(100, DALPetExp.GetCoinCount());
		}

		[Fact]
		public void Furnishing_ChangeEffectPlaysOnTheNextRoom_EvenInTheBedroom_NotWhileAsleep()
		{
			Boot();
			for (int seed = 0; seed < 4; seed++) // the bedroom's pose index varies with the random pick
			{
				UnityEngine.Random.InitState(seed);
				// The flag is set before the bedroom loads and the effect is added after it, so
				// its first frame sees the flag in the new room.
				ChangeFurnitureEffect.IsChanged = true;
				SceneManager.LoadScene("BedRoom_Scene");
				EngineHost.Step(1);
				new GameObject("FurnitureEffect").AddComponent<ChangeFurnitureEffect>();
				EngineHost.Step(1);
				Assert.Equal("default-changefurniture_001", Ani.m_currentAniClip);
				Assert.False(ChangeFurnitureEffect.IsChanged);
			}
			// While the pet sleeps, the effect leaves the flag set for a later room.
			DALPetInfo.SetSleeping(true);
			ChangeFurnitureEffect.IsChanged = true;
			new GameObject("FurnitureEffect").AddComponent<ChangeFurnitureEffect>();
			EngineHost.Step(1);
			Assert.True(ChangeFurnitureEffect.IsChanged);
		}

		[Fact]
		public void Furnishing_TestUpgradeFurCountsDownThenHidesItsPanel()
		{
			GameObject panel = new GameObject("Panel");
			TestUpgradeFur t = Add<TestUpgradeFur>(panel, "Counter");
			t.CountTotal = 3;
			t.L_TimeCountShow = Add<UILabel>(panel, "Time");
			t.P_TimeProgressBar = Add<UIProgressBar>(panel, "Bar");
			t.UpgradeEffect = new GameObject("Fx").AddComponent<ParticleSystem>();
			// One step before StartCount lets the component's own start run first.
			EngineHost.Step(1);
			t.StartCount();
			EngineHost.RunFor(1.05f);
			// About one second into three, the label shows 2 with its seconds suffix and the bar
			// stands at one third.
			Assert.Equal("2秒", t.L_TimeCountShow.text);
			Assert.Equal(1f / 3, t.P_TimeProgressBar.value, 3);
			// Past three seconds in all, the counter hides its parent panel and plays the effect.
			EngineHost.RunFor(2.1f);
			Assert.False(panel.activeSelf);
			Assert.True(t.UpgradeEffect.isPlaying);
		}
	}
}
