/*
 * Checks coin earning from status rises and the typed coin entry. Raise pushes a single status
 * change through DALPetStatus.UpdateStatusByEffectDict. The tests then run the engine for about a
 * second so the earner can turn rises into coins. The results are read through DALPetExp, the
 * Messager text or CoinsEarnerController. Every total assumes 200 starting coins.
 */
using System.Collections.Generic;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class CoinsTests : GameWorld
	{
		internal static void Raise(string status, double by)
		{
			DALPetStatus.UpdateStatusByEffectDict(new Dictionary<string, double> { { status, by } });
		}

		[Fact]
		public void Coins_StatusRiseEarnsCoinsShownByMessager()
		{
			Messager msg = null;
			UILabel shown = null;
			OnRoom = scene =>
			{
				msg = new GameObject("Messager", typeof(GUIText), typeof(AudioSource), typeof(Messager)).GetComponent<Messager>();
				msg.one_effect = FoodTests.C<ParticleSystem>("one");
				msg.overone_effect = FoodTests.C<ParticleSystem>("over");
				msg.coin_sound = msg.GetComponent<AudioSource>();
				shown = new GameObject("Coins", typeof(UILabel), typeof(NowCoinsCountUpdater)).GetComponent<UILabel>();
			};
			Boot();
			Assert.Equal("200", shown.text);
			// A rise of 12 meets both rules, 1 + 2 = 3 coins, so the count goes from 200 to 203.
			Raise("S_happy", 12); // rules 5→1 and 10→2 are met
			EngineHost.RunFor(2f);
			Assert.Equal(203, DALPetExp.GetCoinCount());
			Assert.Equal("You earned 3 coins!", msg.GetComponent<GUIText>().text);
			Assert.True(msg.one_effect.isPlaying && !msg.overone_effect.isPlaying);
			
			// The coin label catches up one second later.
			EngineHost.RunFor(1f);
			Assert.Equal("203", shown.text);
		}

		[Fact]
		public void Coins_RulesAddUpSmallRisesAndIgnoreDrops_AlsoInTheNextRoom()
		{
			Boot();
			Raise("S_hunger", 3);
			EngineHost.RunFor(1.1f);
			Assert.False(CoinsEarnerController.IsEarned()); // a rise of 3 meets no rule; kept as baseline
			Raise("S_hunger", 3);
			EngineHost.RunFor(1.1f);
			Assert.Equal(1, CoinsEarnerController.ExtractCoins()); // 3 + 3 meets 5→1
			// A drop of 40 earns nothing.
			Raise("S_clean", -40);
			EngineHost.RunFor(1.1f);
			Assert.False(CoinsEarnerController.IsEarned());
			Raise("S_clean", 25); // every rule: 1 + 2 + 3
			EngineHost.RunFor(1.1f);
			Assert.Equal(6, CoinsEarnerController.ExtractCoins());

			List<string> errors = new List<string>();
			// Exceptions are collected so the earner is also checked after loading another room,
			// where a rise of 10 gives 3 coins.
			Application.logMessageReceived += (m, s, t) => { if (t == LogType.Exception) errors.Add(m + s); };
			SceneManager.LoadScene("DiningRoom_Scene");
			EngineHost.RunFor(1.1f);
			Raise("S_beauty", 10);
			EngineHost.RunFor(1.1f);
			Assert.True(errors.Count == 0, string.Join("\n", errors));
			Assert.Equal(3, CoinsEarnerController.ExtractCoins());
		}

		[Fact]
		public void Coins_InputMoneyAddsTypedAmount_RefusesBadOrTooMuch()
		{
			UIInput input = FoodTests.C<UIInput>("Input");
			InputMoneyTest t = FoodTests.C<InputMoneyTest>("T");
			t.UIMoneyInput = input;
			EngineHost.Step();
			input.value = "500";
			t.InputMoney();
			// 200 + 500 = 700. A valid entry also hides the input.
			Assert.Equal(700, DALPetExp.GetCoinCount());
			Assert.False(input.gameObject.activeSelf);
			// Each refused entry also hides the input and leaves 700. "9300" would make 10000, one
			// over 9999.
			foreach (string typed in new[] { "", "abc", "-5", "9300" })
			{
				input.gameObject.SetActive(true);
				input.value = typed;
				t.InputMoney();
				Assert.False(input.gameObject.activeSelf);
			}
			Assert.Equal(700, DALPetExp.GetCoinCount());
			input.value = "9299"; // exactly 9999 in all
			t.InputMoney();
			Assert.Equal(9999, DALPetExp.GetCoinCount());
		}
	}
}
