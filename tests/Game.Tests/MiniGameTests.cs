/*
 * Drives the mini-game hub, the rewarded-video gift in the living room, the draw-line selector and
 * a girl animation. Ad outcomes come from host flags. EnterHub boots once, builds the hub through
 * a sceneLoaded hook, then enters it with a scene-changer button. GiftRoom boots and builds the
 * gift, the ad panels and the messager in the living room. Advertisement.HostReady and NextResult,
 * GoogleMobileAd.InterstitialReady and CloseInterstitial set outcomes, and gmTerminator.Sent
 * records messages sent to Java.
 */
using System.Linq;
using DAL;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class MiniGameTests : GameWorld
	{
		static string Active { get { return SceneManager.GetActiveScene().name; } }
		static GameObject Child(GameObject parent, string name) { GameObject go = new GameObject(name); go.transform.SetParent(parent.transform, false); return go; }

		LittleGameController Ctl;
		LittleGameSelectorUI UI;
		GameObject LoadBg, NoStrength;

		/// <summary>Boots into the living room, then enters the mini-game hub with a room button; the hub holds what its scene would.</summary>
		void EnterHub(bool selectorOnly = false, int firstRandom = 1)
		{
			// The build list is replaced so the hub and the draw-line game can be loaded by name
			// alongside the boot scene and the rooms.
			SceneManager.SetBuildScenes(new[] { "Boot_Scene" }.Concat(Rooms).Concat(new[] { "MiniGames_Scene", "Game_DrawLine" }).ToArray());
			// An empty active scene name means nothing has loaded in this process yet. Only then
			// are the hook added and the game booted, so a later call reuses the first hook and
			// its selectorOnly value.
			if (SceneManager.GetActiveScene().name == "")
			{
				SceneManager.sceneLoaded += (scene, mode) =>
				{
					if (scene.name != "MiniGames_Scene")
						return;
					// selectorOnly builds just a LittleGameSelector aimed at the draw-line game;
					// otherwise the hook builds the selection UI, its hidden load and no-strength
					// objects, and a controller whose four games all lead to Game_DrawLine.
					if (selectorOnly)
					{
						new GameObject("Selector").AddComponent<LittleGameSelector>().SceneNames = new[] { "Game_DrawLine" };
						return;
					}
					GameObject select = Child(new GameObject("UI Root"), "Background-Select the game");
					Child(select, "CandyMatch");
					Child(select, "OldGirl");
					LoadBg = Child(select, "LoadBg");
					NoStrength = Child(select, "NoStrength");
					LoadBg.SetActive(false);
					NoStrength.SetActive(false);
					GameObject hub = new GameObject("LittleGameController", typeof(LittleGameController), typeof(LittleGameSelectorUI));
					Ctl = hub.GetComponent<LittleGameController>();
					Ctl.SceneNames = new[] { "Game_DrawLine", "Game_DrawLine", "Game_DrawLine", "Game_DrawLine" };
					Ctl._loadbg = LoadBg;
					Ctl._lablenostrenth = NoStrength;
					UI = hub.GetComponent<LittleGameSelectorUI>();
				};
				Boot();
			}
			SceneChangerBehaviourScript button = new GameObject("hs_game").AddComponent<SceneChangerBehaviourScript>();
			button._IsHotSpot = false;
			button._SceneName = "MiniGames_Scene";
			int seed = 0;
			// Tries seeds until the first Range(0, 3) draw is 0 exactly when firstRandom is 0,
			// leaving the generator just past that draw; the back test passes 0 and expects an
			// interstitial.
			for (; ; seed++) { Random.InitState(seed); if (Random.Range(0, 3) == 0 == (firstRandom == 0)) break; }
			ScenesTests.Frame(() => button.ClickMainSceneMethod());
			Assert.Equal("MiniGames_Scene", Active);
		}

		TouchGift Gift;
		AdsVedio Ads;
		Messager Messages;

		/// <summary>The living room with the gift button, its panels (four numbered buttons with hidden amounts), the banner and the messager.</summary>
		void GiftRoom()
		{
			Boot();
			new GameObject("Ads").AddComponent<AdsControl>();
			GameObject msg = new GameObject("Messager", typeof(GUIText), typeof(AudioSource));
			Messages = msg.AddComponent<Messager>();
			Messages.one_effect = Messages.overone_effect = msg.AddComponent<ParticleSystem>();
			Messages.coin_sound = msg.GetComponent<AudioSource>();
			GameObject gift = new GameObject("Gift", typeof(TweenPosition), typeof(Animator));
			// The gift's tween starts disabled and is switched on once a video is ready.
			gift.GetComponent<TweenPosition>().enabled = false;
			Gift = gift.AddComponent<TouchGift>();
			Ads = new GameObject("AdsVedio").AddComponent<AdsVedio>();
			Ads.panel1 = new GameObject("Panel1");
			Ads.panel2 = new GameObject("Panel2");
			Ads.panel1.SetActive(false);
			Ads.panel2.SetActive(false);
			Ads.label_obj = Child(Ads.panel2, "Choose");
			// Four numbered buttons under the second panel, each with a hidden Amount label;
			// buttons and labels get a TweenScale.
			Ads.selectbutton = new GameObject[4];
			Ads.selectlabel = new UILabel[4];
			for (int i = 0; i < 4; i++)
			{
				Ads.selectbutton[i] = Child(Ads.panel2, (i + 1).ToString());
				Ads.selectbutton[i].AddComponent<TweenScale>();
				Ads.selectlabel[i] = Child(Ads.selectbutton[i], "Amount").AddComponent<UILabel>();
				Ads.selectlabel[i].gameObject.AddComponent<TweenScale>();
			}
			EngineHost.Step();
		}

		[Fact]
		public void VideoGift_AfterTheVideoOnePickOfFourAmountsCreditsCoins()
		{
			GiftRoom();
			// With no video ready the gift stays still for 5.5 seconds; once HostReady is set, it
			// starts moving within 5 seconds.
			EngineHost.RunFor(5.5f);
			Assert.False(Gift.GetComponent<TweenPosition>().enabled);
			Advertisement.HostReady = true;
			EngineHost.RunFor(5f);
			Assert.True(Gift.GetComponent<TweenPosition>().enabled);

			Gift.Click();
			Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
			Assert.False(Ads.panel1.activeSelf);
			Assert.True(Ads.panel2.activeSelf);
			Assert.All(Ads.selectlabel, l => Assert.False(l.gameObject.activeSelf));
			// The four amounts, sorted as strings, are 200, 30, 50 and 60, all hidden until one is
			// picked.
			Assert.Equal(new[] { "200", "30", "50", "60" }, Ads.selectlabel.Select(l => l.text).OrderBy(t => t));

			int coins = DALPetExp.GetCoinCount();
			string amount = Ads.selectlabel[1].text;
			// A pick credits that button's amount and shows "+amount"; a second pick closes the
			// panel without crediting more, and the messager shows the amount 1.5 seconds later.
			Ads.SelectGift(Ads.selectbutton[1]);
			Assert.Equal(coins + int.Parse(amount), DALPetExp.GetCoinCount());
			Assert.Equal("+" + amount, Ads.selectlabel[1].text);
			Assert.True(Ads.selectlabel[1].gameObject.activeSelf);

			Ads.SelectGift(Ads.selectbutton[1]);
			Assert.False(Ads.panel2.activeSelf);
			Assert.Equal(coins + int.Parse(amount), DALPetExp.GetCoinCount());
			EngineHost.RunFor(1.5f);
			Assert.Equal(amount, Messages.CurrentMessage);
		}

		[Fact]
		public void VideoGift_SkippedOrFailedVideoClosesWithoutCoins()
		{
			GiftRoom();
			Advertisement.HostReady = true;
			int coins = DALPetExp.GetCoinCount();
			// Each Click shows the video; a skipped or failed result leaves both panels closed, so
			// there are two shows and no coins.
			foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
			{
				Advertisement.NextResult = result;
				Gift.Click();
				Assert.False(Ads.panel1.activeSelf);
				Assert.False(Ads.panel2.activeSelf);
			}
			Assert.Equal(2, Advertisement.Shown.Count);
			Assert.Equal(coins, DALPetExp.GetCoinCount());
		}

		[Fact]
		public void MiniGames_GameStartsThreeSecondsAfterItsButtonWhileRested()
		{
			EnterHub();
			Assert.False(GameObject.Find("UI Root").transform.Find("Background-Select the game/CandyMatch").gameObject.activeSelf);
			// Values left from an earlier draw-line run, which are cleared when the game starts.
			GameDrawLineData.Current_Big_Level = 4;
			GameDrawLineData.Wantlevel_id = 7;
			GameDrawLineData.Current_Coin = 12;
			UI.StartLittleGame_3();
			Assert.True(LoadBg.activeSelf);
			Assert.False(NoStrength.activeSelf);
			// The game loads between 2.8 and 3.1 seconds after the button, and the draw-line data
			// becomes level 0, count 0, wanted level 1, no cups and no coins.
			EngineHost.RunFor(2.8f);
			Assert.Equal("MiniGames_Scene", Active);
			EngineHost.RunFor(0.3f);
			Assert.Equal("Game_DrawLine", Active);
			Assert.Equal(new[] { 0, 0, 1, 0, 0 }, new[] { GameDrawLineData.Current_Big_Level, GameDrawLineData.Current_Big_Level_Count,
				GameDrawLineData.Wantlevel_id, GameDrawLineData.Current_Cup, GameDrawLineData.Current_Coin });
		}

		[Fact]
		public void MiniGames_RefusedAtTheSleepAlertValueThenTheVideoRewardRetries()
		{
			EnterHub();
			DALPetStatus sleep = DALPetStatus.GetStatusObj_Sleep();
			// Brings sleep to exactly its alert value, where a start is refused.
			sleep.AddValue(sleep.AlertValue - sleep.GetValue());
			UI.StartLittleGame_1();
			Assert.True(NoStrength.activeSelf);
			Assert.False(LoadBg.activeSelf);
			EngineHost.RunFor(4f);
			Assert.Equal("MiniGames_Scene", Active);

			// Asks Java for a video with u3dToJava_msg and 200; the reply FinshWatchVedioAds with
			// "reward" fills sleep to its maximum, hides the warning and retries, loading the game
			// about 3 seconds later.
			Ctl.WatchVedio();
			Assert.Equal("u3dToJava_msg/200", gmTerminator.Sent.Select(m => m.Method + "/" + m.Msg).Last());
			Ctl.gameObject.SendMessage("FinshWatchVedioAds", "reward");
			Assert.Equal(sleep.GetMaxValue(), sleep.GetValue());
			Assert.False(NoStrength.activeSelf);
			EngineHost.RunFor(3.1f);
			Assert.Equal("Game_DrawLine", Active);
		}

		[Fact]
		public void MiniGames_BackLeavesAfterTheInterstitialClosesOrStraightAway()
		{
			// With firstRandom 0 and an interstitial ready, Back shows the ad and loads the living
			// room only after it closes; with none ready, Back leaves at once.
			EnterHub(firstRandom: 0);
			GoogleMobileAd.InterstitialReady = true;
			UI.BackToMainGame();
			EngineHost.Step(2);
			Assert.Equal(1, GoogleMobileAd.InterstitialsShown);
			Assert.Equal("MiniGames_Scene", Active);
			GoogleMobileAd.CloseInterstitial();
			EngineHost.Step(2);
			Assert.Equal("LivingRoom_Scene", Active);

			EnterHub();
			GoogleMobileAd.InterstitialReady = false;
			UI.BackToMainGame();
			EngineHost.Step(2);
			Assert.Equal("LivingRoom_Scene", Active);

			// An interstitial closed in a room after the hub is gone leaves that room where it is.
			ScenesTests.Frame(() => SceneChangerBehaviourScript.GotoScene("BedRoom_Scene", true));
			GoogleMobileAd.InterstitialReady = true;
			GoogleMobileAd.ShowInterstitialAd();
			GoogleMobileAd.CloseInterstitial();
			EngineHost.Step(2);
			Assert.Equal("BedRoom_Scene", Active);
		}

		[Fact]
		public void LittleGameSelector_ACoinAMinuteAtMost50AndHappinessOnReturn()
		{
			EnterHub(selectorOnly: true);
			// Each frame counts one second, so the play times below run as that many frames.
			EngineHost.FrameSeconds = 1f;
			DALPetStatus happy = DALPetStatus.GetStatusObj_Happy();
			foreach (int seconds in new[] { 150, 3100 })
			{
				LittleGameSelector selector = Object.FindObjectOfType<LittleGameSelector>();
				selector.StartLittleGame(0);
				EngineHost.RunFor(seconds);
				selector.EndLittleGame();
				EngineHost.Step();
				Assert.Equal("MiniGames_Scene", Active);
				happy.AddValue(20 - happy.GetValue());
				int coins = DALPetExp.GetCoinCount();
				selector.BackToMainGame();
				// A coin a minute, capped at 50: 150 seconds gives 2, and 3100 seconds (51
				// minutes) gives 50. Happiness, reset to 20 each round, ends near 50 after the
				// short play and near 100 after the long one.
				Assert.Equal(seconds == 150 ? 2 : 50, DALPetExp.GetCoinCount() - coins);
				Assert.Equal(seconds == 150 ? 50f : 100f, happy.GetValue(), 0.5f);
				EngineHost.Step(2);
				Assert.Equal("LivingRoom_Scene", Active);
				// Back left the hub, so the second round enters it again, still using the first
				// call's hook and its selectorOnly value.
				if (seconds == 150)
					EnterHub(selectorOnly: true);
			}
		}

		[Fact]
		public void GirlAnimationControl_WinPlaysOnceThenIdle()
		{
			Animator anim = new GameObject("Girl").AddComponent<Animator>();
			anim.AddTransition("Win", "Win");
			anim.AddTransition("Idle", "Idle");
			// Win lasts 2 seconds: it is still playing at 1.5 seconds and back to Idle by 2.1.
			anim.SetStateLength("Win", 2f);
			anim.Play("Idle");
			GirlAnimationControl girl = anim.gameObject.AddComponent<GirlAnimationControl>();
			girl.gril_animator = anim;
			EngineHost.Step();
			girl.PLayWin();
			EngineHost.RunFor(1.5f);
			Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Win"));
			EngineHost.RunFor(0.6f);
			Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
		}
	}
}
