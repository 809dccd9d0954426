/*
 * Drives the debug tools through the test GUI host and the engine steps. Run types a command into
 * the console, presses run and returns the text drawn right after the run button. The other facts
 * add OnScreenLogger, Test_ResourceMgr, Test1 and TestRun to bare objects and step the engine so
 * Start and Update run. They then check the items, logs, bones or sprites those components change.
 */
using System.Linq;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class DebugToolsTests : GameWorld
	{
		// Types a command into the Test_DAL console, presses "run" and returns the log it draws.
		static string Run(string cmd)
		{
			GUI.HostType(cmd);
			GUI.HostPress("run");
			EngineHost.Step(2);
			// The log is the first text drawn after the "run" label, read two steps after the
			// press.
			return GUI.DrawnText[GUI.DrawnText.IndexOf("run") + 1];
		}

		[Fact]
		public void DebugTools_ConsoleBuysAnItemAndShowsThePet()
		{
			Boot();
			string log = Run("BuyItem top_02");
			Assert.StartsWith("<BuyItem> [top_02]", log);
			Assert.Contains("E_BuyItem:top_02", log);
			Assert.True(DALPetItem.GetObjById("top_02").IsBought());
			Assert.Contains("Coins: 200", Run("Pet"));
		}

		[Fact]
		public void DebugTools_ConsoleCommandsAndRefusals()
		{
			Boot();
			Assert.Contains("BuyItem EatItem ActiveItem DASM USED LoadLevel", Run("help"));
			Assert.Equal("!not found cmd 'nosuch'", Run("nosuch"));
			Assert.EndsWith("not found item 'nosuch'", Run("BuyItem nosuch"));
			Assert.EndsWith("not found item ''", Run("EatItem"));
			// ListItem prints one "DALPetItem:" line per id given, and M prints one for every
			// item.
			Assert.Equal(2, Run("ListItem top_01,top_02").Split('\n').Count(l => l.StartsWith("DALPetItem:")));
			Assert.Equal(DALPetItem.AllList().Count, Run("M").Split('\n').Count(l => l.StartsWith("DALPetItem:")));
			Run("ActiveItem top_02");
			Assert.True(DALPetItem.GetObjById("top_02").IsActive());
			Run("BuyItem food_apple");
			Assert.Contains("E_EatItem:food_apple", Run("EatItem food_apple"));
			// The apple bought through the console is eaten, leaving a stock of 0.
			Assert.Equal(0, DALPetItem.GetObjById("food_apple").GetBoughtCount());

			float hunger = DALPetStatus.GetStatusObj_Hunger().GetValue();
			// A non-number argument leaves hunger unchanged, while "DASM 10" is expected to lower
			// it by 3.
			Run("DASM abc");
			Assert.Equal(hunger, DALPetStatus.GetStatusObj_Hunger().GetValue(), 2);
			Run("DASM 10");
			Assert.Equal(hunger - 3f, DALPetStatus.GetStatusObj_Hunger().GetValue(), 1);
			// USED applies a JSON effect dictionary, and sleep is expected to land at 29.
			Run("USED {\"S_sleep\":-50}");
			Assert.Equal(29f, DALPetStatus.GetStatusObj_Sleep().GetValue(), 1);

			// "ex" raises a test exception, which the logger counts once.
			Run("ex");
			OnScreenLogger logger = OnScreenLogger.GetSingleton();
			Assert.Equal(1, logger.loggedCount);
			Assert.Contains(logger.m_onScreenLogs, l => l.Contains("Exception: test Exception"));

			Run("LoadLevel 2");
			Assert.Equal("DiningRoom_Scene", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void DebugTools_OnScreenLoggerKeepsTheLastTwentyLines()
		{
			OnScreenLogger logger = new GameObject("Log").AddComponent<OnScreenLogger>();
			// 25 lines go in and the last 20 stay, so 25 − 20 = 5 and the first kept line is
			// line5.
			for (int i = 0; i < 25; i++)
				Debug.Log("line" + i);
			EngineHost.Step();
			Assert.Equal(20, logger.m_onScreenLogs.Count);
			Assert.EndsWith("line5", logger.m_onScreenLogs[0]);
			Assert.EndsWith("line24", GUI.DrawnText.Last());
			Assert.Equal(0, logger.loggedCount);

			// Errors also go to GLConsole, which prints them.
			System.IO.TextWriter was = System.Console.Out;
			System.IO.StringWriter printed = new System.IO.StringWriter();
			System.Console.SetOut(printed);
			EngineHost.Quiet = false;
			try { Debug.LogError("boom"); }
			finally { EngineHost.Quiet = true; System.Console.SetOut(was); }
			Assert.Equal(1, logger.loggedCount);
			Assert.Contains("[GL] boom", printed.ToString());
		}

		[Fact]
		public void DebugTools_ResourceTesterLoadsEveryLoaderSortedByType()
		{
			ActivedItemPrefabLoader top = new GameObject("T_top").AddComponent<ActivedItemPrefabLoader>();
			ActivedItemPrefabLoader hair = new GameObject("T_hair").AddComponent<ActivedItemPrefabLoader>();
			Test_ResourceMgr t = new GameObject("Tester").AddComponent<Test_ResourceMgr>();
			EngineHost.Step(2);
			// The loaders are ordered by type name, so T_hair comes before T_top.
			Assert.Equal(new[] { hair, top }, t.Loaders);
			Assert.Equal("top_01", top.LoadedItemId);
			Assert.Equal("hair_01", hair.LoadedItemId);

			GUI.HostPress(">"); // the drawn panel: the first row is the hair's
			EngineHost.Step();
			Assert.Equal("hair_02", hair.LoadedItemId);
			GUI.HostPress("On");
			EngineHost.Step();
			Assert.True(DALPetItem.GetObjById("hair_02").IsActive());
			GUI.HostPress("Off");
			EngineHost.Step();
			Assert.False(DALPetItem.GetObjById("hair_02").IsActive());
		}

		[Fact]
		public void DebugTools_Test1CopiesTouchSpotsOntoMatchingBones()
		{
			GameObject src = new GameObject("Source");
			GameObject srcBone = new GameObject("Bip Head");
			srcBone.transform.SetParent(src.transform, false);
			new GameObject("HS_head", typeof(BoxCollider), typeof(TouchSpot)).transform.SetParent(srcBone.transform, false);
			GameObject model = new GameObject("Model");
			GameObject spine = new GameObject("Spine");
			spine.transform.SetParent(model.transform, false);
			GameObject bone = new GameObject("Bip Head");
			bone.transform.SetParent(spine.transform, false);
			// Test1 copies the HS_head spot from Source's "Bip Head" onto the model's bone of the
			// same name, even though that bone is nested under Spine.
			model.AddComponent<Test1>().obj = src;
			EngineHost.Step();
			Transform copy = bone.transform.Find("HS_head");
			Assert.NotNull(copy);
			Assert.NotNull(copy.GetComponent<TouchSpot>());
			model.AddComponent<Test1>().obj = src; // the scene opened again: Start runs again
			EngineHost.Step();
			// A second Start finds the copy already there and adds none, leaving one child.
			Assert.Equal(1, bone.transform.childCount);
		}

		[Fact]
		public void DebugTools_TestRunClickTogglesTheRunnerAnimation()
		{
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			GameObject runner = new GameObject("RunnerSprite");
			UISprite sprite = runner.AddComponent<UISprite>();
			sprite.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
			sprite.atlas.spriteList.Add(new UISpriteData("run_0"));
			new GameObject("TestRun").AddComponent<TestRun>();
			EngineHost.Step();
			// The first click adds a UISpriteAnimation at 20 frames per second.
			UIEventListener.Get(player).onClick(player);
			Assert.Equal(20, runner.GetComponent<UISpriteAnimation>().framesPerSecond);
			sprite.spriteName = "run_5";
			// Clicking again while the sprite is mid-run removes the animation and shows run_0
			// after a step.
			UIEventListener.Get(player).onClick(player);
			EngineHost.Step();
			Assert.Null(runner.GetComponent<UISpriteAnimation>());
			Assert.Equal("run_0", sprite.spriteName);
		}
	}
}
