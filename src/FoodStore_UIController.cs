/*
 * Wires every UIEventListener in the scene as a food-type button and shows a lock sprite on types
 * above the pet's level. On click, it stores the type in CurrentPage and opens Scene_PickFood.
 */
using UnityEngine;
using DAL;

public class FoodStore_UIController : MonoBehaviour {

	/// <summary>
	/// Static, so the chosen type is still readable after the scene change.
	/// </summary>
	public static string CurrentPage = string.Empty;
	// Use this for initialization
	void Start () {
		UIEventListener[] AllButtons = FindObjectsOfType <UIEventListener>();
		
		foreach (var button in AllButtons) 
		{
			// Each button's name must be a DALItemType ID, and locked buttons still receive the
			// click handler.
			if( DALPetExp.GetCurrentLevel() < DALItemType.GetObjById(button.name).UnlockLevel)
			{
				button.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName="Lock-Upgradeawards";
			}
			button.onClick =ClickFoodButton;
		}
	}
	
	public void ClickFoodButton(GameObject sender)
	{
		CurrentPage = sender.name;
		print (CurrentPage);
		SceneChangerBehaviourScript.GotoScene("Scene_PickFood", true);
	}
}
