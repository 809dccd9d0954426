/*
 * Every frame, each object placed under this transform is handed to
 * EatFoodUIController_DiningRoom.Eat with false.
 */
using UnityEngine;

public class DestroyEatedFood : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		if(transform.childCount>0)
		{
			foreach( Transform food in transform)
			{
				FindObjectOfType<EatFoodUIController_DiningRoom>().Eat(food.gameObject,false);
				print("Eat"+food.gameObject);
			}
		 }
	}
}
