/*
 * Drag-and-drop behaviour for a dining-room food item. While the item is dragged, a MaskTouchFace
 * collider blocks touches and the item's own input is turned off. On release, the item is either
 * fed to EatFoodUIController_DiningRoom or snapped back.
 */
using UnityEngine;


public class DiningRoomDragAndDropItem : UIDragDropItem
{
	private Transform ItemParent;
	private Transform dragItem;
	private GameObject MaskTouchFace;

	protected override void OnDragDropStart ()
	{
		MaskTouchFace = GameObject.Find ("MaskTouchFace");
		if (MaskTouchFace != null)
			MaskTouchFace.GetComponent<BoxCollider> ().enabled = true;
		else
			print ("can not find MaskTouchFace");

		// Only the first of button, collider or 2D collider that exists is disabled, and release
		// re-enables them in the same priority order.
		if (mButton != null) 
		{
			mButton.isEnabled = false;
		} 
		else if (mCollider != null) 
		{
		mCollider.enabled = false;
		}
		else if(mCollider2D!=null)
		{
			mCollider2D.enabled=false;
		}

		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot> (mParent);
		mGrid = NGUITools.FindInParents<UIGrid> (mParent);
		mTable = NGUITools.FindInParents<UITable> (mParent);


		// Stops the parent grid from repositioning its children while this item is being dragged.
		if (mGrid != null)
			mGrid.repositionNow = false;

	}


	protected override void OnDragDropRelease (GameObject surface)
	{
		if (MaskTouchFace != null)
			MaskTouchFace.GetComponent<BoxCollider> ().enabled = false;

		cloneOnDrag = false;

		// When the pet is almost full, IsFull also plays the refuse animation, and the nulled
		// surface sends the item back to its slot.
		if (FindObjectOfType<EatFoodUIController_DiningRoom> ().IsFull ())
			surface = null;

		if (mButton != null) 
		{
			mButton.isEnabled = true;
		} 
		else if (mCollider != null) 
		{
			mCollider.enabled = true;
		}
		else if(mCollider2D!=null)
		{
			mCollider2D.enabled=true;
		}

		if (surface != null && surface.name == "EatedFoodContainer") 
		{
			FindObjectOfType<EatFoodUIController_DiningRoom> ().GetComponent<EatFoodUIController_DiningRoom> ().Eat (gameObject, false);
		} 
		else 
		{
			// Any drop that is not on EatedFoodContainer returns the item to local position (0,
			// 48, 0).
			transform.localPosition = new Vector3(0,48,0);
		}



	}







}
