/*
 * Adds food pictures to FoodUIGrid. Each InitTheShowObject call counts one more food, clones
 * FoodUI under the grid, gives its picture the food store atlas loaded at Start plus the given
 * sprite, and repositions the grid.
 */
using UnityEngine;
using DAL;

public class FoodPictureShow_DiningRoom : MonoBehaviour {
	private uint FoodNumber;
	public string FoodSpriteName = string.Empty;
	public GameObject NoFoodUI;
	public GameObject FoodUI;
	public UIGrid  FoodUIGrid;

	private UIAtlas FoodAtlas;
	// Use this for initialization
	void Start () {
		try
		{
			FoodAtlas =	(UIAtlas)Resources.Load("FoodStore_Atlas/FoodStore Atlas",typeof(UIAtlas));
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}

    public void InitTheShowObject(int count, string foodSpName)
    {
        FoodNumber++;

		GameObject ShowObject =GameObject.Instantiate(FoodUI);
		ShowObject.transform.parent=FoodUIGrid.transform;
		ShowObject.transform.localPosition=new Vector3(0,0,0);
		ShowObject.transform.localRotation=new Quaternion(0,0,0,0);
		ShowObject.transform.localScale=new Vector3(1,1,1);

		GameObject Picture=ShowObject.transform.FindChild("Control - Colored Button").gameObject;

		try
		{
			// Failures to set the atlas or sprite are logged, and the grid is still repositioned.
			Picture.GetComponent<UISprite>().atlas=FoodAtlas;
			Picture.GetComponent<UISprite>().spriteName = foodSpName;
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
		}


		FoodUIGrid.Reposition();
	}

	public void DecreaseFoodNumber()
	{
		// FoodNumber is unsigned, so this check keeps it at zero instead of letting the decrement
		// wrap to its maximum value.
		if (FoodNumber >= 1)
			FoodNumber--;
		else
			return;
	}
}
