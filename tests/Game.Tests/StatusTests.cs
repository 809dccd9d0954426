/*
 * Checks how the pet's needs age, both from a saved quit time while the app was closed and while
 * it runs. It also covers which need the status controller picks, the reminders queued on pause,
 * dropping of save rows that fail decryption, and a status screen built by hand for the room
 * scene. SaveInfo must run before Boot so that the boot reads it. Value, Add and Need read one
 * status, change it and re-evaluate it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using DAL;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StatusTests : GameWorld
	{
		void SaveInfo(double minutesAgo, bool sleeping)
		{
			// The time is local, in the save's format. A negative minutesAgo puts the quit time in
			// the future.
			string t = DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd HH:mm:ss");
			File.WriteAllText(Path.Combine(Dir, "pi"), "{\"sleeping\":" + (sleeping ? "true" : "false") + ",\"lastQuitTime\":\"" + t + "\"}");
		}

		static float Value(string id) { return DALPetStatus.GetObjById(id).GetValue(); }
		static void Add(string id, double v) { DALPetStatus.UpdateStatusByEffectDict(new Dictionary<string, double> { { id, v } }); }
		/// <summary>
		/// Fifteen frames are stepped so the controller has re-evaluated after a change before
		/// _CurrentStatus is read.
		/// </summary>
		static StatusController.EnumStatus Need() { EngineHost.Step(15); return StatusController.GetSingleton()._CurrentStatus; }

		[Fact]
		public void StatusAgeing_TimeWhileClosedAppliesThenPauseRemindsAndResumeCancels()
		{
			SaveInfo(200, false);
			Boot();
			// Hunger starts at 80 and falls 0.3 per minute, so 200 minutes closed gives 80 - 60 =
			// 20. The range allows for the moments between SaveInfo and Boot.
			Assert.InRange(Value("S_hunger"), 19.5f, 20.1f);
			Assert.InRange(Value("S_sleep"), 59.5f, 60.1f);
			Assert.Equal(StatusController.EnumStatus.WANTEAT, StatusController.GetSingleton()._CurrentStatus);

			EngineHost.Pause(true);
			NotificationParams n = Assert.Single(NotificationManager.Pending);
			Assert.Equal("I'm hungry! Please feed me.", n.Message);
			// Hunger is already below its alert, so the reminder is due after a fixed 600 seconds.
			Assert.Equal(600, n.Delay.TotalSeconds);
			EngineHost.Pause(false);
			Assert.Empty(NotificationManager.Pending);
			Assert.Equal(1, NotificationManager.CancelAllCount);
		}

		[Fact]
		public void StatusAgeing_DecreasesClampedAtMinAndSleepRisesWhileSleeping()
		{
			DALPetStatus.UpdateStatusByMinutes(30, true, "S_sleep");
			Assert.Equal(100f, Value("S_sleep"));
			// While sleeping, S_sleep fills to 100, and hunger falls 30 × 0.3 = 9 to 71.
			Assert.Equal(71f, Value("S_hunger"), 3);
			DALPetStatus.UpdateStatusByMinutes(1000, false, "S_sleep");
			// ReLoad rereads the stored values, so the clamp at MinValue is checked on what was
			// saved and not only in memory.
			DALPetStatus.ReLoad();
			Assert.All(DALPetStatus.AllList(), s => Assert.Equal(s.MinValue, s.GetValue()));
			Add("S_happy", 500);
			Assert.Equal(100f, Value("S_happy"));
		}

		[Fact]
		public void StatusAgeing_SleepingPetWakesWhenSleepIsFull()
		{
			SaveInfo(30, true);
			Boot();
			Assert.Equal(100f, Value("S_sleep"));
			Assert.False(DALPetInfo.IsSleeping());
		}

		[Fact]
		public void StatusAgeing_QuitTimeInTheFutureIsIgnored()
		{
			SaveInfo(-24 * 60, false);
			Boot();
			// A quit time in the future leaves hunger at its starting 80.
			Assert.Equal(80f, Value("S_hunger"), 1);
		}

		[Fact]
		public void StatusAgeing_NeedsInOrderHungerSleepHappiness()
		{
			Boot();
			// Each step lowers one more need. The expected statuses show hunger winning over sleep
			// and sleep over happiness, and a sleeping pet no longer reports sleep.
			Assert.Equal(StatusController.EnumStatus.DEFAULT, Need());
			Add("S_happy", -60);
			Assert.Equal(StatusController.EnumStatus.NOTHAPPY, Need());
			Add("S_sleep", -70);
			Assert.Equal(StatusController.EnumStatus.WANTSLEEP, Need());
			DALPetInfo.SetSleeping(true);
			Assert.Equal(StatusController.EnumStatus.NOTHAPPY, Need());
			Add("S_hunger", -60);
			Assert.Equal(StatusController.EnumStatus.WANTEAT, Need());
		}

		[Fact]
		public void StatusAgeing_PauseRemindsOfTheNearestNeedAndRunningUpgrades()
		{
			Boot();
			// The 60 passed here comes back as the second reminder's 60-second delay.
			Assert.True(ItemUpgradeController.AddUpgradingItem("sofa_02", 60));
			EngineHost.Pause(true);
			Assert.Equal(2, NotificationManager.Pending.Count);
			// Hunger reaches its alert first: (80 - 30) / 0.3 minutes.
			Assert.Equal("I'm hungry! Please feed me.", NotificationManager.Pending[0].Message);
			// 50 / 0.3 ≈ 166.7 minutes, about 10 000 seconds. The lower bound leaves room for
			// frames already run.
			Assert.InRange(NotificationManager.Pending[0].Delay.TotalSeconds, 9990, 10002);
			Assert.Equal("Big Sofa has been upgraded", NotificationManager.Pending[1].Message);
			Assert.Equal(60, NotificationManager.Pending[1].Delay.TotalSeconds);
			// Resuming resets what the pet was doing.
			Mic.MStartListen();
			EngineHost.Pause(false);
			Assert.Equal(GLMicController.StatusEnum.NONE, Mic._Status);
		}

		[Fact]
		public void SaveData_RowThatFailsDecryptionIsDroppedAndDeleted()
		{
			Model.MWPetItem.Save("top_02", true, false, true, 1);
			Model.MWPetItem.Save("top_03", true, false, false, 1);
			// Only top_03's Opens column is corrupted, so top_02 stays readable.
			Model.ModelGlobalHelper.PetDB.ExecuteNonQuery("update t_PetItem set Opens='garbage' where ItemId='top_03'");
			Model.MWPetItem w = Assert.Single(Model.MWPetItem.GetList());
			Assert.Equal("top_02", w.ItemId);
			Assert.True(w.IsActive);
			// A row count of 1 shows the bad row was deleted from the table, not only skipped by
			// GetList.
			Assert.Equal(1, Model.ModelGlobalHelper.PetDB.ExecuteQuery("select * from t_PetItem").Rows.Count);
		}

		// The status screen as the room scene holds it.
		UIStatusController Ui;
		TipBombBoxScirpt Tips;

		/// <summary>
		/// Creates a GameObject, parents it without keeping world position when a parent is given,
		/// and returns the added component.
		/// </summary>
		static T Make<T>(string name, Transform parent = null) where T : Component
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}

		/// <summary>
		/// Builds an inactive tip panel whose tweens start disabled, with the alpha tween ending at
		/// 0 so showing it fades it out.
		/// </summary>
		static GameObject Panel(string name)
		{
			GameObject p = new GameObject(name, typeof(UISprite), typeof(TweenScale), typeof(TweenAlpha));
			p.GetComponent<TweenScale>().enabled = false;
			TweenAlpha a = p.GetComponent<TweenAlpha>();
			a.enabled = false;
			a.to = 0f;
			p.SetActive(false);
			return p;
		}

		void AddStatusScreen()
		{
			Transform t = new GameObject("UI Root (3D)").transform;
			// Each segment becomes a child of the previous one, giving a nested chain under UI
			// Root (3D).
			foreach (string n in "Camera/MainSceneWidgets_Saloon/ObjPhoto/SpriteBG/Share".Split('/'))
				t = Make<Transform>(n, t);
			UIStatusController s = Ui = Make<UIStatusController>("Status");
			UIButton b = Make<UIButton>("RoomButton");
			s.S_Buttons.Add(b);
			s.S_Labels.Add(Make<TweenAlpha>("RoomLabel").gameObject.AddComponent<UILabel>());
			s.S_SelectedSceneButton = Make<UISprite>("Selected", b.transform);
			UISprite[] bgs = new UISprite[5];
			UIProgressBar[] bars = new UIProgressBar[5];
			for (int i = 0; i < 5; i++)
			{
				bars[i] = Make<UIProgressBar>("Bar" + i);
				bars[i].gameObject.AddComponent<UISprite>();
				bgs[i] = Make<UISprite>("Bg" + i);
			}
			s.P_EntertainmentDegree = bars[0]; s.P_EntertainmentDegreeBg = bgs[0];
			s.P_EatingDegree = bars[1]; s.P_EatingDegreeBg = bgs[1];
			s.P_ShowerDegree = bars[2]; s.P_ShowerDegreeBg = bgs[2];
			s.P_SleepDegree = bars[3]; s.P_SleepDegreeBg = bgs[3];
			s.p_BeaytyDegree = bars[4]; s.p_BeaytyDegreeBg = bgs[4];
			s.S_AudioControlSprite = Make<UISprite>("Sound");
			s.S_ExperienceDegree = Make<UISprite>("Exp");
			s.L_Level = Make<UILabel>("Level");
			s.L_CoinsCount = Make<UILabel>("Coins");
			s.L_ExpAcc = Make<UILabel>("ExpAcc");
			Tips = Make<TipBombBoxScirpt>("Tips");
			Tips._panel_obj_eat = Panel("Eat");
			Tips._panel_obj_sleep = Panel("Sleep");
			Tips._panel_obj_calen = Panel("Clean");
			Tips._panel_obj_beau = Panel("Beau");
			// Only the eat and sleep fades call end handlers; the clean and beauty panels get
			// none.
			EventDelegate.Add(Tips._panel_obj_eat.GetComponent<TweenAlpha>().onFinished, Tips.PanelEatEnd);
			EventDelegate.Add(Tips._panel_obj_sleep.GetComponent<TweenAlpha>().onFinished, Tips.PanelSleepEnd);
		}

		[Fact]
		public void StatusScreen_ShowsBarsCoinsLevelAndTheTipOfTheFirstLowNeed()
		{
			OnRoom = scene => AddStatusScreen();
			Boot();
			Add("S_hunger", -60);
			DALPetExp.AddEXP(15);
			EngineHost.Step(2);
			Assert.InRange(Ui.S_ExperienceDegree.fillAmount, 0.49f, 0.55f);
			// Hunger 20 out of 100 gives 0.2 on the eating bar.
			Assert.Equal(0.2f, Ui.P_EatingDegree.value, 3);
			Assert.Equal(0.22f, Ui.P_EatingDegreeBg.fillAmount, 3);
			// The low eating bar is expected at depth 3, while the entertainment bar at 0.8 is
			// expected at depth 5.
			Assert.Equal(3, Ui.P_EatingDegree.GetComponent<UISprite>().depth);
			Assert.Equal(0.8f, Ui.P_EntertainmentDegree.value, 3);
			Assert.Equal(5, Ui.P_EntertainmentDegree.GetComponent<UISprite>().depth);
			Assert.Equal(0.8f, Ui.P_ShowerDegree.value, 3);
			Assert.Equal(0.5f, Ui.p_BeaytyDegree.value, 3);
			Assert.Equal("200", Ui.L_CoinsCount.text);
			Assert.Equal("1", Ui.L_Level.text);
			Assert.Equal("0", Ui.L_ExpAcc.text);
			Assert.True(Tips._panel_obj_eat.activeSelf);
			Assert.False(Tips._panel_obj_sleep.activeSelf);

			// Fades after 5 s, then stays hidden while hunger stays low, until re-armed.
			EngineHost.RunFor(6.5f);
			Assert.False(Tips._panel_obj_eat.activeSelf);
			// After the fade the panel is hidden with alpha back at 1, so the next PanelShowEat
			// starts fully visible.
			Assert.Equal(1f, Tips._panel_obj_eat.GetComponent<UISprite>().alpha);
			Tips.PanelShowEat(true);
			Assert.True(Tips._panel_obj_eat.activeSelf);
		}

		[Fact]
		public void StatusScreen_NoTipWhileSleepingAndSoundAndShowHideToggle()
		{
			OnRoom = scene => AddStatusScreen();
			Boot();
			DALPetInfo.SetSleeping(true);
			Add("S_sleep", -70);
			EngineHost.Step(2);
			// Sleep is low, but the pet is sleeping, so no sleep tip is expected.
			Assert.False(Tips._panel_obj_sleep.activeSelf);
			Assert.Equal("Voice-Saloon", Ui.S_AudioControlSprite.spriteName);
			Ui.AudioControlButtonClick();
			Assert.False(DALPetInfo.UseSound);
			Assert.Equal("Ban-Saloon", Ui.S_AudioControlSprite.spriteName);

			GameObject panel = new GameObject("Panel");
			// A new GameObject starts active, so this toggle hides it. UIController's toggle then
			// shows it again.
			Ui.SetEnableOrDisable(panel);
			Assert.False(panel.activeSelf);
			UIController ui = Make<UIController>("UI");
			ui.SetEnableOrDisable(panel);
			Assert.True(panel.activeSelf);
			panel.SetActive(false);
			ui.SetEnable(panel);
			Assert.True(panel.activeSelf);
		}
	}
}
