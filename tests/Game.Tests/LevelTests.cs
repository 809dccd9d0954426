/*
 * Checks levelling: experience raises the level, which switches the living room to the level map,
 * where the pet figure tweens to the new level's button, and then to the rewards scene, which
 * credits coins once per level. LevelScenes registers a sceneLoaded hook that builds the map and
 * rewards scenes and refills the map and rewards fields on each load, so it is called before Boot.
 * The last test builds the info panel, experience bar and side menu directly and checks that a new
 * pet name survives Restart.
 */
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.FoodTests;

namespace Game.Tests
{
	public class LevelTests : GameWorld
	{
		/// <summary>
		/// Reassigned on each load of their scene, so after a reload they point at the new scene's
		/// controllers.
		/// </summary>
		LevelUp_UIController map;
		LevelUpRewards_UIController rewards;

		// The level map scene and the rewards scene, as their scene files hold them.
		void LevelScenes()
		{
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "LevelUp_Scene")
				{
					GameObject view = Go("Scroll View", null, typeof(UIPanel), typeof(UIScrollView));
					map = Go("Map", view.transform, typeof(UICenterOnChild), typeof(LevelUp_UIController)).GetComponent<LevelUp_UIController>();
					for (int i = 1; i <= 3; i++)
					{
						// Three map buttons 300 units apart on x; the second test expects the
						// first to keep its local position of (300, 0, 0).
						GameObject item = Go("LevelupunlockItems - " + i, map.transform, typeof(UISprite), typeof(UIButton));
						item.transform.localPosition = new Vector3(300 * i, 0, 0);
						Go("gift - Sprite", item.transform);
						Go("Label", item.transform, typeof(UILabel));
					}
					map.min_label = C<UILabel>("Min");
					map._upgrade_spund = new GameObject("Sound");
					map._upgrade_spund.SetActive(false);
					// The person tween starts disabled; its onFinished calls the map's
					// TweenMoveEnd.
					map.PersonMove = Go("Person", map.transform, typeof(TweenPosition));
					TweenPosition tp = map.PersonMove.GetComponent<TweenPosition>();
					tp.enabled = false;
					EventDelegate.Add(tp.onFinished, map.TweenMoveEnd);
				}
				else if (scene.name == "Scene_LevelUpRewards")
				{
					Go("UI Root/LevelUpRewards - Scene/BackGround-LevelUpRewards/ButtonShare", null);
					rewards = C<LevelUpRewards_UIController>("Rewards");
					rewards.L_Level = C<UILabel>("L1");
					rewards.L_GiveCoins = C<UILabel>("L2");
				}
			};
		}

		[Fact]
		public void Levels_ExperienceLevelsUpMovesPetOnMapAndGivesRewardCoins()
		{
			LevelScenes();
			Boot();
			// Ten minutes of this status update gives about 30 experience, which is level 1's
			// need, so a second later the level is 2 and the map is active.
			DALPetStatus.UpdateStatusByMinutes(10f, false, "S_sleep"); // ~30 exp: level 1 needs 30
			EngineHost.RunFor(1.1f);
			Assert.Equal(2, DALPetExp.GetCurrentLevel());
			Assert.Equal("LevelUp_Scene", SceneManager.GetActiveScene().name);
			EngineHost.RunFor(0.5f);
			Assert.True(map._upgrade_spund.activeSelf);
			// Button 2 takes the upgrade sprite while the view is still centred on button 1; a
			// second later the figure stands 0.2 above button 2.
			Assert.Equal("LevelButton-Upgrade", map.transform.Find("LevelupunlockItems - 2").GetComponent<UISprite>().spriteName);
			Assert.Equal("LevelupunlockItems - 1", map.GetComponent<UICenterOnChild>().centeredObject.name);
			EngineHost.RunFor(1f);
			Vector3 target = map.transform.Find("LevelupunlockItems - 2").position + new Vector3(0, 0.2f, 0);
			Assert.True(Vector3.Distance(target, map.PersonMove.transform.position) < 0.01f);

			// The rewards scene then shows level 2 and +50, so 200 + 50 = 250 coins.
			EngineHost.RunFor(2.2f);
			Assert.Equal("Scene_LevelUpRewards", SceneManager.GetActiveScene().name);
			Assert.Equal("2", rewards.L_Level.text);
			Assert.Equal("+50", rewards.L_GiveCoins.text);
			Assert.Equal(250, DALPetExp.GetCoinCount());
		}

		[Fact]
		public void Levels_RewardsGivenOnce_NoLevelUpWithoutExpOrAtTop()
		{
			LevelScenes();
			Boot();
			// 29 experience is one short of level 1's 30, so the room stays active.
			DALPetExp.AddEXP(29);
			EngineHost.RunFor(1.1f);
			Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
			SceneManager.LoadScene("LevelUp_Scene"); // at level 1 the pet stands on the first button, which stays in place
			EngineHost.Step(2);
			Transform first = map.transform.Find("LevelupunlockItems - 1");
			Assert.Equal(new Vector3(300, 0, 0), first.localPosition);
			Assert.Equal(first.position + new Vector3(0, 0.2f, 0), map.PersonMove.transform.position);
			SceneManager.LoadScene("LivingRoom_Scene");
			EngineHost.Step(2);
			DALPetExp.AddEXP(61); // 60 over: level 2's need
			EngineHost.RunFor(1.1f);
			Assert.Equal("LevelUp_Scene", SceneManager.GetActiveScene().name);
			SceneManager.LoadScene("LivingRoom_Scene");
			EngineHost.RunFor(1.1f); // levels up once more
			Assert.Equal(3, DALPetExp.GetCurrentLevel());
			Assert.True(DALPetItem.GetObjById("food_cake").IsBought()); // E_UpLevel:2 opens T_food_cake
			SceneManager.LoadScene("Scene_LevelUpRewards");
			EngineHost.Step(2);
			// Level 3's reward is +100, and 300 is the starting 200 plus that reward. Opening the
			// rewards again from map button 3 shows +100 but credits nothing more.
			Assert.Equal("+100", rewards.L_GiveCoins.text);
			Assert.Equal(300, DALPetExp.GetCoinCount());
			SceneManager.LoadScene("LevelUp_Scene"); // a map button opens the rewards
			EngineHost.Step(2);
			GameObject button = map.transform.Find("LevelupunlockItems - 3").gameObject;
			UIEventListener.Get(button).onClick(button);
			EngineHost.Step(2);
			Assert.Equal("+100", rewards.L_GiveCoins.text);
			Assert.Equal(300, DALPetExp.GetCoinCount()); // not given twice

			DALPetExp.AddEXP(100000);
			// UpLevel is called until it returns null; the climb stops at level 10, whose
			// experience figure is 660.
			while (DALPetExp.UpLevel() != null) { }
			Assert.Equal(10, DALPetExp.GetCurrentLevel());
			Assert.Equal(660f, DALPetExp.GetEXPofLevel());
			SceneManager.LoadScene("LivingRoom_Scene");
			// At the top level, a second in the room does not open the map.
			EngineHost.RunFor(1.1f);
			Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void Levels_InfoPanelShowsLevelExpNameAccelerator_Renames()
		{
			DALPetItem.GetObjById("sofa_01").Active(); // +5
			GameInfor_UIController info = C<GameInfor_UIController>("Info");
			info.L_Level = Go("Level", null, typeof(UILabel), typeof(CurrentLevel)).GetComponent<UILabel>();
			info.L_NameShow = C<UILabel>("N1"); info.L_NameShow1 = C<UILabel>("N2");
			info.L_Acc1 = C<UILabel>("A1"); info.L_Acc2 = C<UILabel>("A2");
			info.I_NameInput = C<UIInput>("Input");
			ExperienceProgressShow exp = C<ExperienceProgressShow>("Exp");
			exp.ExpSlider = C<UISlider>("Slider");
			exp.ExpOverlay = C<UISprite>("Overlay");
			LevelUIManager ui = C<LevelUIManager>("Side");
			ui._obj_panel = new GameObject("Panel", typeof(TweenPosition));
			ui._obj_girl = new GameObject("Girl"); ui._obj_setting = new GameObject("Setting");
			ui._button_girl = C<UIButton>("BG"); ui._button_setting = C<UIButton>("BS"); ui._button = C<UIButton>("Close");
			ui._obj_background = new GameObject("Back", typeof(BoxCollider));
			ui._obj_load = new GameObject("Load"); ui._begin = new GameObject("Begin").transform;
			ui._end = new GameObject("End").transform;
			ui._end.localPosition = new Vector3(400, 0, 0);
			// The overlay's fill follows the slider's 0.4 once frames run.
			exp.ExpSlider.value = 0.4f;
			EngineHost.RunFor(0.5f);

			Assert.Equal("1", info.L_Level.text);
			// Both accelerator labels show 5, the bonus of the active default sofa.
			Assert.Equal("5 5", info.L_Acc1.text + " " + info.L_Acc2.text);
			Assert.Equal(DALPetInfo.GetPetName(), info.L_NameShow.text);
			Assert.Equal(0.4f, exp.ExpOverlay.fillAmount, 3);
			Assert.False(ui._obj_load.activeSelf || ui._obj_girl.activeSelf);

			// ButtonGirl shows the girl page and the close button, enables the background collider
			// and tweens the panel to _end's x of 400; ButtonClose reverses all of these.
			ui.ButtonGirl();
			EngineHost.RunFor(1f);
			Assert.True(ui._obj_girl.activeSelf && ui._button.gameObject.activeSelf);
			Assert.True(ui._obj_background.GetComponent<BoxCollider>().enabled);
			Assert.Equal(400f, ui._obj_panel.transform.localPosition.x, 1);
			info.I_NameInput.value = "Mimi";
			// SetName copies the input's value into both name labels and stores it, as the read
			// after Restart shows.
			info.SetName();
			Assert.Equal("Mimi Mimi", info.L_NameShow.text + " " + info.L_NameShow1.text);
			ui.ButtonClose();
			EngineHost.RunFor(1f);
			Assert.False(ui._obj_girl.activeSelf || ui._obj_background.GetComponent<BoxCollider>().enabled);
			Assert.Equal(0f, ui._obj_panel.transform.localPosition.x, 1);
			Restart();
			Assert.Equal("Mimi", DALPetInfo.GetPetName());
		}
	}
}
