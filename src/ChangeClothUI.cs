/*
 * Drives a one-category wardrobe screen that previews one item at a time from the Top loader's
 * item type. The player steps left or right through that list, buys or level-unlocks the shown
 * item with coins, and turns it on or off with a slider. Start selects Top through a short-delay
 * coroutine. Every selection change runs ChangeItemOfCurrentLoader, which reloads the preview,
 * labels, buy button and slider from the item's bought and active state. A slider value of 0.75
 * means worn and 0.25 means not worn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DAL;

public class ChangeClothUI : MonoBehaviour {
	
	// top
	public ActivedItemPrefabLoader Top;
	public ActivedItemPrefabLoader currentLoader;
	public UILabel ClothNameLabel;
	public UILabel ClothCoinsLabel;
	public UIButton BuyClothButton;
	public GameObject IfUseElement;
	public GameObject UnlockElement;
	public GameObject DeepBackground_SelectorUI;
	GLAniController _anictl;
	/// <summary>
	/// Multiplier on the coin price when unlocking through Click_LockBuy; an item priced 200 costs
	/// 600 there.
	/// </summary>
	private int UnlockRatio=3;
	void Start () 
	{
		Localization.language = UnityEngine.Application.systemLanguage.ToString ();
		if(DeepBackground_SelectorUI==null)
		{
			DeepBackground_SelectorUI=GameObject.Find ("DeepBackground");
		}
		_anictl = GameObject.FindObjectOfType<GLAniController> ();
		LoadAll ();
		StartCoroutine(ClickTop());
	}

	void Update()
	{
		// Runs every frame: the thumb sprite and its x offset follow the slider, so 0.25 shows the
		// cancel sprite at x = -20 and 0.75 shows the confirm sprite at x = +20.
		UISprite ActiveText=IfUseElement.transform.Find ("StatusSprite_Thumb").GetComponent<UISprite> ();
		if( IfUseElement.GetComponent<UISlider>().value<=0.5f)
		{
			ActiveText.spriteName="Cancel-Cloakroom";
			snap_pos.Set(-20,0,0);
			ActiveText.transform.localPosition=snap_pos;
		}
		else
		{
			ActiveText.spriteName = "Confirm-Cloakroom";
			snap_pos.Set(20,0,0);
			ActiveText.transform.localPosition=snap_pos;
		}
	}
Vector3 snap_pos=new Vector3();
	IEnumerator ClickTop()
	{
		yield return new WaitForSeconds(0.02f);
		ChangeCurrentLoader (Top);//初始化
	}

	void ChangeCurrentLoader(ActivedItemPrefabLoader loader)
	{
		print("change loader to " + loader);
		DeepBackground_SelectorUI.SetActive(true);
		loader.LoadActived ();
		currentLoader = loader;
		ChangeItemOfCurrentLoader (0);
	}
	public void Click_LockBuy()
	{
		// Below the required level the unlock costs three times the coin price.
		if (DAL.DALPetExp.GetCoinCount () < currentLoader.LoadedItem.UnlockCoins * UnlockRatio) {
			OnNotEnoughConis ();
			return;
		}
		
		UnlockElement.SetActive (false);
		// Buy's result is only checked for null to log a missing buy event; the purchase goes on
		// either way.
		if (currentLoader.LoadedItem.Buy () == null) {
			print ("No " + currentLoader.LoadedItem + "Buy Event");
		}
		Debug.Log ("Buy" + currentLoader.LoadedItem);
		DAL.DALPetStatus.GetStatusObj_Beauty().AddValue(50f);
		// Charges the same tripled amount the guard above checked, and the beauty gain is 50 here
		// against 100 in Click_Buy.
		DAL.DALPetExp.SubCoin (currentLoader.LoadedItem.UnlockCoins * UnlockRatio);
		currentLoader.LoadedItem.Active ();
		ChangeClothEffect.IsChanged = true;
		GameObject.FindObjectOfType<ChangeClothEffect>().PlayNow ();
		// Direction 0 rebuilds the panel on the same item, so it re-reads the item's bought and
		// active state.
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
		ChangeClothEffect.IsChanged = true;
		GameObject.FindObjectOfType<ChangeClothEffect>().PlayNow ();
		print (ChangeClothEffect.IsChanged + "change");
		DAL.DALPetStatus.GetStatusObj_Beauty().AddValue(100f);
		ChangeItemOfCurrentLoader (0);
	}
	void OnNotEnoughConis()
	{
		print ("not engouth coins to buy " + currentLoader.LoadedItem);
	}
	void OnNotEnoughLevels()
	{
		print ("not engouth level to buy " + currentLoader.LoadedItem);
	}
	public void Click_Active()
	{
		
		Debug.Log("Click_Active");
		
		UISlider SliderUsed=IfUseElement.GetComponent<UISlider>();
		// The slider is enabled only while its value is written here and is left disabled
		// afterward.
		IfUseElement.GetComponent<UISlider>().enabled = true;
		if (currentLoader.LoadedItem == null) currentLoader.LoadActived ();
		// A value at or below 0.5 means the item is currently off, so this click turns it on.
		if(SliderUsed.value<=0.5)
		{
			DAL.DALPetStatus.GetStatusObj_Beauty().AddValue(50f);
			currentLoader.LoadedItem.Active();
			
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

		IfUseElement.GetComponent<UISlider>().enabled = false;
	}
	void ChangeItemOfCurrentLoader(int dir = 0)
	{
		DeepBackground_SelectorUI.SetActive(true);
		
		FindObjectOfType<ChangeClothEffect>().PlayChangeStar ();
		
		if (currentLoader.LoadedItem == null) currentLoader.LoadActived ();
		var items = currentLoader.LoadedItem.GetItemType()
			.GetItemList();
		
		int index = 0;
		// Linear search for the loaded item's position in its type's list; index ends at
		// items.Count when no id matches.
		foreach(var entry in items)
		{
			if(entry.ItemId == currentLoader.LoadedItemId)
			{
				break;
			}
			index += 1;
		}
		// A hidden current item restarts the search from index 1 before stepping in direction dir.
		if (items [index].IsHiddenItem()) {
			index = DAL.DALPetItem.FindNextIndex (items, 1, dir, false);
		}
		index = DAL.DALPetItem.FindNextIndex (items, index, dir, false);
		var nextItem = items[index];
		currentLoader.LoadByItem(nextItem);
		_anictl.LoadByItem (nextItem);
		var item = currentLoader.LoadedItem;
		ClothNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(item.ItemId);
		// Format n0 prints the price with group separators and no decimals, for example 1500 as
		// 1,500 in an English culture.
		ClothCoinsLabel.text = item.UnlockCoins.ToString("n0");
		
		if (!item.IsBought()) 
		{
			BuyClothButton.gameObject.SetActive(true);
			IfUseElement.SetActive(false);
			// An unbought item above the player's level also shows the lock badge with the
			// required level.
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
