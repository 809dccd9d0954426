/*
 * Builds and drives the dining-room food strip. It reads bought foods from the DAL into a
 * dictionary and creates one grid item per food, named by its item ID. Food is eaten when a button
 * is clicked or an item is dropped on EatedFoodContainer. Eat finds items by that name, so grid
 * item names, dictionary keys and each button's ItemId must match. Update rebuilds the strip when
 * it empties, and the left and right buttons spring the panel by one item width.
 */
using UnityEngine;
using DAL;
using System.Collections.Generic;

public class EatFoodUIController_DiningRoom: MonoBehaviour {

	public GameObject NoFoodUI;
	public GameObject FoodUI;
	public GameObject FoodMoveButtons;
	public float ItemDistance;
    public GameObject EatOne;

    public GameObject EatMoveTO;
    public GameObject LeftFood;

    public GLAniController _anictl;

    // NGUI
    public GameObject middle;


	private Vector3 ItemPosition = new Vector3 (0, -180, 0);

    public string FoodTypeID = "T_food";
    public string _StatusId_Hunger = "S_hunger";

    public string[] _anifull = new string[]{"eat-refuse_001"};
    public string[] _sndfull = new string[]{"c/eat-refuse_001"};

    public string[] _anichew = new string[]{"eat-chew_001","eat-chew_002","eat_end"};
    public string[] _sndchew = new string[]{"c/eat-chew_001","c/eat-chew_002","c/eat_end"};


    /// <summary>
    /// The raw list is refilled from the DAL on each rebuild, while BoughtFoodsDictionary maps item
    /// ID to bought count and is what the strip is built from.
    /// </summary>
    List<DALPetItem> BoughtAllFood = new List<DALPetItem>();
	Dictionary<string,int> BoughtFoodsDictionary = new Dictionary<string,int> ();

    /// <summary>
    /// 得到购买的食物品种和数量
    /// </summary>
	void GetBoughtFoodsTypeAndCount()
	{
		// Only the list is cleared. The dictionary keeps keys from earlier calls and loses a key
		// only when Eat removes it after the last unit.
		BoughtAllFood.Clear ();

		DALItemType dt = DALItemType.GetObjById (FoodTypeID);
		dt.FillBoughtItemList (BoughtAllFood, 20);

		foreach (DALPetItem item in BoughtAllFood) 
		{

			// A repeated ID overwrites the stored count with GetBoughtCount rather than adding to
			// it.
			if(!BoughtFoodsDictionary.ContainsKey(item.ItemId))
			{
				BoughtFoodsDictionary.Add (item.ItemId, item.GetBoughtCount ());
			}
			else
			{
				BoughtFoodsDictionary[item.ItemId]= item.GetBoughtCount ();
			}
		}

	}


    /// <summary>
    /// 显示食物控件
    /// </summary>
	void ShowFoodItems()
	{
		GetBoughtFoodsTypeAndCount ();

		// With no food, the NoFoodUI placeholder becomes the only child and the method returns
		// before any food item is created.
		if (BoughtFoodsDictionary.Count == 0) 
		{
			FoodMoveButtons.SetActive (false);
			GameObject Nofood=GameObject.Instantiate(NoFoodUI);
			Nofood.transform.parent=transform;
			Nofood.transform.localPosition=new Vector3(0,0,80);
			Nofood.transform.localRotation=new Quaternion(0,0,0,0);
			Nofood.transform.localScale=new Vector3(1,1,1);
			GetComponent<UIGrid>().pivot=UIWidget.Pivot.Center;
			transform.localPosition = new Vector3(0,-180,0);

			return;
		}

		// Up to three foods sit centred without wrapping. With four or more, wrap content and the
		// move buttons are turned on and the grid is anchored top-left and shifted to x -190.
		if (BoughtFoodsDictionary.Count <= 3) 
		{
			GetComponent<UIWrapContent>().enabled=false;;
			FoodMoveButtons.SetActive (false);
			GetComponent<UIGrid>().pivot=UIWidget.Pivot.Center;
			transform.localPosition = new Vector3(0,-180,0);
		} 
		else 
		{
			GetComponent<UIWrapContent>().enabled=true;;
			FoodMoveButtons.SetActive (true);
			GetComponent<UIGrid>().pivot=UIWidget.Pivot.TopLeft;
			transform.localPosition = new Vector3(-190,-180,0);
		}


		foreach (KeyValuePair<string, int> pair in BoughtFoodsDictionary) 
		{
			// The loop stops at the first food that already has a child of that name, so foods
			// after it are not created in this pass.
			if (transform.Find(pair.Key)!=null)
				break;

			GameObject foodItem= GameObject.Instantiate(FoodUI);
			foodItem.transform.parent = this.transform;
			foodItem.transform.localPosition = ItemPosition;
			foodItem.transform.localRotation = new Quaternion(0, 0, 0, 0);
			foodItem.transform.localScale = new Vector3(1, 1, 1);

			string spriteName = DALPetItem.GetObjById(pair.Key).GetResourceId();

			foodItem.GetComponentInChildren<FoodSpriteButton_DiningRoom>().ItemId = pair.Key;
			UIButton uibutton=foodItem.transform.FindChild ("Control - Colored Button - FoodPic").GetComponent<UIButton>();
			// The name is the item ID, and Eat and FoodSpriteButton_DiningRoom both find items and
			// read IDs through it.
			foodItem.name = pair.Key;
			foodItem.transform.FindChild("Control - Colored Button - FoodPic").GetComponent<UISprite>().spriteName = spriteName;
			uibutton.normalSprite=spriteName;
			uibutton.hoverSprite=spriteName;
			uibutton.pressedSprite=spriteName;
			uibutton.pressedSprite=spriteName;

			// This label holds the count that Eat reads back with int.Parse, so it must stay a
			// plain integer.
			foodItem.transform.FindChild("UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label").GetComponent<UILabel>().text = pair.Value.ToString();
		}
		GetComponent<UIGrid> ().Reposition ();
		// Moves the scroll view by the negative of its own local position, bringing it back to its
		// origin, plus 10 on z.
		GameObject.Find ("Scroll View").transform.GetComponent<UIScrollView> ().MoveRelative (GameObject.Find ("Scroll View").transform.localPosition*-1 + new Vector3(0,0,10));
		GetComponent<UIGrid> ().repositionNow = true;

	}

    /// <summary>
    /// 是否是满的
    /// </summary>
    /// <returns></returns>
	public bool IsFull()
	{
		// Besides answering, this plays the refuse animation and sound whenever the pet is almost
		// full, so each call made while full triggers them.
		if(DAL.DALPetStatus.GetObjById("S_hunger").IsAlmostFull())
		{
			if(_anictl!=null)
			{
				_anictl.MStartInteractiveAnimation(_anifull,_sndfull,false);
			}
			return true;
		}
		return false;
	}

    /// <summary>
    /// 吃
    /// </summary>
    /// <param name="EatedFood"></param>
    /// <param name="clickEat"></param>
    public void Eat(GameObject EatedFood, bool clickEat)
    {
        // The full check comes first, so a full pet refuses before any item is touched or any
        // count is decremented.
        if (IsFull())
        {
            return;
        }
        if (EatedFood == null)
        {
            return;
        }

        // EatedFood is the clicked button or the dragged item, and its ItemId names the grid item
        // that holds the count label.
        string foodId = EatedFood.GetComponent<FoodSpriteButton_DiningRoom>().ItemId;
		GameObject Food=transform.Find(foodId).gameObject;
		UILabel foodLabel = Food.transform.FindChild ("UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label").GetComponent<UILabel>(); 	
		int foodNumber = int.Parse (foodLabel.text);

		// A click spawns an EatOne effect whose sprite tweens from the middle object to
		// EatedFoodContainer, and DestroyWithTime is added when the prefab lacks it.
		if (clickEat) {
			GameObject EatOneControl = GameObject.Instantiate(EatOne);

			if(EatOneControl.GetComponent<DestroyWithTime>()==null)
				EatOneControl.AddComponent<DestroyWithTime>();

			EatOneControl.transform.parent = transform.parent;
			EatOneControl.transform.localScale = new Vector3(1,1,1);
			EatOneControl.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = EatedFood.GetComponent<UISprite> ().spriteName;
			EatOneControl.transform.localPosition = EatedFood.transform.localPosition;
			EatOneControl.transform.FindChild ("Sprite").GetComponent<TweenPosition> ().from = middle.transform.localPosition;
			EatOneControl.transform.FindChild ("Sprite").GetComponent<TweenPosition> ().to = GameObject.Find ("EatedFoodContainer").transform.localPosition;
		}

		// For the last unit, the key is dropped and the grid item is moved to the drag root, set
		// to z 0 and destroyed with EatedFood. The strip is then repositioned and re-sorted.
		if (foodNumber == 1) 
		{
            // remove key from dictionary
            if (BoughtFoodsDictionary.ContainsKey(foodId))
				BoughtFoodsDictionary.Remove (foodId);

            // destroy EatedFood
			print(EatedFood.transform.parent.name);

			Transform food = transform.Find (foodId);

			if(UIDragDropRoot.root !=null)
				food.parent = UIDragDropRoot.root;

			Vector3 foodPos = food.localPosition;
			foodPos.z = 0;
			food.localPosition = foodPos;

			// The TweenPosition and SpringPosition on the strip are disabled before the item is
			// destroyed.
			TweenPosition tp = GetComponent<TweenPosition>();
			if(tp!=null)
				tp.enabled=false;

			SpringPosition sp =GetComponent<SpringPosition >();
			if(sp!=null)
				sp.enabled=false;

			NGUITools.MarkParentAsChanged (food.gameObject);
			NGUITools.Destroy(food.gameObject);
			NGUITools.Destroy(EatedFood);

            // reposition
			GameObject.Find ("Scroll View").transform.GetComponent<UIScrollView> ().MoveRelative (GameObject.Find ("Scroll View").transform.localPosition*-1 + new Vector3(0,0,10));
			GetComponent<UIGrid> ().repositionNow = true;
			GetComponent<UIWrapContent>().SortAlphabetically();
		} 
		else 
		{
			// When units remain, a new LeftFood button is created under the grid item to replace
			// the used one, which is destroyed immediately.
			GameObject leftFood=GameObject.Instantiate ( LeftFood );
			string spriteName = DALPetItem.GetObjById(foodId).GetResourceId();
			leftFood.GetComponent<UISprite>().spriteName=spriteName;
			leftFood.GetComponent<UIButton>().normalSprite=spriteName;
			leftFood.GetComponent<FoodSpriteButton_DiningRoom>().ItemId = foodId;
			leftFood.transform.parent=transform.Find(foodId).gameObject.transform;
			leftFood.transform.localScale=new Vector3(1,1,1);
			NGUITools.DestroyImmediate (EatedFood);
		}


		// Example: a label reading 3 becomes 2 and the dictionary entry drops by one. After the
		// last-unit branch removed the key, the dictionary step is skipped.
		foodNumber--;
		if (BoughtFoodsDictionary.ContainsKey (foodId))
			BoughtFoodsDictionary[foodId] = BoughtFoodsDictionary [foodId] - 1;

		foodLabel.text = foodNumber.ToString();

		DALPetItem eatenItem = DALPetItem.GetObjById (foodId);
		if (eatenItem == null) 
		{
			GLConsole.Log ("PickFoodLoader:Buy:Not Foud Item Id : "+foodId);
			return;
		}

		// The DAL eat event carries status effects, which are applied to the pet's status; a null
		// event is only logged.
		DALEvent ev = eatenItem.Eat ();

        if (_anictl != null)
        {
            _anictl.MStartInteractiveAnimation(_anichew, _sndchew, false);
        }

		if (ev != null) 
		{
			print(ev.ToString());
			DAL.DALPetStatus.UpdateStatusByEffectDict (ev.StatusEffectDict);
		} 
		else 
		{
			print("no eat event for "+eatenItem.ItemId);
		}
	}
	

	// Use this for initialization
	void Start () {
		// Falls back to any GLAniController in the scene when none is assigned.
		if(_anictl==null)
			_anictl = FindObjectOfType<GLAniController>();

		ShowFoodItems ();
		// The EatOne and LeftFood prefabs are used only by Eat, and they are loaded from Resources
		// only when the inspector left them empty.
		if (EatOne == null) 
			EatOne = (GameObject)Resources.Load ("EatOne");

		if (LeftFood == null) 
			LeftFood = (GameObject)Resources.Load ("Control - Colored Button - FoodPic");

	}
	
	// Update is called once per frame
	void Update () {
        // The move buttons are hidden once three or fewer children remain.
        if (transform.childCount <= 3 && FoodMoveButtons.activeSelf)
        {
            FoodMoveButtons.SetActive(false);
        }
        // Because && binds tighter than ||, this rebuilds when there are no children, or when the
        // Item 0_NoFood placeholder exists alongside at least one other child.
        if(this.transform.childCount==0 || transform.Find("Item 0_NoFood")!=null&&this.transform.childCount>1)
			ShowFoodItems();
	}

	public void Left_Click()
	{
		Click_Direction (-1);
	}

	public void Right_Click()
	{
		Click_Direction (1);
	}

	void Click_Direction(int i)
	{
		// Any other value becomes 0, which springs the panel to its current position.
		if (i != 1 && i != -1) 
		{
			print("argument must be 1 or -1");
			i=0;
		}

		UIPanel panel      = transform.parent.GetComponent<UIPanel>();
		int Item_width  = GetComponent<UIWrapContent> ().itemSize;
		Vector3 vector = -panel.cachedTransform.InverseTransformPoint (this.transform.position);



		vector.z = panel.cachedTransform.localPosition.z;
		// Example: with itemSize 120 and the panel at x 0, Right_Click springs the panel to x 120
		// and Left_Click to x -120, at strength 6.
		vector.x = panel.cachedTransform.localPosition.x+i*Item_width;
		vector.y = panel.cachedTransform.localPosition.y;
		SpringPanel.Begin(this.transform.parent.GetComponent<UIPanel>().cachedGameObject, vector, 6f);

		// Culling is turned off and the wrapped items are re-sorted by name after the move starts.
		GetComponent<UIWrapContent> ().cullContent = false;
		GetComponent<UIWrapContent> ().SortAlphabetically ();
	}
}
