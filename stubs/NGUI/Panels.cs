// Stand-in for NGUI's panels and scrolling (UIPanel, UIScrollView, UICenterOnChild, UICenterOnClick, SpringPanel,
// SpringPosition): a panel's clip region is kept as numbers; scrolling moves the panel's transform and shifts its clipOffset
// the opposite way (so the region stays put on screen while the content moves); SpringPanel eases toward a target over
// simulated time.
using UnityEngine;

public class UIPanel : UIRect {
	[SerializeField] float mAlpha = 1f;
	// Shift of the clip region (panel local units), changed as the panel scrolls.
	public Vector2 clipOffset = Vector2.zero;
	// Clip region: centre (x, y) and size (z = width, w = height); a size of 0 means the whole screen.
	public Vector4 baseClipRegion = Vector4.zero;

	public override float alpha {
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
	public float width { get { return baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width; } }
	public float height { get { return baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height; } }
	// Centre of the visible region in panel local units.
	public Vector2 clipCenter { get { return new Vector2(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y); } }

	// Moves the panel by delta and its clip region back by the same amount.
	internal void Scroll(Vector3 delta) {
		transform.localPosition = transform.localPosition + delta;
		clipOffset = new Vector2(clipOffset.x - delta.x, clipOffset.y - delta.y);
	}
}

// Sits on the panel's object; it scrolls along x.
public class UIScrollView : MonoBehaviour {
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative) {
		UIPanel p = panel;
		if (p != null) p.Scroll(relative);
		else transform.localPosition = transform.localPosition + relative;
	}
}

// Scrolls the panel above it so a chosen child is in the middle of the clip region.
public class UICenterOnChild : MonoBehaviour {
	public float springStrength = 8f;
	GameObject mCentered;

	public GameObject centeredObject { get { return mCentered; } }

	public void CenterOn(Transform target) {
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		Transform pt = panel.cachedTransform;
		Vector3 local = pt.InverseTransformPoint(target.position);
		Vector2 center = panel.clipCenter;
		Vector3 offset = new Vector3(local.x - center.x, local.y - center.y, 0f);
		if (panel.GetComponent<UIScrollView>() != null) offset.y = 0f;
		mCentered = target.gameObject;
		SpringPanel.Begin(panel.cachedGameObject, pt.localPosition - offset, springStrength);
	}
}

// Clicking its object centres it with the UICenterOnChild above it.
public class UICenterOnClick : MonoBehaviour {
	void OnClick() {
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

// Eases a panel's local position toward target (scrolling it), then disables itself.
public class SpringPanel : MonoBehaviour {
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update() {
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		// Closes the share 1 - e^(-strength * dt) of the gap each step; within 0.01 it lands on the target.
		Vector3 after = Vector3.LerpUnclamped(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool arrived = (target - after).sqrMagnitude < 0.0001f;
		if (arrived) after = target;
		if (panel != null) panel.Scroll(after - before);
		else transform.localPosition = after;
		if (arrived) enabled = false;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

// Only the component type (the game just disables one); nothing eases it here.
public class SpringPosition : MonoBehaviour { }
