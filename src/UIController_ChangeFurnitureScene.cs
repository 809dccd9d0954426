/*
 * Drives a furniture selection screen. Each furniture button is paired by index with an item
 * loader, and clicking a button either switches the current loader or moves on to its next item.
 * Each time the shown item changes, ChangeItemOfCurrentLoader rebuilds the whole panel: button
 * highlights, upgrade overlay, name and price labels, the buy, upgrade or use controls, and the
 * use slider. The buy, upgrade and activate handlers change coins and item state, then call back
 * into that refresh. Update keeps the slider thumb and the upgrade countdown in step every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DAL;
using I2.Loc;

/// <summary>
/// 改变家具场景主要的功能就是更改这个场景的摆设  
/// </summary>
public class UIController_ChangeFurnitureScene : MonoBehaviour {
 
	//以下是编辑器赋值变量 
	public List<ActivedItemPrefabLoader> ItemLoaderList;//装载所有家居的列表
	/// <summary>
	/// When left unset in the editor, Start sets this to the first loader in ItemLoaderList.
	/// </summary>
	public ActivedItemPrefabLoader currentLoader;//当前的item的loader

	public UIButton BuyFurnitureButton;
	public GameObject IfUseElement;
	public GameObject UpgradeButton;//升级界面的按钮
	public GameObject UpgradeUI;//升级界面
	public UILabel FurnitureNameLable;
	public UILabel L_UpgradeFurName;
	public UILabel L_UpgradingFurName;//用于更改名字的文字
	public UILabel Buy_FurnitureCoinsLabel;
	public UILabel Upgrade_FurnitureCoinsLabel;
	public UILabel Upgrade_TotalMinLabel;
	public UILabel UpgradeAccelerate_Lable;
	public List<GameObject> FurnButtons;
	public GameObject UnlockElement;
	public GameObject ItemInforUI;
	public GameObject LockedUI;
	public GameObject UpgradingTimeUI;
	public UILabel L_TimeCountShow;
	public GameObject DeepBackground_SelectorUI;
	public ParticleSystem UpgradeEffect;
	/// <summary>
	/// Multiplier applied to UnlockCoins when buying before the required level is reached, e.g. 500
	/// coins becomes 1500.
	/// </summary>
	private int UnlockRatio=3;//解锁比例

	//以上使编辑器赋值变量

	private Dictionary<string,ActivedItemPrefabLoader> dic=new Dictionary<string, ActivedItemPrefabLoader>();

	/// <summary>
	/// Filled in Start, keyed by loader, holding the sprite name the button's "Overlay" child had
	/// at startup; used to restore the overlay after it was swapped to "Up-Upgrading".
	/// </summary>
	private Dictionary<ActivedItemPrefabLoader, string> DefaultLoader2Sprite = new Dictionary<ActivedItemPrefabLoader, string>();

	public bool EffectCanShow = true;//特效是否能显示，频繁更换就不会再显示了
	public int EffectShowFre=10;//更换特效最低频率

	// Use this for initialization
	void Start () {

		// Buttons and loaders are paired by position, so both lists must have the same order and
		// length; otherwise no pairs are made and only an error is logged.
		if(FurnButtons.Count==ItemLoaderList.Count)
		{
			for(int i=0;i<FurnButtons.Count;i++)
			{
				dic.Add(FurnButtons[i].name,ItemLoaderList[i]);
				DefaultLoader2Sprite.Add(ItemLoaderList[i],FurnButtons[i].transform.Find("Overlay").GetComponent<UISprite>().spriteName);
			}
		}
		else
		{
			Debug.LogError("Config wrong!",transform);
		}


        for (int i = 0; i < FurnButtons.Count; i++)
        {
            UIEventListener.Get(FurnButtons[i]).onClick = Furn_Clik;
        }
		if(DeepBackground_SelectorUI==null)
		{
			DeepBackground_SelectorUI=GameObject.Find("DeepBackground_SelectorUI");
		}
		// Runs before LoadAll, so LoadAll afterward hides the background and resets every button
		// to the dark sprite, undoing the highlight this call sets.
		if(currentLoader==null&&ItemLoaderList[0]!=null)
		{
			ChangeCurrentLoader(ItemLoaderList[0]);
		}  
       


		LoadAll();
       
	}
	private void Furn_Clik(GameObject button)
	{

			// Clicking the button of the loader already selected steps to its next item instead of
			// reselecting it.
			if (currentLoader==dic[button.name])
			{
				CLick_Right();
			}
			else
			{
				ChangeCurrentLoader(dic[button.name]);
			}
	}


	/// <summary>
	/// Zero hours and minutes are left out, but seconds are always written: 3725 gives 1 hour, 2
	/// minutes, 5 seconds, and 0 gives just 0 seconds.
	/// </summary>
	string SecToTimeString(int second)
	{
		string timeString = string.Empty;
		int hour = second / 3600;
		int minute =(second % 3600) / 60;
		int sec = (second % 3600) % 60;

		if (hour > 0) {
			timeString += hour + LocalizationManager.GetTermTranslation ("Hour", true, 0, true);
		}
		if (minute>0)
		timeString += minute + LocalizationManager.GetTermTranslation ("Minute", true, 0, true);
		timeString +=sec + LocalizationManager.GetTermTranslation ("Second", true, 0, true);
		return timeString;
	}
	
	/// <summary>
	/// Changes the current item of current loader to the item at the next of current item, 
	/// based on the direction, dir=1,0,-1.
	/// </summary>
	/// <param name="dir">Dir.</param>
	public void ChangeItemOfCurrentLoader(int dir=0)
	{
		DeepBackground_SelectorUI.SetActive(true);
		if(!currentLoader.IsLoaded)
			currentLoader.LoadActived();

		
		// index ends at the loaded item's position in its type's list, or at items.Count if its id
		// is not found.
		List<DALPetItem> items=currentLoader.LoadedItem.GetItemType().GetItemList();
		int index=0;
		foreach(DALPetItem listItem in items)
		{
			if(listItem.ItemId==currentLoader.LoadedItemId)
				break;
			index++;
		}
		// Loaders of every other item type are reloaded with their active item, so only the
		// current loader can show a non-active preview.
		foreach(ActivedItemPrefabLoader loader in dic.Values )
		{
			if(loader.GetItemTypeId()!=currentLoader.GetItemTypeId())
				loader.LoadActived();
		}
       
            // dir 0 is the default used by the refresh calls, while the arrow handlers pass 1 and
            // -1.
            int nextIndex=DALPetItem.FindNextIndex(items,index,dir);

         
              
                currentLoader.LoadByItem(items[nextIndex]);
      
          
		if(dic.ContainsValue(currentLoader))
		{

			foreach(KeyValuePair<string,ActivedItemPrefabLoader> kvp in dic)
			{
			
				if(kvp.Value==currentLoader)
				{
						Debug.Log("kvp.Value = "+kvp.Value+"--------------T_futn22");
						GameObject.Find(kvp.Key).GetComponent<UISprite>().spriteName="Light button-Saloon";
					  
                        print(kvp.Key);
				}
				else
				{
						GameObject.Find(kvp.Key).GetComponent<UISprite>().spriteName="Dark button-Saloon";
			
				}
					// Copying the sprite into normalSprite keeps the UIButton from switching back
					// to its old normal sprite on its next state change.
					UIButton button= GameObject.Find(kvp.Key).GetComponent<UIButton>();
					button.normalSprite=button.GetComponent<UISprite>().spriteName;
			}
		}
	
            // While the shown item is upgrading, the countdown panel replaces the info panel and
            // the overlay shows the upgrading sprite; otherwise any upgrading sprite is swapped
            // back to the overlay saved at startup.
            if (ItemUpgradeController.IsUpgrading(currentLoader.LoadedItemId))
            {
                print(currentLoader.LoadedItemId + "is upgrading");
                UpgradingTimeUI.SetActive(true);
                ItemInforUI.SetActive(false); ;
                foreach (KeyValuePair<string, ActivedItemPrefabLoader> kvp in dic)
                {

                    if (kvp.Value == currentLoader)
                    {
                        GameObject button = GameObject.Find(kvp.Key);
                         button.GetComponent<UISprite>().spriteName = "Light button-Saloon";
                        button.GetComponent<UIButton>().normalSprite = button.GetComponent<UISprite>().spriteName;
                        button.transform.Find("Overlay").GetComponent<UISprite>().spriteName = "Up-Upgrading";
                        break;
                    }
                }
            }
            else
            {
                print(currentLoader.LoadedItemId + "is not upgrading");
                UpgradingTimeUI.SetActive(false);
                ItemInforUI.SetActive(true); 
                foreach (KeyValuePair<string, ActivedItemPrefabLoader> kvp in dic)
                {

                    if (kvp.Value == currentLoader)
                    {
                        GameObject button = GameObject.Find(kvp.Key);
                      

                        button.GetComponent<UIButton>().normalSprite = button.GetComponent<UISprite>().spriteName;
                        if (button.transform.Find("Overlay").GetComponent<UISprite>().spriteName == "Up-Upgrading")
                        {
                            button.transform.Find("Overlay").GetComponent<UISprite>().spriteName = DefaultLoader2Sprite[currentLoader];
                        }
                        break;
                    }
                }
            }
            DALPetItem item = currentLoader.LoadedItem;

		FurnitureNameLable.text=LocalizationManager.GetTermTranslation(item.ItemId,true,0,true);
		L_UpgradingFurName.text=FurnitureNameLable.text;
		L_UpgradeFurName.text=FurnitureNameLable.text;
		// The n0 format adds group separators and no decimals.
		Buy_FurnitureCoinsLabel.text=item.UnlockCoins.ToString("n0");//1,000,000,000
		Upgrade_FurnitureCoinsLabel.text=Buy_FurnitureCoinsLabel.text;
		Upgrade_TotalMinLabel.text=SecToTimeString(item.UpgradeSeconds);
		UpgradeAccelerate_Lable.text = LocalizationManager.GetTermTranslation("Accelerate upgrade", true, 0, true) +" "+ currentLoader.LoadedItem.ExpAcceloratorPoint.ToString()+"%";
		
		// Three exclusive states: unbought with no upgrade time shows Buy, unbought with upgrade
		// time shows Upgrade, and bought shows the use toggle.
		if(!item.IsBought()&&item.UpgradeSeconds==0)
		{
			BuyFurnitureButton.gameObject.SetActive(true);
			IfUseElement.SetActive(false);
			UpgradeButton.SetActive(false);
			if(item.UnlockLevel>DALPetExp.GetCurrentLevel())
			{
				UnlockElement.SetActive(true);
				UnlockElement.transform.Find("Unlock_Label").GetComponent<UILabel>().text=LocalizationManager.GetTermTranslation("Locked",true,0,true)+" "+currentLoader.LoadedItem.UnlockLevel.ToString();//"Locked "
			}
			else
			{
				UnlockElement.SetActive(false);
			}
		}
		else if(!item.IsBought()&&item.UpgradeSeconds>0)
		{
			BuyFurnitureButton.gameObject.SetActive(false);
			IfUseElement.SetActive(false);
			UpgradeButton.SetActive(true);
		}
		else if(item.IsBought())
		{
			BuyFurnitureButton.gameObject.SetActive(false);
			IfUseElement.SetActive(true);
			UpgradeButton.SetActive(false);
		}
		// Slider values 0.75 and 0.25 mean in use and not in use; Update and Click_Active treat
		// anything at or below 0.5 as off.
		if(item.IsActive())
		{
			IfUseElement.GetComponent<UISlider>().value=0.75f;
		}
		else
		{
			IfUseElement.GetComponent<UISlider>().value=0.25f;
		}
		
	}
	
	/// <summary>
	/// 切换不同的loader
	/// </summary>
	/// <param name="loader">Loader.</param>
	private void ChangeCurrentLoader(ActivedItemPrefabLoader loader)
	{
		print("change loader to "+loader);
		
		DeepBackground_SelectorUI.SetActive(true);//遮罩打开
		currentLoader=loader;
		loader.LoadActived();

		// If any item of this type is upgrading, it is loaded in place of the active item so the
		// countdown is shown; with several, the last one in list order wins.
		List<DALPetItem> items=currentLoader.LoadedItem.GetItemType().GetItemList();
		foreach(DALPetItem item in items)
		{
			if(ItemUpgradeController.IsUpgrading(item.ItemId))
			{
				currentLoader.LoadByItem(item);
			}
		}
		ChangeItemOfCurrentLoader();
	}
	
	
	
	
	/// <summary>
	/// Loads all loader of Item.
	/// </summary>
	private void LoadAll()
	{

		// Every loader is unloaded before any is loaded again.
		DeepBackground_SelectorUI.SetActive(false);
		foreach(ActivedItemPrefabLoader loader in ItemLoaderList)
		{
			loader.Unload();
		}
		
		foreach(ActivedItemPrefabLoader loader in ItemLoaderList)
		{
			loader.Load();
		}
        foreach (KeyValuePair<string, ActivedItemPrefabLoader> kvp in dic)
        {
            GameObject.Find(kvp.Key).GetComponent<UISprite>().spriteName = "Dark button-Saloon";
            GameObject.Find(kvp.Key).GetComponent<UIButton>().normalSprite = GameObject.Find(kvp.Key).GetComponent<UISprite>().spriteName;
        }
	}
	
	/// <summary>
	/// Raises the not Enough Conis  event.
	/// </summary>
	void OnNotEnoughConis()
	{
		print("not engouth coins to buy "+currentLoader.LoadedItem);
	}
	/// <summary>
	/// Raises the not enough levels Event.
	/// </summary>
	void OnNotEnoughLevels()
	{
		print("not engouth level to buy "+currentLoader.LoadedItem);
		LockedUI.SetActive(true);
		LockedUI.transform.Find("1-Sprite-greenBG/2-Sprite-transparentBG/UnlockLevelInfor_Label").GetComponent<UILabel>().text=LocalizationManager.GetTermTranslation("UnlockLevel",true,0,true)+" "+currentLoader.LoadedItem.UnlockLevel.ToString();
		// The price shown is UnlockCoins times UnlockRatio, matching what Click_LockBuy charges.
		LockedUI.transform.Find("1-Sprite-greenBG/BuyLocked_Button/UpgradeNumber_Label").GetComponent<UILabel>().text=((currentLoader.LoadedItem.UnlockCoins*UnlockRatio).ToString());
	}
	
	/// <summary>
	///  如果买的话，当没有达到闲置条件的时候可以通过支付剩余等级和传送门价格的3倍金币直接获得为等级匹配的传送门
	/// </summary>
	public void Click_LockBuy()
	{
		// Needs three times the normal price; the level check is skipped, so this is the way to
		// buy below the unlock level.
		if(DALPetExp.GetCoinCount()<currentLoader.LoadedItem.UnlockCoins*UnlockRatio)
		{
			OnNotEnoughConis();
			return;
		}
		UnlockElement.SetActive(false);
		LockedUI.SetActive(false);
		Buy(UnlockRatio);
	}

	/// <summary>
	/// Clicks the upgrede buy.
	/// </summary>
	public void Click_UpgredeBuy()
	{
		// The upgrade costs UnlockCoins once, and money is taken only if AddUpgradingItem returns
		// true.
		if(DALPetExp.GetCoinCount()<currentLoader.LoadedItem.UnlockCoins)
		{
			OnNotEnoughConis();
			return;
		}
		UpgradeUI.SetActive(false);
		print(currentLoader.LoadedItem+"click buy upgrade");
		//开始计算升级时间的倒计时
		if(ItemUpgradeController.AddUpgradingItem(currentLoader.LoadedItemId,currentLoader.LoadedItem.UpgradeSeconds))
		{
			print(currentLoader.LoadedItem+"is upgrading");
			Buy();
		}
	}
	void Buy(int ratio=1)
	{
		// A null result from the item's Buy is only logged; coins are still deducted below.
		if(currentLoader.LoadedItem.Buy()==null)
		{
			print("No "+currentLoader.LoadedItem+"Buy Event");
				}
		
		Debug.Log("Buy"+currentLoader.LoadedItem);
		
		DALPetExp.SubCoin(currentLoader.LoadedItem.UnlockCoins*ratio);//购买完以后需要减
		
		// An item that is now upgrading is not activated yet; a direct or locked purchase is
		// activated at once and flags the change effect.
		if(!ItemUpgradeController.IsUpgrading(currentLoader.LoadedItemId))
		{
			currentLoader.LoadedItem.Active();
			ChangeFurnitureEffect.IsChanged=true;//购买的时候显示特效属性为真
		}
		ChangeItemOfCurrentLoader();//重载之后购买按钮不再显示了

	}
	/// <summary>
	/// 用过金币进行购买的时候
	/// </summary>
	public void Click_Buy()
	{
	
		// The coin check comes before the level check, so a player short on both sees only the
		// coin message and not the locked panel.
		if(DALPetExp.GetCoinCount()<currentLoader.LoadedItem.UnlockCoins)
		{
			OnNotEnoughConis();
			return;
		}
		if(DALPetExp.GetCurrentLevel()<currentLoader.LoadedItem.UnlockLevel)
		{
			OnNotEnoughLevels();
		}
		else
		{
			Buy();
		}
	}
	/// <summary>
	/// Clicks the active.
	/// </summary>
	public void Click_Active()
	{
		Debug.Log("Click_Active");
		UISlider slider=IfUseElement.GetComponent<UISlider>();
		if(currentLoader.LoadedItem==null)
		{
			currentLoader.LoadActived();
		}
		// Off turns the item on; on turns it off and activates the first item of its type instead,
		// then LoadAll rebuilds every loader.
		if(slider.value <= 0.5)
		{
			
			currentLoader.LoadedItem.Active();
			Debug.Log("Slider active");
			slider.value=0.75f;
			ChangeFurnitureEffect.IsChanged=true;//点击激活的时候显示特效属性为真
		}
		else
		{

			currentLoader.LoadedItem.UnActive();
			currentLoader.LoadedItem.GetItemType().GetItemList()[0].Active();//如果当在应用过程中不应用，则启动默认第一个
			Debug.Log("Slider Unactive");
			LoadAll();
			slider.value=0.25f;
		}
        // The slider is set again from IsActive, so the toggle shows the real state even if Active
        // or UnActive did not take effect.
        if (currentLoader.LoadedItem.IsActive())
        {
            IfUseElement.GetComponent<UISlider>().value = 0.75f;
        }
        else
        {
            IfUseElement.GetComponent<UISlider>().value = 0.25f;
        }
	}
	
	
	/// <summary>
	/// Clicks the right.
	/// </summary>
	public void CLick_Right()
	{
		ChangeItemOfCurrentLoader(1);
	}
	
	
	/// <summary>
	/// Clicks the left.
	/// </summary>
	public void CLick_Left()
	{
		ChangeItemOfCurrentLoader(-1);
	}
	
	// Update is called once per frame
	void Update () {
		
		// The thumb's sprite follows the slider value every frame rather than only when it is
		// clicked.
		UISprite thumb=IfUseElement.transform.Find("StatusSprite_Thumb").GetComponent<UISprite>();//如果不上面赋值为slider 的话，则需要用另外一种方法方法获取
		if(IfUseElement.GetComponent<UISlider>().value <=0.5)
		{
			
			thumb.spriteName="Cancel-Cloakroom";
		}
		else
		{
			thumb.spriteName="Confirm-Cloakroom";
		}
		
		// The countdown label is refreshed every frame only while the loaded item is upgrading,
		// using the same hour/minute/second format as the total time.
		if(currentLoader.IsLoaded&&ItemUpgradeController.IsUpgrading(currentLoader.LoadedItemId))
		{
			L_TimeCountShow.text=SecToTimeString(ItemUpgradeController.GetSecondsToCompelete(currentLoader.LoadedItemId));
		}
	}
}
