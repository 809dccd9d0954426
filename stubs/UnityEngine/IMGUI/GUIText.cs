// Stand-in for the Unity engine (UnityEngine.GUIText): a screen text component; keeps its text and font size.
namespace UnityEngine {
	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
	}
}
