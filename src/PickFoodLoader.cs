/*
 * Fills a food store entry for _FoodItemId with its sprite, coin cost and hunger effect. Buy
 * spends coins on it. Start logs and stops if the item is missing. Labels that are not assigned
 * are looked up under the parent by path, and the BuyOne prefab is loaded from Resources when
 * unset.
 */
using UnityEngine;
using DAL;

public class PickFoodLoader : MonoBehaviour
{
    public GameObject BuyOne;


    public string _FoodItemId = string.Empty;
    public UILabel _UILabel_CostCoins;
    public UILabel _UILabel_AddEatingDegree;
    public UISprite _UISprite_Food;

    public string _UILabel_CostCoins_Str = "Sprite - CostCoinsNumber/Label - CostCoinsNumber";
    public string _UILabel_AddEatingDegree_Str = "Sprite - AddEatingDegree/Label - AddEatingDegree";


    public string _StatusId_Hunger = "S_hunger";

    public int _UpdateFrameCount = 10;

    void Start()
    {
        DALPetExp.Load();
        var Item = DALPetItem.GetObjById(_FoodItemId);

        if (Item == null)
        {
            GLConsole.Log("PickFoodLoader:Start:Not Foud Item Id : " + _FoodItemId);
            return;
        }

        _UISprite_Food.spriteName = Item.GetResourceId();

        if (_UILabel_CostCoins == null)
        {
            var T_UILabel_CostCoins = transform.parent.Find(_UILabel_CostCoins_Str);
            if (T_UILabel_CostCoins != null)
            {
                _UILabel_CostCoins = T_UILabel_CostCoins.GetComponent<UILabel>();
            }
        }
        _UILabel_CostCoins.text = Item.UnlockCoins.ToString();



        if (_UILabel_AddEatingDegree == null)
        {
            var T_UILabel_AddEatingDegree = transform.parent.Find(_UILabel_AddEatingDegree_Str);
            if (T_UILabel_AddEatingDegree != null)
            {
                _UILabel_AddEatingDegree = T_UILabel_AddEatingDegree.GetComponent<UILabel>();
            }
                 
        }

        double ETymes = 0;

        // The hunger effect comes from the item's eat event, read under _StatusId_Hunger. If the
        // event or the key is missing, the value stays 0.
        var ItemEvent = DALEvent.E_EatItem(_FoodItemId);
        if (ItemEvent != null)
        {            
            try
            {
                ETymes = ItemEvent.StatusEffectDict[_StatusId_Hunger];
            }
            catch (System.Exception)
            {
                
            }          
        }

       
        // The sign is written by hand and the magnitude with Abs. For example, -5 gives "-5%", 10
        // gives "+10%", and 0 gives "+0%".
        _UILabel_AddEatingDegree.text = (ETymes < 0 ? "-" : "+") + System.Math.Abs(ETymes).ToString() + "%";

        if (BuyOne == null)
        {
            BuyOne = (GameObject)Resources.Load("BuyOne");
        }
    }

    public void Buy()
    {
        DALPetExp.Load();
        var Item = DALPetItem.GetObjById(_FoodItemId);
        if (Item == null)
        {
            GLConsole.Log("PickFoodLoader:Buy:Not Foud Item Id : " + _FoodItemId);
            return;
        }


        // A coin count equal to the cost is enough to buy. A lower count ends the purchase before
        // anything is spawned or spent.
        if (DALPetExp.GetCoinCount() < Item.UnlockCoins)
        {
            OnNotEnoughConis();
            return;
        }

        // The BuyOne instance is placed under this object, 290 units above it, at unit scale.
        GameObject go = GameObject.Instantiate(BuyOne);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 290, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
        Item.Buy();

        Debug.Log("Buy");
        print(DALPetExp.GetCoinCount());
        // Coins are taken off after Item.Buy(); the two prints show the balance before and after.
        DALPetExp.SubCoin(Item.UnlockCoins);
        print(DALPetExp.GetCoinCount());


        OnBought();

    }

    void OnNotEnoughConis()
    {
        print("not engouth coins to buy " + _FoodItemId);
    }



    void OnBought()
    {
        print("bought " + _FoodItemId);
    }
}
