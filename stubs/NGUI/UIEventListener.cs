// Stand-in for NGUI's UIEventListener: delegates called when its GameObject receives the NGUI messages OnClick and OnPress
// (sent by UICamera, or by a host with gameObject.SendMessage("OnClick")).
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() {
		if (onClick != null) onClick(gameObject);
	}
	void OnPress(bool isPressed) {
		if (onPress != null) onPress(gameObject, isPressed);
	}

	// The listener on go, added when it has none.
	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
