// Stand-in for the Unity engine (UnityEngine.GUISkin, GUIStyle, GUIStyleState, TextAnchor): style values kept, not drawn.
namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter }

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;
	}

	public class GUISkin : ScriptableObject {
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle { alignment = TextAnchor.UpperCenter };
	}
}
