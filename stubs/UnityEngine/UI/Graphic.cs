// Stand-in for the Unity engine's UI (UnityEngine.UI.Text, Image, Button): components that keep their values; nothing
// is drawn. Button.onClick.Invoke() calls the listeners, as a click would.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}
}
