/*
 * Exercises the cloakroom: buying, wearing, browsing and locking outfit items. It also covers the
 * loaders that put an item's prefab, material or bones on the pet. EnterCloakRoom sets OnRoom to
 * AddCloakRoom, boots, loads CloakRoom_Scene and steps three frames. That way the part loaders,
 * ChangeHeadPartUI and its labels exist before the scene's components start. Tests pick a part by
 * firing a button's UIEventListener click and browse with CLick_Left and CLick_Right. Item state
 * is checked through DALPetItem and coins through DALPetExp, starting from 200 coins.
 */
using System.Collections.Generic;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class DressTests : GameWorld
	{
		/// <summary>
		/// The part types in button order, so ChoosePart(0) is the top and ChoosePart(2) the dress.
		/// </summary>
		static readonly string[] Parts = { "T_top", "T_pants", "T_dress", "T_shoes" };
		readonly Dictionary<string, ActivedItemPrefabLoader> Loader = new Dictionary<string, ActivedItemPrefabLoader>();
		ChangeHeadPartUI Ui;

		/// <summary>A component on the object at path under root (made as needed).</summary>
		internal static T Add<T>(GameObject root, string path) where T : Component
		{
			// Path parts found by name are reused, so "Unlock/Unlock_Label" and later paths under
			// the same root share objects. The component is added even if one of that type is
			// already there.
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform c = t.Find(part);
				if (c == null) { c = new GameObject(part).transform; c.SetParent(t, false); }
				t = c;
			}
			return t.gameObject.AddComponent<T>();
		}

		/// <summary>What the cloakroom holds: a loader per part on the pet, the part selector and the change effect.</summary>
		void AddCloakRoom(string scene)
		{
			// OnRoom is called for other scenes as well, and those scenes are left as they are.
			if (scene != "CloakRoom_Scene") return;
			foreach (string t in Parts)
				(Loader[t] = Add<ActivedItemPrefabLoader>(Ani.gameObject, t)).ItemTypeId = t;
			new GameObject("DeepBackground");
			new GameObject("Effect").AddComponent<ChangeClothEffect>();
			GameObject root = new GameObject("SelectorUI");
			Ui = root.AddComponent<ChangeHeadPartUI>();
			Ui.TypeIds = Parts;
			Ui.Dress = Loader["T_dress"];
			Ui.ClothNameLabel = Add<UILabel>(root, "Name");
			Ui.ClothCoinsLabel = Add<UILabel>(root, "Coins");
			Ui.BuyClothButton = Add<UIButton>(root, "Buy");
			Ui.IfUseElement = Add<UISlider>(root, "IfUse").gameObject;
			Add<UISprite>(Ui.IfUseElement, "StatusSprite_Thumb");
			// UnlockElement is the Unlock parent, not the label inside it.
			Ui.UnlockElement = Add<UILabel>(root, "Unlock/Unlock_Label").transform.parent.gameObject;
			Ui.LockedUI = new GameObject("Locked");
			// The lock panel's labels sit at the nested paths that test 2 reads the 900 price
			// from.
			Add<UILabel>(Ui.LockedUI, "1-Sprite-greenBG/2-Sprite-transparentBG/UnlockLevelInfor_Label");
			Add<UILabel>(Ui.LockedUI, "1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label");
			Ui.LockedUI.SetActive(false);
			// One button per part, each with a sprite, in the same order as TypeIds.
			foreach (string t in Parts)
			{
				UIButton b = Add<UIButton>(root, "Btn_" + t);
				b.gameObject.AddComponent<UISprite>();
				Ui.Btns.Add(b);
			}
		}

		void EnterCloakRoom()
		{
			OnRoom = AddCloakRoom;
			Boot();
			SceneManager.LoadScene("CloakRoom_Scene");
			EngineHost.Step(3);
		}

		void ChoosePart(int i)
		{
			// Calls the button's click delegate directly instead of simulating a touch.
			UIEventListener.Get(Ui.Btns[i].gameObject).onClick(Ui.Btns[i].gameObject);
		}

		static DALPetItem Item(string id) { return DALPetItem.GetObjById(id); }

		public DressTests() { I2.Loc.LocalizationManager.CurrentLanguage = null; } // labels read in the starting language

		[Fact]
		public void DressingUp_BuyingATopTakesItsCoinsAndWearsIt()
		{
			EnterCloakRoom();
			int coins = DALPetExp.GetCoinCount();
			ChoosePart(0);
			Assert.Equal("top_01", Loader["T_top"].LoadedItemId);
			// One step right from top_01 shows top_02, priced at 100.
			Ui.CLick_Right();
			Assert.Equal("Blue Blouse", Ui.ClothNameLabel.text);
			Assert.Equal("100", Ui.ClothCoinsLabel.text);
			Assert.True(Ui.BuyClothButton.gameObject.activeSelf);

			// Buying takes 100 coins and wears the top. The default dress_00 becomes active and
			// the change-cloth clip plays.
			Ui.Click_Buy();
			EngineHost.Step(1);
			Assert.True(Item("top_02").IsBought() && Item("top_02").IsActive());
			Assert.Equal(coins - 100, DALPetExp.GetCoinCount());
			Assert.True(Item("dress_00").IsActive());
			Assert.Equal("default-changecloth_001", Ani.m_currentAniClip);
			Assert.False(Ui.BuyClothButton.gameObject.activeSelf);
			Assert.True(Ui.IfUseElement.activeSelf);
			// The loader's child is the instantiated top_02 prefab, with Unity's "(Clone)" suffix
			// removed before comparing.
			Assert.Equal("top_02", Loader["T_top"].transform.GetChild(0).name.Replace("(Clone)", ""));

			Ui.Click_Active(); // take it off: the default top shows again
			Assert.False(Item("top_02").IsActive());
			Assert.Equal("top_01", Loader["T_top"].LoadedItemId);
		}

		[Fact]
		public void DressingUp_BuyNeedsCoinsAndLevel_LockBuyTakesThreeTimesThePrice()
		{
			EnterCloakRoom();
			ChoosePart(0);
			Ui.CLick_Left(); // wraps to top_03: level 3, 300 coins
			Assert.Equal("top_03", Loader["T_top"].LoadedItemId);
			Assert.True(Ui.UnlockElement.activeSelf);

			Ui.Click_Buy(); // 200 coins: too few
			Assert.False(Item("top_03").IsBought());
			Assert.False(Ui.LockedUI.activeSelf);

			DALPetExp.AddCoin(400); // 600: the price, not three times it
			Ui.Click_Buy(); // level 1 < 3: the lock panel offers it for 900
			Assert.True(Ui.LockedUI.activeSelf);
			Assert.Equal("900", Ui.LockedUI.transform.Find("1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label").GetComponent<UILabel>().text);
			Ui.Click_LockBuy();
			Assert.False(Item("top_03").IsBought());
			Assert.Equal(600, DALPetExp.GetCoinCount());

			DALPetExp.AddCoin(400);
			// 600 + 400 = 1000, and the 900 lock price leaves 100.
			Ui.Click_LockBuy();
			Assert.True(Item("top_03").IsBought() && Item("top_03").IsActive());
			Assert.Equal(100, DALPetExp.GetCoinCount());
			Assert.False(Ui.LockedUI.activeSelf);
		}

		[Fact]
		public void DressingUp_BrowsingSkipsTheHiddenDress()
		{
			EnterCloakRoom();
			ChoosePart(2); // no dress worn: the hidden "no dress" default is stepped over
			var seen = new List<string> { Loader["T_dress"].LoadedItemId };
			for (int i = 0; i < 3; i++) { Ui.CLick_Right(); seen.Add(Loader["T_dress"].LoadedItemId); }
			for (int i = 0; i < 3; i++) { Ui.CLick_Left(); seen.Add(Loader["T_dress"].LoadedItemId); }
			// With two dresses to browse, every step wraps to the other one, so the list
			// alternates.
			Assert.Equal(new[] { "dress_01", "dress_02", "dress_01", "dress_02", "dress_01", "dress_02", "dress_01" }, seen);
		}

		[Fact]
		public void DressingUp_ADressBringsItsShoes_ATopPutsTheDefaultDressBack()
		{
			EnterCloakRoom();
			ChoosePart(2);
			Ui.CLick_Right(); // dress_02 shows with its lower item shoes_02
			Assert.Equal("shoes_02", Loader["T_shoes"].LoadedItemId);
			DALPetExp.AddCoin(1000);
			// 200 + 1000 coins covers the lock price of dress_02.
			Ui.Click_LockBuy();
			Assert.True(Item("dress_02").IsActive());

			ChoosePart(0);
			Ui.Click_Buy(); // top_01 for 0 coins: one dress at a time, the default one
			Assert.True(Item("top_01").IsActive());
			Assert.True(Item("dress_00").IsActive());
			Assert.False(Item("dress_02").IsActive());
			Assert.Equal("dress_00", Loader["T_dress"].LoadedItemId);
		}

		[Fact]
		public void DressingUp_MaterialLoaderShowsTheWornEyes()
		{
			Boot();
			// eye_02 is worn before the material loader starts.
			Item("eye_02").Active();
			GameObject eyes = new GameObject("T_eye", typeof(MeshRenderer));
			Material skin = Resources.Load<Material>("dirtface");
			eyes.GetComponent<Renderer>().materials = new[] { skin, skin, skin };
			eyes.AddComponent<ActivedItemMaterialLoader>();
			EngineHost.Step(1);
			// Only slot 2 of the three materials is expected to change to eye_02.
			Assert.Equal("eye_02", eyes.GetComponent<Renderer>().sharedMaterials[2].name);
		}

		[Fact]
		public void DressingUp_ChangeClothUIStartsOnTheTopAndSwapsThePetModel()
		{
			ChangeClothUI ui = null;
			ChangeClothEffect fx = null;
			// This test builds a ChangeClothUI scene instead of AddCloakRoom's selector.
			OnRoom = scene =>
			{
				if (scene != "CloakRoom_Scene") return;
				new GameObject("DeepBackground");
				fx = new GameObject("Effect").AddComponent<ChangeClothEffect>();
				fx.starParticle = new GameObject("Stars").AddComponent<ParticleSystem>();
				fx.girlTran = Ani.transform;
				GameObject root = new GameObject("ClothUI");
				ui = root.AddComponent<ChangeClothUI>();
				ui.Top = new GameObject("T_top").AddComponent<ActivedItemPrefabLoader>();
				ui.ClothNameLabel = Add<UILabel>(root, "Name");
				ui.ClothCoinsLabel = Add<UILabel>(root, "Coins");
				ui.BuyClothButton = Add<UIButton>(root, "Buy");
				ui.IfUseElement = Add<UISlider>(root, "IfUse").gameObject;
				Add<UISprite>(ui.IfUseElement, "StatusSprite_Thumb");
				ui.UnlockElement = Add<UILabel>(root, "Unlock/Unlock_Label").transform.parent.gameObject;
			};
			Boot();
			SceneManager.LoadScene("CloakRoom_Scene");
			EngineHost.RunFor(0.1f);
			Assert.Same(ui.Top, ui.currentLoader);
			Assert.Equal("top_01", ui.Top.LoadedItemId);

			Transform model = Ani.transform.Find("GirlRoot");
			ui.CLick_Right();
			EngineHost.Step(1);
			Assert.Equal("top_02", ui.Top.LoadedItemId);
			// Changing the top swaps in a new GirlRoot model and plays the star particles.
			Assert.NotSame(model, Ani.transform.Find("GirlRoot"));
			Assert.True(fx.starParticle.isPlaying);

			GiveModelAnimator(); // the new model's Animator (blank art)
			float beauty = DALPetStatus.GetStatusObj_Beauty().GetValue();
			ui.Click_Buy();
			Assert.True(Item("top_02").IsActive());
			// 200 − 100 for top_02. Beauty is expected to rise on a purchase.
			Assert.Equal(100, DALPetExp.GetCoinCount());
			Assert.True(DALPetStatus.GetStatusObj_Beauty().GetValue() > beauty);

			ui.CLick_Right(); // top_03 below its level: three times its 300 coins
			EngineHost.Step(1);
			GiveModelAnimator();
			// 100 + 900 = 1000, and the 900 lock price brings it back to 100.
			DALPetExp.AddCoin(900);
			ui.Click_LockBuy();
			Assert.True(Item("top_03").IsActive());
			Assert.Equal(100, DALPetExp.GetCoinCount());

			// One of the four special outfits, not worn, is shown all black (its mesh added to the blank art).
			string res = System.Environment.GetEnvironmentVariable("GAME_RESOURCES");
			Material skin = Resources.Load<Material>("dirtface");
			// An empty f05_21 prefab is written to Dir, and GAME_RESOURCES points there only while
			// one frame loads it. It is restored right afterwards.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Dir, "f05_21.prefab"), "");
			System.Environment.SetEnvironmentVariable("GAME_RESOURCES", Dir);
			Renderer body = null;
			ScenesTests.Frame(() =>
			{
				Ani.LoadByItem(new DALPetItem { ItemId = "f05_21", ItemTypeId = "T_top", ResourceId = "f05_21" });
				// The last child of the pet is the model just loaded. An f05 renderer is added to
				// it and given the skin material.
				body = Add<SkinnedMeshRenderer>(Ani.transform.GetChild(Ani.transform.childCount - 1).gameObject, "f05");
				body.materials = new[] { skin };
			});
			System.Environment.SetEnvironmentVariable("GAME_RESOURCES", res);
			Assert.Equal(Color.black, body.sharedMaterial.color);
		}

		[Fact]
		public void DressingUp_AnItemMeshIsReboundToThePetSkeleton()
		{
			Boot();
			GameObject skeleton = new GameObject("Skeleton", typeof(BonesHolder));
			Transform hip = Add<BoxCollider>(skeleton, "hip").transform, spine = Add<BoxCollider>(skeleton, "hip/spine").transform;
			// The item prefab records its bone names (as in the editor), then a copy is hung on the pet.
			GameObject item = new GameObject("top_mesh", typeof(SkinnedMeshRenderer));
			SkinnedMeshRenderer smr = item.GetComponent<SkinnedMeshRenderer>();
			smr.rootBone = Add<BoxCollider>(item, "hip").transform;
			smr.bones = new[] { smr.rootBone, Add<BoxCollider>(item, "hip/spine").transform };
			BonesLoader recorder = item.AddComponent<BonesLoader>();
			// After a step, BonesLoader on the prefab is expected to have recorded bone names and
			// set AutoSetBones.
			EngineHost.Step(1);
			Assert.True(recorder.AutoSetBones);

			GameObject worn = Object.Instantiate(item, Ani.transform);
			// Two steps after the copy is hung on the pet, its bones are rebound by name to the
			// BonesHolder skeleton and its BonesLoader is removed.
			EngineHost.Step(2);
			SkinnedMeshRenderer wornSmr = worn.GetComponent<SkinnedMeshRenderer>();
			Assert.Same(hip, wornSmr.rootBone);
			Assert.Equal(new[] { hip, spine }, wornSmr.bones);
			Assert.Null(worn.GetComponent<BonesLoader>());

			BonesLoader.SetBones("hip", new[] { "spine", "tail" }, smr, skeleton); // an unknown bone leaves a gap
			Assert.Equal(new[] { spine, null }, smr.bones);
		}
	}
}
