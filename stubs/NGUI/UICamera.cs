// Stand-in for NGUI's UICamera: on an object with a Camera, it finds the UI collider under a screen point
// (Camera.ScreenPointToRay + Physics.Raycast against the layers in eventReceiverMask) and turns mouse button 0 (also fed by
// Input.Tap) into NGUI messages sent to the hit object: OnPress(true/false), OnClick (released on the object pressed,
// without dragging), OnDragStart / OnDrag(Vector2 delta) / OnDragEnd to the pressed object and OnDrop(dragged) to the object
// under the pointer at release. Without an enabled UICamera nothing is hit.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {
	static List<UICamera> list = new List<UICamera>();

	// The last hit found by Raycast.
	public static RaycastHit lastHit;
	// The UI object under the pointer at the last event pass.
	public static GameObject hoveredObject;
	public static bool isDragging;

	// Layers whose colliders receive UI events (all by default).
	public int eventReceiverMask = -1;

	GameObject mPressed;
	Vector3 mLastPos;

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// True when a UI collider lies under the screen point; lastHit is then that hit.
	public static bool Raycast(Vector3 inPos) {
		foreach (UICamera uc in list.ToArray()) {
			if (uc == null || !uc.isActiveAndEnabled) continue;
			Camera cam = uc.GetComponent<Camera>();
			if (cam == null || !cam.enabled) continue;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, float.PositiveInfinity, uc.eventReceiverMask)) {
				lastHit = hit;
				return true;
			}
		}
		return false;
	}

	// The first enabled UICamera handles the pointer.
	void Update() {
		if (list.Count == 0 || list[0] != this) return;
		Vector3 pos = Input.mousePosition;
		GameObject hit = Raycast(pos) ? lastHit.collider.gameObject : null;
		hoveredObject = hit;
		if (Input.GetMouseButtonDown(0)) {
			mPressed = hit;
			mLastPos = pos;
			isDragging = false;
			Notify(mPressed, "OnPress", true);
		} else if (mPressed != null && Input.GetMouseButton(0)) {
			Vector2 delta = new Vector2(pos.x - mLastPos.x, pos.y - mLastPos.y);
			mLastPos = pos;
			if (delta.x != 0f || delta.y != 0f) {
				if (!isDragging) {
					isDragging = true;
					Notify(mPressed, "OnDragStart", null);
				}
				Notify(mPressed, "OnDrag", delta);
			}
		}
		if (Input.GetMouseButtonUp(0) && mPressed != null) {
			GameObject pressed = mPressed;
			mPressed = null;
			if (isDragging) {
				// The dragged item's collider may have been switched off meanwhile, so look again for the surface.
				hoveredObject = Raycast(pos) ? lastHit.collider.gameObject : null;
				Notify(hoveredObject, "OnDrop", pressed);
				Notify(pressed, "OnDragEnd", null);
			}
			Notify(pressed, "OnPress", false);
			if (!isDragging && hit == pressed) Notify(pressed, "OnClick", null);
			isDragging = false;
		}
	}

	static void Notify(GameObject go, string message, object arg) {
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
