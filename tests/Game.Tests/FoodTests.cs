/*
 * Tests the food store, the pick-food pages and eating in the dining room. Go and C build objects
 * by path or by name with the needed components. Card adds the labels, sprite and PickFoodLoader a
 * food card reads. Scene contents come from OnRoom or a sceneLoaded handler, which fire as each
 * scene loads, so the store, pages and dining row exist before their components start. Every coin
 * figure assumes 200 starting coins. Stock is read through DALPetItem and hunger through
 * DALPetStatus.
 */
using System;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using EatUI = EatFoodUIController_DiningRoom;

namespace Game.Tests
{
	public class FoodTests : GameWorld
	{
		// Creates the objects of a "a/b/c" path under parent; the last one gets the components.
		internal static GameObject Go(string path, Transform parent, params Type[] types)
		{
			GameObject go = null;
			string[] names = path.Split('/');
			for (int i = 0; i < names.Length; i++)
			{
				Transform t = parent == null ? null : parent.Find(names[i]);
				go = t != null ? t.gameObject : new GameObject(names[i], i == names.Length - 1 ? types : new Type[0]);
				if (t == null && parent != null) go.transform.SetParent(parent, false);
				parent = go.transform;
			}
			return go;
		}

		internal static T C<T>(string name) where T : Component { return new GameObject(name, typeof(T)).GetComponent<T>(); }

		static readonly string[] Pages = { "T_food_fruit", "T_food_meal", "T_food_cake" };
		/// <summary>
		/// Throws if the path is absent, because Find returns null.
		/// </summary>
		static string Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

		/// <summary>
		/// The two label paths are created beside the Buy object. The loader is expected to fill
		/// them, as _UILabel_CostCoins and _UILabel_AddEatingDegree later show.
		/// </summary>
		static PickFoodLoader Card(Transform page, string itemId)
		{
			Go("Sprite - CostCoinsNumber/Label - CostCoinsNumber", page, typeof(UILabel));
			Go("Sprite - AddEatingDegree/Label - AddEatingDegree", page, typeof(UILabel));
			PickFoodLoader l = Go("Buy", page, typeof(PickFoodLoader)).GetComponent<PickFoodLoader>();
			l._FoodItemId = itemId;
			l._UISprite_Food = Go("Food", page, typeof(UISprite)).GetComponent<UISprite>();
			return l;
		}

		[Fact]
		public void FoodStore_LockedPagesThenPickFoodPageBuysFood()
		{
			OnRoom = scene =>
			{
				foreach (string p in Pages)
					Go("Sprite", Go(p, null, typeof(UIEventListener)).transform, typeof(UISprite));
				new GameObject("Store", typeof(FoodStore_UIController));
			};
			PickFood_CenterOnStart center = null;
			PickFood_PageSlider slider = null;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				// The handler stays subscribed but builds the grid only for Scene_PickFood.
				if (scene.name != "Scene_PickFood") return;
				GameObject view = Go("Scroll View", null, typeof(UIPanel), typeof(UIScrollView));
				// A 720-wide clip region makes one page 720 wide. Centering the meal page, index
				// 1, is expected to put the view at -720.
				view.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 720, 1280);
				Transform grid = Go("Grid", view.transform, typeof(UIWrapContent), typeof(UICenterOnChild)).transform;
				for (int i = 0; i < Pages.Length; i++)
				{
					GameObject page = Go(Pages[i], grid, typeof(UICenterOnClick), typeof(LockFoodUI));
					page.GetComponent<LockFoodUI>().index = i;
					Go("Locked/1-Sprite-greenBG/2-Sprite-transparentBG/Label", page.transform, typeof(UILabel));
					page.transform.Find("Locked").gameObject.AddComponent<UI2DSprite>();
					Go("UISlicedSprite_Background", page.transform, typeof(UI2DSprite));
				}
				// Only the meal page gets a food card.
				Card(grid.Find("T_food_meal"), "food_rice");
				center = C<PickFood_CenterOnStart>("Center");
				center._sprite_bg = new GameObject("Cover");
				slider = C<PickFood_PageSlider>("Left");
				slider._target = grid.Find("T_food_fruit");
			};
			Boot();
			Func<string, string> sprite = p => GameObject.Find(p + "/Sprite").GetComponent<UISprite>().spriteName;
			Assert.Equal("Lock-Upgradeawards", sprite("T_food_cake"));
			Assert.NotEqual("Lock-Upgradeawards", sprite("T_food_meal"));
			GameObject meal = GameObject.Find("T_food_meal");
			UIEventListener.Get(meal).onClick(meal);
			EngineHost.RunFor(1f);

			Assert.Equal("Scene_PickFood", SceneManager.GetActiveScene().name);
			Transform grid = GameObject.Find("Grid").transform;
			Assert.Equal("T_food_meal", grid.GetComponent<UICenterOnChild>().centeredObject.name);
			Assert.Equal(-720f, grid.parent.localPosition.x, 0);
			Assert.False(center._sprite_bg.activeSelf);
			Assert.True(grid.Find("T_food_cake/Locked").gameObject.activeSelf);
			Assert.False(grid.Find("T_food_meal/Locked").gameObject.activeSelf);
			Assert.Equal("Unlocks at level 3", Text(grid.gameObject, "T_food_cake/Locked/1-Sprite-greenBG/2-Sprite-transparentBG/Label"));
			PickFoodLoader rice = grid.Find("T_food_meal/Buy").GetComponent<PickFoodLoader>();
			Assert.Equal("20", rice._UILabel_CostCoins.text);
			Assert.Equal("+20%", rice._UILabel_AddEatingDegree.text);
			// Rice costs 20, so 200 − 20 = 180 and the stock becomes 1.
			rice.Buy();
			Assert.Equal(180, DALPetExp.GetCoinCount());
			Assert.Equal(1, Stock("food_rice"));

			// The left slider targets the fruit page, which is centered a second later.
			slider.Click();
			EngineHost.RunFor(1f);
			Assert.Equal("T_food_fruit", grid.GetComponent<UICenterOnChild>().centeredObject.name);
		}

		[Fact]
		public void FoodStore_BuyRefusedWhenShortOfCoins_UnknownIdIgnored()
		{
			DALPetExp.SubCoin(185); // 15 coins left
			PickFoodLoader rice = Card(new GameObject("Card1").transform, "food_rice");
			PickFoodLoader apple = Card(new GameObject("Card2").transform, "food_apple");
			PickFoodLoader none = Card(new GameObject("Card3").transform, "no_such_food");
			EngineHost.Step();
			// Rice at 20 costs more than the 15 coins, so nothing changes.
			rice.Buy();
			Assert.Equal(15, DALPetExp.GetCoinCount());
			Assert.Equal(0, Stock("food_rice"));
			none.Buy();
			Assert.Equal(15, DALPetExp.GetCoinCount());
			// The apple takes 10 coins, from 15 to 5. The second buy needs 10 again and is
			// refused.
			apple.Buy();
			apple.Buy(); // 5 coins left: refused
			Assert.Equal(5, DALPetExp.GetCoinCount());
			Assert.Equal(1, Stock("food_apple"));
		}

		[Fact]
		public void FoodStore_PictureShowAddsPicturesToTheGrid()
		{
			FoodPictureShow_DiningRoom show = C<FoodPictureShow_DiningRoom>("Show");
			show.FoodUI = Go("Pic/Control - Colored Button", null, typeof(UISprite)).transform.parent.gameObject;
			show.FoodUIGrid = C<UIGrid>("Grid");
			EngineHost.Step();
			show.InitTheShowObject(1, "food_apple");
			show.InitTheShowObject(1, "food_rice");
			Assert.Equal(2, show.FoodUIGrid.transform.childCount);
			// The second picture added, index 1, shows the food_rice sprite.
			UISprite pic = show.FoodUIGrid.transform.GetChild(1).Find("Control - Colored Button").GetComponent<UISprite>();
			Assert.Equal("food_rice", pic.spriteName);
		}

		// The dining room's food row, its prefabs and the eat target.
		EatUI Dining()
		{
			GameObject view = Go("Scroll View", null, typeof(UIPanel), typeof(UIScrollView));
			EatUI eat = Go("Grid", view.transform, typeof(UIGrid), typeof(UIWrapContent), typeof(EatUI)).GetComponent<EatUI>();
			Transform tpl = new GameObject("Templates").transform;
			Type[] button = { typeof(UISprite), typeof(UIButton), typeof(BoxCollider), typeof(FoodSpriteButton_DiningRoom), typeof(DiningRoomDragAndDropItem) };
			eat.FoodUI = Go("Food/Control - Colored Button - FoodPic", tpl, button).transform.parent.gameObject;
			// The count label sits on the food template at the Num path that Count reads.
			Go(Num, eat.FoodUI.transform, typeof(UILabel));
			eat.LeftFood = Go("Left", tpl, button);
			// As the prefabs hold it: a food button's click eats through its own FoodSpriteButton_DiningRoom.
			foreach (FoodSpriteButton_DiningRoom b in tpl.GetComponentsInChildren<FoodSpriteButton_DiningRoom>())
				EventDelegate.Add(b.GetComponent<UIButton>().onClick, b.FoodButtonClick);
			Camera.main.gameObject.AddComponent<UICamera>();
			eat.NoFoodUI = Go("Item 0_NoFood", tpl);
			eat.EatOne = Go("EatOne/Sprite", tpl, typeof(UISprite), typeof(TweenPosition)).transform.parent.gameObject;
			// The eat-one tween starts disabled.
			eat.EatOne.transform.Find("Sprite").GetComponent<TweenPosition>().enabled = false;
			// Templates are deactivated so only their clones appear in the scene.
			tpl.gameObject.SetActive(false); // prefabs: not in the scene
			eat.FoodMoveButtons = new GameObject("Arrows");
			eat.middle = new GameObject("Middle");
			new GameObject("EatedFoodContainer", typeof(DestroyEatedFood));
			return eat;
		}

		/// <summary>
		/// Each id is bought once per listing before the room loads, so four "food_rice" entries
		/// give a count of 4.
		/// </summary>
		EatUI EnterDiningRoom(params string[] bought)
		{
			EatUI eat = null;
			OnRoom = scene => { if (scene == "DiningRoom_Scene") eat = Dining(); };
			Boot();
			foreach (string id in bought)
				DALPetItem.GetObjById(id).Buy();
			SceneManager.LoadScene("DiningRoom_Scene");
			EngineHost.Step(3);
			return eat;
		}

		static FoodSpriteButton_DiningRoom Food(EatUI eat, string id)
		{
			// Each food's cell in the grid is named after its item id.
			return eat.transform.Find(id).GetComponentInChildren<FoodSpriteButton_DiningRoom>();
		}

		static string Count(EatUI eat, string id) { return Text(eat.gameObject, id + "/" + Num); }
		const string Num = "UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label";

		static int Stock(string id) { return DALPetItem.GetObjById(id).GetBoughtCount(); }
		static float Hunger { get { return DALPetStatus.GetObjById("S_hunger").GetValue(); } }

		[Fact]
		public void Eating_TapOrDragEatsOneRaisingHunger()
		{
			EatUI eat = EnterDiningRoom("food_rice", "food_rice", "food_rice", "food_rice", "food_apple");
			// Hunger is lowered by 80 first, leaving room for the rises checked below. Another
			// test shows eating is refused at 95.
			CoinsTests.Raise("S_hunger", -80);
			float hunger = Hunger;
			Assert.Equal("4", Count(eat, "food_rice"));
			Assert.Equal("1", Count(eat, "food_apple"));
			Assert.False(eat.FoodMoveButtons.activeSelf);

			Tap(Food(eat, "food_rice").gameObject); // a cell cloned from the template, through its button
			Assert.Equal("3", Count(eat, "food_rice"));
			Assert.Equal(3, Stock("food_rice"));
			// One rice adds 20 hunger.
			Assert.Equal(hunger + 20, Hunger, 1);
			Assert.Contains(Ani.m_currentAniClip, eat._anichew);
			eat.Eat(Food(eat, "food_rice").gameObject, true);
			Assert.Equal("food_rice", Food(eat, "food_rice").ItemId); // the sprite left in the dish is its food's before its first frame
			Assert.Equal("2", Count(eat, "food_rice"));
			hunger += 20;

			Transform box = GameObject.Find("EatedFoodContainer").transform;
			DiningRoomDragAndDropItem apple = Food(eat, "food_apple").GetComponent<DiningRoomDragAndDropItem>();
			apple.StartDragging();
			apple.StopDragging(box.gameObject);
			EngineHost.Step(2);
			Assert.Null(eat.transform.Find("food_apple")); // the last one removes the food
			Assert.Equal(0, Stock("food_apple"));
			// Dropping the single apple on the container eats it, adding 30 hunger and removing
			// its cell.
			Assert.Equal(hunger + 30, Hunger, 1);

			for (int left = 1; left >= 0; left--) // put on the plate (DestroyEatedFood)
			{
				// Each move of a rice cell into the container consumes one and empties the
				// container within two steps, so stock goes 1, then 0.
				Food(eat, "food_rice").transform.SetParent(box, false);
				EngineHost.Step(2);
				Assert.Equal(left, Stock("food_rice"));
				Assert.Equal(0, box.childCount);
			}
			Assert.Null(eat.transform.Find("food_rice"));
		}

		[Fact]
		public void Eating_RefusedWhenAlmostFull()
		{
			EatUI eat = EnterDiningRoom("food_rice");
			CoinsTests.Raise("S_hunger", 15); // 95 of 100
			Tap(Food(eat, "food_rice").gameObject);
			DiningRoomDragAndDropItem rice = Food(eat, "food_rice").GetComponent<DiningRoomDragAndDropItem>();
			rice.StartDragging();
			rice.transform.localPosition = new Vector3(300, 300, 0);
			rice.StopDragging(GameObject.Find("EatedFoodContainer")); // refused: back in its cell
			EngineHost.Step(2);
			// The refused drag snaps the rice back to its cell position (0,48,0), and the stock
			// stays 1.
			Assert.Equal(new Vector3(0, 48, 0), rice.transform.localPosition);
			Assert.Equal(1, Stock("food_rice"));
			Assert.Equal("1", Count(eat, "food_rice"));
			Assert.Equal("eat-refuse_001", Ani.m_currentAniClip);
		}

		[Fact]
		public void Eating_MoreThanThreeFoodsScrollLeftAndRight()
		{
			EatUI eat = EnterDiningRoom("food_apple", "food_banana", "food_rice", "food_noodle");
			// Four foods show the arrow buttons.
			Assert.True(eat.FoodMoveButtons.activeSelf);
			Transform view = eat.transform.parent;
			float x = view.localPosition.x, size = eat.GetComponent<UIWrapContent>().itemSize;
			// Right_Click is expected to shift the view one item size to the right, and Left_Click
			// to shift it back.
			eat.Right_Click();
			EngineHost.RunFor(2f);
			Assert.Equal(x + size, view.localPosition.x, 1);
			eat.Left_Click();
			EngineHost.RunFor(2f);
			Assert.Equal(x, view.localPosition.x, 1);
		}
	}
}
