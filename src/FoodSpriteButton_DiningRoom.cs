/*
 * Food picture button that takes its item ID from its parent's name and, when clicked, asks the
 * scene's EatFoodUIController_DiningRoom to eat it.
 */
using UnityEngine;
using DAL;

public class FoodSpriteButton_DiningRoom : MonoBehaviour {
    
    public string ItemId = string.Empty;

	private EatFoodUIController_DiningRoom TargetComponent;

	// Use this for initialization
	void Start () {
		TargetComponent = FindObjectOfType<EatFoodUIController_DiningRoom>();
		// The parent is the grid item named by item ID, so both the sprite and ItemId come from
		// it, replacing any ItemId set before Start.
		transform.GetComponent<UISprite> ().spriteName = DALPetItem.GetObjById(transform.parent.name).GetResourceId();
        ItemId = transform.parent.name;
	}

	public void FoodButtonClick()
	{
		if(TargetComponent != null)
		{
			TargetComponent.Eat(gameObject,true);
		}
		else
		{
			Debug.Log("Eat function target is null");
		}
	}




}
