// Stand-in for NGUI's drag and drop (UIDragDropItem, UIDragDropRoot) and UIRoot.
// A drag is driven by the NGUI messages UICamera sends to the pressed object (OnDragStart, OnDrag(Vector2 delta),
// OnDragEnd, dropping on UICamera.hoveredObject), or by a host calling StartDragging(), then
// gameObject.SendMessage("OnDrag", delta) and StopDragging(surface).
using UnityEngine;

public class UIRoot : MonoBehaviour {
}

// While enabled, dragged items are moved under this object.
public class UIDragDropRoot : MonoBehaviour {
	public static Transform root;

	void OnEnable() { root = transform; }
	void OnDisable() { if (root == transform) root = null; }
}

public class UIDragDropItem : MonoBehaviour {
	// Drag a copy, left in place of the original; a copy is destroyed when released unless a handler clears this.
	public bool cloneOnDrag;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected Collider2D mCollider2D;
	protected UIButton mButton;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected bool mDragging;
	UIDragDropItem mDragged;

	protected virtual void Awake() {
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
		mButton = GetComponent<UIButton>();
	}

	public bool isDragging { get { return mDragging || (mDragged != null && mDragged.mDragging); } }

	// Starts dragging this item, or a copy of it with cloneOnDrag.
	public void StartDragging() {
		if (!enabled || isDragging) return;
		UIDragDropItem item = this;
		if (cloneOnDrag) {
			GameObject clone = NGUITools.AddChild(mTrans.parent.gameObject, gameObject);
			clone.transform.localPosition = mTrans.localPosition;
			clone.transform.localRotation = mTrans.localRotation;
			clone.transform.localScale = mTrans.localScale;
			item = clone.GetComponent<UIDragDropItem>();
		}
		mDragged = item;
		item.mDragging = true;
		item.OnDragDropStart();
	}

	// Ends the drag, dropping on surface (null = nowhere).
	public void StopDragging(GameObject surface) {
		UIDragDropItem item = mDragged != null ? mDragged : this;
		mDragged = null;
		if (!item.mDragging) return;
		item.mDragging = false;
		item.OnDragDropRelease(surface);
	}

	void OnDragStart() { StartDragging(); }
	void OnDrag(Vector2 delta) {
		UIDragDropItem item = mDragged != null ? mDragged : this;
		if (item.mDragging) item.OnDragDropMove(delta);
	}
	void OnDragEnd() { StopDragging(UICamera.hoveredObject); }

	// Switches the item's button or collider off while it moves, and lifts it to the drag root.
	protected virtual void OnDragDropStart() {
		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		else if (mCollider2D != null) mCollider2D.enabled = false;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
	}

	// Moves by the pointer's movement (screen units taken as UI units).
	protected virtual void OnDragDropMove(Vector2 delta) {
		mTrans.localPosition = mTrans.localPosition + new Vector3(delta.x, delta.y, 0f);
	}

	// Back under its old parent with the button or collider on again; the grid lays it out again; a released copy is
	// destroyed.
	protected virtual void OnDragDropRelease(GameObject surface) {
		if (mButton != null) mButton.isEnabled = true;
		else if (mCollider != null) mCollider.enabled = true;
		else if (mCollider2D != null) mCollider2D.enabled = true;
		if (cloneOnDrag) {
			NGUITools.Destroy(gameObject);
			return;
		}
		if (mParent != null && mTrans.parent != mParent) mTrans.parent = mParent;
		if (mGrid != null) mGrid.repositionNow = true;
	}
}
