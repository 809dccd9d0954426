// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UI2DSprite, UITexture, UILabel): they keep their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	// Anchors are not modelled (no layout against the screen), so there is nothing to reset.
	public void ResetAnchors() { }
}

public class UIWidget : UIRect {
	public enum Pivot { TopLeft = 0, Center = 4 }

	public Color color = Color.white;
	public int depth;

	public override float alpha {
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}
	public void SetDimensions(int w, int h) { }
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	float mFill = 1f;
	public float fillAmount {
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UILabel : UIWidget {
	public string text = "";
	public Color effectColor = Color.black;
}
