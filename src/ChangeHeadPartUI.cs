/*
 * Drives a multi-category wardrobe screen with one button per item type. Start matches each
 * TypeIds entry to a loader under the GLAniController object and pairs buttons with those loaders
 * by position. Clicking a category button makes its loader current, and clicking it again steps to
 * the next item. ChangeItemOfCurrentLoader unloads every category, reloads all but the current one
 * and loads the previewed item into the current loader. LoadAll restores the worn outfit and
 * clears the button highlight. Buying or wearing a top or pants also activates the first T_dress
 * item.
 */
using System.Collections.Generic;
using UnityEngine;
using DAL;
public class ChangeHeadPartUI  : MonoBehaviour 
{
	public ActivedItemPrefabLoader[]AllRunTimeLoaders;
	public string[] TypeIds = new string[0];
	public ActivedItemPrefabLoader[]RunTimeLoaders;
	public ActivedItemPrefabLoader Top;
	public ActivedItemPrefabLoader Hair;
	public ActivedItemPrefabLoader Glass;
	public ActivedItemPrefabLoader Pants;
	public ActivedItemPrefabLoader Eye;
	public ActivedItemPrefabLoader Shoes;
	public ActivedItemPrefabLoader Dress;
	public ActivedItemPrefabLoader currentLoader;
	public UILabel ClothNameLabel;
	public UILabel ClothCoinsLabel;
	public UIButton BuyClothButton;
	public GameObject IfUseElement;
	public GameObject UnlockElement;
	public GameObject LockedUI;
	public GameObject DeepBackground_SelectorUI;
	private int UnlockRatio=3;
	List<ActivedItemPrefabLoader> loaders = new List<ActivedItemPrefabLoader>();
	public List<UIButton>Btns=new List<UIButton>();
	Dictionary<UIButton,ActivedItemPrefabLoader>Dic=new Dictionary<UIButton, ActivedItemPrefabLoader>();
	// Use this for initialization
	void Start () 
	{
		if(TypeIds!=null)
		{
			// Loaders are looked up among the children of the GLAniController object; each TypeIds
			// slot takes the first loader whose ItemTypeId matches, and a slot with no match stays
			// null.
			AllRunTimeLoaders=GameObject.FindObjectOfType<GLAniController>().gameObject.GetComponentsInChildren<ActivedItemPrefabLoader>();
			RunTimeLoaders=new ActivedItemPrefabLoader[TypeIds.Length];
			for(int i=0;i<TypeIds.Length;i++)
			{
				foreach(var loader in AllRunTimeLoaders)
				{
					if(loader.ItemTypeId==TypeIds[i])
					{
						RunTimeLoaders[i]=loader;
						break;
					}
				}
			}
		}
		loaders=new List<ActivedItemPrefabLoader>(RunTimeLoaders);
		// Buttons are paired with loaders only when both counts match, Btns[i] with loaders[i];
		// otherwise Dic stays empty and no button has a loader.
		if(loaders.Count==Btns.Count)
		{

			for(int i=0;i<loaders.Count;i++)
			{
				Dic.Add(Btns[i],loaders[i]);
			}
		}
		if(DeepBackground_SelectorUI==null)
		{
			DeepBackground_SelectorUI=GameObject.Find ("DeepBackground");
		}
		for(int i=0;i<Btns.Count;i++)
		{
			UIEventListener listener=Btns[i].GetComponent<UIEventListener>();
			if(listener==null)
			{
				listener=Btns[i].gameObject.AddComponent<UIEventListener>();
			}
			// UIEventListener.Get returns the button's listener, and its onClick is replaced, not
			// added to, with ClickButton.
			UIEventListener.Get(Btns[i].gameObject).onClick=ClickButton;
		}
		LoadAll ();
	}
	void Update()
	{
		UISprite ActiveText=IfUseElement.transform.Find ("StatusSprite_Thumb").GetComponent<UISprite> ();
		if(IfUseElement.GetComponent<UISlider>().value<=0.5)
		{
			ActiveText.spriteName="Cancel-Cloakroom";
		}
		else
		{
			ActiveText.spriteName = "Confirm-Cloakroom";
		}
	}
	public void ClickButton(GameObject btnGameObject)
	{
		ActivedItemPrefabLoader clickLoader=Dic[btnGameObject.GetComponent<UIButton>()];
		if(clickLoader==currentLoader)
		{	
			CLick_Right();
		}
		else
		{	
			ChangeCurrentLoader(clickLoader);
		}
	}
	void ChangeCurrentLoader(ActivedItemPrefabLoader loader)
	{
		// A null loader comes from a TypeIds entry with no matching loader; such a click does
		// nothing.
		if(loader==null)
			return;

		print("change loader to " + loader);
		DeepBackground_SelectorUI.SetActive(true);
		loader.LoadActived ();
		currentLoader = loader;
		ChangeItemOfCurrentLoader (0);
	}
	public void Click_LockBuy()
	{
		// Unlocking below the required level costs three times the coin price.
		if (DALPetExp.GetCoinCount () < currentLoader.LoadedItem.UnlockCoins * UnlockRatio) {
			OnNotEnoughConis ();
			return;
		}
		
		UnlockElement.SetActive (false);
		LockedUI.SetActive (false);
		if (currentLoader.LoadedItem.Buy () == null) {
			print ("No " + currentLoader.LoadedItem + "Buy Event");
		}
		Debug.Log ("Buy" + currentLoader.LoadedItem);
		DALPetExp.SubCoin (currentLoader.LoadedItem.UnlockCoins * UnlockRatio);
		currentLoader.LoadedItem.Active ();
		// For T_top and T_pants the first item of the T_dress list is activated too; Click_Buy and
		// Click_Active do the same, and ChangeItemOfCurrentLoader loads the dress default for
		// these types.
		if(currentLoader.ItemTypeId=="T_top"||currentLoader.ItemTypeId=="T_pants")
		{
			DALItemType.GetObjById("T_dress").GetItemList()[0].Active();
		}
		ChangeClothEffect.IsChanged = true;
		GameObject.FindObjectOfType<ChangeClothEffect>().PlayNow ();
		ChangeItemOfCurrentLoader (0);
	}
	public void Click_Buy()
	{
		if (DALPetExp.GetCoinCount () < currentLoader.LoadedItem.UnlockCoins) {
			OnNotEnoughConis ();
			return;
		}
		if (DALPetExp.GetCurrentLevel () < currentLoader.LoadedItem.UnlockLevel) {
			OnNotEnoughLevels ();
			return;
		}
		UnlockElement.SetActive (false);
		if (currentLoader.LoadedItem.Buy () == null) {
			print ("No " + currentLoader.LoadedItem + "Buy Event");
		}
		Debug.Log ("Buy" + currentLoader.LoadedItem);
		DALPetExp.SubCoin (currentLoader.LoadedItem.UnlockCoins);
		currentLoader.LoadedItem.Active ();

		if(currentLoader.ItemTypeId=="T_top"||currentLoader.ItemTypeId=="T_pants")
		{
			DALItemType.GetObjById("T_dress").GetItemList()[0].Active();
		}
		ChangeClothEffect.IsChanged = true;
		GameObject.FindObjectOfType<ChangeClothEffect>().PlayNow ();
		print (ChangeClothEffect.IsChanged + "change");
		ChangeItemOfCurrentLoader (0);
	}
	void OnNotEnoughConis()
	{
		print ("not engouth coins to buy " + currentLoader.LoadedItem);
	}
	void OnNotEnoughLevels()
	{
		print ("not engouth level to buy " + currentLoader.LoadedItem);
		LockedUI.SetActive (true);
		LockedUI.transform.Find ("1-Sprite-greenBG/2-Sprite-transparentBG/UnlockLevelInfor_Label").GetComponent<UILabel> ().text = I2.Loc.LocalizationManager.GetTermTranslation ("UnlockLevel") + " " + currentLoader.LoadedItem.UnlockLevel.ToString ();
		// The price shown here is exactly what Click_LockBuy checks and subtracts; an UnlockCoins
		// of 200 shows 600.
		LockedUI.transform.Find ("1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label").GetComponent<UILabel> ().text = (currentLoader.LoadedItem.UnlockCoins * UnlockRatio).ToString ();
	}
	public void Click_Active()
	{
		
		Debug.Log("Click_Active");

		UISlider SliderUsed=IfUseElement.GetComponent<UISlider>();
		if (currentLoader.LoadedItem == null) currentLoader.LoadActived ();
		// At or below 0.5 the item is off, so this click wears it; above, it is taken off and
		// LoadAll restores the remaining outfit.
		if(SliderUsed.value<=0.5)
		{
			currentLoader.LoadedItem.Active();
			if(currentLoader.ItemTypeId=="T_top"||currentLoader.ItemTypeId=="T_pants")
			{
				DALItemType.GetObjById("T_dress").GetItemList()[0].Active();
			}

			Debug.Log("Slider active");
			SliderUsed.value=0.75f;
			ChangeClothEffect.IsChanged = true;
			GameObject.FindObjectOfType<ChangeClothEffect>().PlayNow ();
		}
		else
		{
			currentLoader.LoadedItem.UnActive();
			LoadAll ();
			Debug.Log("Slider Unactive");
			SliderUsed.value=0.25f;
		}

		// The slider is set again from the item's real state, so if Active or UnActive did not
		// change it, the slider shows that rather than the value just written.
		if(currentLoader.LoadedItem.IsActive())
		{
			IfUseElement.GetComponent<UISlider>().value=0.75f;
		}
		else
		{
			IfUseElement.GetComponent<UISlider>().value=0.25f;
		}
	}
	void ChangeItemOfCurrentLoader(int dir = 0)
	{
		DeepBackground_SelectorUI.SetActive(true);

		if (currentLoader.LoadedItem == null) currentLoader.LoadActived ();
		var items = currentLoader.LoadedItem.GetItemType()
						.GetItemList();
	
		// Position of the loaded item in its type's list by id; it stays at items.Count when
		// nothing matches.
		int index = 0;
		foreach(var entry in items)
		{
			if(entry.ItemId == currentLoader.LoadedItemId)
			{
				break;
			}
			index += 1;
		}
		// A hidden current item restarts the search from index 1; the FindNextIndex call below
		// then steps from there in direction dir.
		if (items [index].IsHiddenItem()&&items.Count!=0) {
						index = DAL.DALPetItem.FindNextIndex (items, 1, dir, false);
		}

		// ############# set  current item button to darker
		if (Dic.ContainsValue(currentLoader))
		{
			foreach(var pair in Dic)
			{
				if(pair.Value==currentLoader)
				{
					pair.Key.GetComponent<UISprite>().spriteName="Dark button-Saloon";
					UIButton btn = pair.Key.GetComponent<UIButton>();
					btn.normalSprite = "Dark button-Saloon";
					btn.hoverSprite = "Dark button-Saloon";
					btn.pressedSprite = "Dark button-Saloon";
					btn.disabledSprite = "Dark button-Saloon";
				}
				else
				{
					pair.Key.GetComponent<UISprite>().spriteName="ShallowButton-Cloakroom";
				
					UIButton btn = pair.Key.GetComponent<UIButton>();
					btn.normalSprite = "ShallowButton-Cloakroom";
					btn.hoverSprite = "ShallowButton-Cloakroom";
					btn.pressedSprite = "ShallowButton-Cloakroom";
					btn.disabledSprite = "ShallowButton-Cloakroom";
				}
			}
		}

		// All categories are unloaded first and reloaded except the current type, whose loader is
		// filled later by LoadByItem with the previewed item rather than the worn one.
		foreach(var loader in loaders)
		{
			if(loader != null)
				loader.Unload();
		}
		if(currentLoader.ItemTypeId=="T_top"||currentLoader.ItemTypeId=="T_pants")
		{
			Dress.LoadDefault();
		}
		foreach(var loader in loaders)
		{
			if(loader != null)
			{
				if(loader.GetItemTypeId() != currentLoader.GetItemTypeId())
					loader.Load();
			}
		}
		// Steps from the found index in direction dir: 1 from CLick_Right, -1 from CLick_Left, and
		// 0 when a category is opened or after a purchase.
		index = DAL.DALPetItem.FindNextIndex (items, index, dir, false);
		var nextItem = items[index];
		currentLoader.LoadByItem(nextItem);
		var item = currentLoader.LoadedItem;
		ClothNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(item.ItemId);
		ClothCoinsLabel.text = item.UnlockCoins.ToString("n0");

		if (!item.IsBought()) 
		{
			BuyClothButton.gameObject.SetActive(true);
			IfUseElement.SetActive(false);
			if(item.UnlockLevel>DALPetExp.GetCurrentLevel())
			{
				UnlockElement.SetActive(true);
				UnlockElement.transform.Find("Unlock_Label").GetComponent<UILabel>().text=I2.Loc.LocalizationManager.GetTermTranslation("Locked")+" "+currentLoader.LoadedItem.UnlockLevel.ToString();
			}
			else
			{
				
				UnlockElement.SetActive(false);
			}
		}
		else if (item.IsBought()) 
		{
			BuyClothButton.gameObject.SetActive(false);
			IfUseElement.SetActive(true);
		}
		if (item.IsActive()) 
		{
			IfUseElement.GetComponent<UISlider>().value=0.75f;
		} 
		else 
		{
			IfUseElement.GetComponent<UISlider>().value=0.25f;
		}
	}

	void LoadAll()
	{
		// Restores the worn outfit: the selector background is hidden, each loader is unloaded and
		// loaded again, and every category button goes back to the shallow sprite.
		DeepBackground_SelectorUI.SetActive(false);
		foreach(var loader in loaders)
		{
			if(loader != null)
				loader.Unload();
		}


		foreach(var loader in loaders) 
		{
			if(loader != null) loader.Load ();
		}

		foreach(var pair in Dic)
		{
			pair.Key.GetComponent<UISprite>().spriteName="ShallowButton-Cloakroom";
			UIButton btn = pair.Key.GetComponent<UIButton>();
			btn.normalSprite = "ShallowButton-Cloakroom";
			btn.hoverSprite = "ShallowButton-Cloakroom";
			btn.pressedSprite = "ShallowButton-Cloakroom";
			btn.disabledSprite = "ShallowButton-Cloakroom";
		}
	}

	public void CLick_Right()
	{
		ChangeItemOfCurrentLoader (1);
	}

	public void CLick_Left()
	{
		ChangeItemOfCurrentLoader (-1);
	}
}
