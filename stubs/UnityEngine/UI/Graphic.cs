// Stand-in for the Unity engine's UI (UnityEngine.UI.Text, Image, Button): components that keep their values; nothing
// is drawn.
namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Button : MonoBehaviour { }
}
