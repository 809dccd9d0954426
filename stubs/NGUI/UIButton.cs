// Stand-in for NGUI's UIButton: state sprites shown on the UISprite of its object, and the onClick delegates run when the
// object receives OnClick (UICamera, or a host's gameObject.SendMessage("OnClick")); a disabled button ignores clicks.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public enum State { Normal, Pressed = 2, Disabled }

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	[SerializeField] string mNormalSprite;
	State mState = State.Normal;

	// Setting it shows it at once while the button is in its normal state.
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			if (mState == State.Normal) Show(value);
		}
	}

	// A button is enabled when the component is and its collider (if any) is; setting it switches the collider.
	public bool isEnabled {
		get {
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set {
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	void Awake() {
		// Without a given normal sprite, the sprite shown at start is the normal one.
		UISprite sprite = GetComponent<UISprite>();
		if (string.IsNullOrEmpty(mNormalSprite) && sprite != null) mNormalSprite = sprite.spriteName;
	}

	public void SetState(State state) {
		mState = state;
		switch (state) {
			case State.Pressed: Show(pressedSprite); break;
			case State.Disabled: Show(disabledSprite); break;
			default: Show(mNormalSprite); break;
		}
	}

	void Show(string spriteName) {
		if (string.IsNullOrEmpty(spriteName)) spriteName = mNormalSprite;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(spriteName)) sprite.spriteName = spriteName;
	}

	void OnPress(bool isPressed) {
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal);
	}
	// The NGUI click message; a host may also call it directly.
	public void OnClick() {
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
