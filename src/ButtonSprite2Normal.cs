using UnityEngine;

/// <summary>
/// Makes every child button use its normal sprite for all states.
/// </summary>
public class ButtonSprite2Normal : MonoBehaviour {

	/// <summary>
	/// Runs once in Start, so buttons added later keep their own hover, pressed and disabled
	/// sprites.
	/// </summary>
	void Start () {
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].hoverSprite = buttons[i].normalSprite;
			buttons[i].pressedSprite = buttons[i].normalSprite;
			buttons[i].disabledSprite = buttons[i].normalSprite;
		}
	}
}
